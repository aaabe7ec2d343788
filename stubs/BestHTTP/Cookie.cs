// Stand-in for BestHTTP's Cookie: a name and value sent with a request in its Cookie header.
namespace BestHTTP.Cookies
{
    public class Cookie
    {
        public Cookie(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public string Value { get; private set; }
    }
}
