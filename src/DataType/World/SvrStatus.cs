/*
 * Holds a server name string and an integer status.
 */
using System.Web;
public class SvrStatus
{
    public string svrName;
    public int status;


}
