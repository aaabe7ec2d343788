// Stand-in for Boomlagoon.JSON: the game only names the namespace (using Boomlagoon.JSON;) and calls nothing of it.
namespace Boomlagoon.JSON
{
    public class JSONObject
    {
    }
}
