using System;

namespace BestHTTP.Extensions
{
    /// <summary>
    /// Just made this interface to be able to plugin an update loop into the heartbeat mechanism in other assemblies.
    /// </summary>
    public interface IHeartbeat
    {
        void OnHeartbeatUpdate(TimeSpan dif);
    }
}
