/*
 * MailRaw holds one mail: text fields, a timestamp, comma-separated reward ids and counts, and an
 * isGet flag set through SetGet. It is built either from a parsed server dictionary or locally
 * from a theme, content, reward ids and counts.
 */
using System;
using System.Web;
using System.Collections.Generic;

/// <summary>
/// 每个邮件的基本结构
/// </summary>
public class MailRaw
{
    public string content;
    public string type;
    public string theme;
    public string from;
    public string rewardList;
    public long timestamp;
    public string count;
    public bool isGet;
    public MailRaw(Dictionary<string, object> obj)
    {
        // All seven keys must be present and non-null, or the indexer or ToString throws; isGet is
        // not read and starts false.
        content = obj["content"].ToString();
        type = obj["type"].ToString();
        theme = obj["theme"].ToString();
        timestamp = long.Parse(obj["timestamp"].ToString());
        rewardList = obj["rewardList"].ToString();
        from = obj["from"].ToString();
        count = obj["count"].ToString();
    }


    /// <summary>
    /// 主动创建mail
    /// </summary>
    /// <param name="t">主题</param>
    /// <param name="c">内容</param>
    /// <param name="rw">物品id</param>
    /// <param name="rc">物品数量</param>
    public MailRaw(string t, string c,string rw, string rc)
    {
        theme = t;
        content = c;
        type = "111";//111为本地类型
        // The local mail is stamped with the current GameTimer time as it is built.
        timestamp = GameTimer.getTime();
        rewardList = rw;
        from = "GM";
        count = rc;

    }

    public MailRaw() { }

    /// <summary>
    /// 获取id
    /// </summary>
    /// <returns></returns>
    public string[] GetRewardIds()
    {

        // Pairs by index with GetRewardCount: rewardList "101,102" and count "5,1" give ids
        // {"101","102"} and counts {"5","1"}. A null rewardList throws, so check HasItems first;
        // an empty string yields one empty id.
        return rewardList.Split(',');
    }

    /// <summary>
    /// 获取数量
    /// </summary>
    /// <returns></returns>
    public string[] GetRewardCount()
    {

        return count.Split(',');
    }

    /// <summary>
    /// 是否含有物品附件
    /// </summary>
    /// <returns></returns>
    public bool HasItems()
    {
        if (rewardList != null && rewardList != string.Empty)
        {
            return true;
        }
        return false;
    }

    public void SetGet()
    {
        isGet = true;
    
    }
}
