// Stand-in for SimpleJSON: the game only names the namespace (using SimpleJSON;) and calls nothing of it.
namespace SimpleJSON
{
    public abstract class JSONNode
    {
    }
}
