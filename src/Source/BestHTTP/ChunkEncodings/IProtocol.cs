namespace BestHTTP
{
    public interface IProtocol
    {
        bool IsClosed { get; }

        /// <summary>
        /// Called on the Unity thread. Use it to process in the main thread!
        /// </summary>
        void HandleEvents();
    }
}
