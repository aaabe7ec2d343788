// Stand-in for LitJson: the game only names the namespace (using LitJson;) and calls nothing of it.
namespace LitJson
{
    public static class JsonMapper
    {
    }
}
