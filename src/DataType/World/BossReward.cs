/*
 * BossReward holds a Name plus comma-separated reward ids and counts; splitting each string on
 * commas gives arrays that pair up by index.
 */
using System;
using System.Web;

public class BossReward
{
    public string Name;
    public string rewardList;
    public string count;
    public string[] GetRewardIds()
    {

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
}
