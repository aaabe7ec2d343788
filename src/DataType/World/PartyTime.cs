using System.Web;

public class PartyTime
{
    public long startTime;//开始时间
    public long endingTime;//结算时间
    public int useCount;//累计使用量
    //各个活动的容器中必需有下3个变量
}
