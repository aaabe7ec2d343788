/*
 * Holds a code string and a msg string, nothing more.
 */
using System.Web;
public class ASdkLoginData
{
    public string code;
    public string msg;
}
