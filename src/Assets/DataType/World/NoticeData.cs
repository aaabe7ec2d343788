/*
 * Holds a single notice string and nothing else.
 */
using System.Web;
public class NoticeData
{
    public string notice;
}
