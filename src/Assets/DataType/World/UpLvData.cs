/*
 * Holds a long timestamp and an integer lv, nothing more.
 */
using System.Web;

public class UpLvData
{
    public long timestamp;
    public int lv;

}
