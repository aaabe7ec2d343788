/*
 * Holds a single _id string and nothing else.
 */
using System.Web;
//玩家进入世界地图时返回的对应世界的数据
public class WorldMapData
{
    public string _id;
}
