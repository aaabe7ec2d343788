/*
 * Keeps a server-aligned clock in whole seconds since the Unix epoch: getTime subtracts the stored
 * offset timeDif from local UTC seconds, and SynTime recomputes that offset from a server
 * timestamp. The other helpers measure elapsed seconds against getTime or turn seconds into
 * DateTime values and date strings.
 */
using UnityEngine;

public class GameTimer
{
    public static CodeStage.AntiCheat.ObscuredTypes.ObscuredLong cacheServerTime;
    public static CodeStage.AntiCheat.ObscuredTypes.ObscuredLong timeDif = 0L;
    void Awake()
    {

    }
    public static void SynTime(long l)
    {
        // getTime() + timeDif is the raw local seconds, so the new offset is local minus server;
        // e.g. local 1000 and server 990 give 10, after which getTime returns 990.
        timeDif = GameTimer.getTime() + timeDif - l;
    }
    public static System.DateTime GetServerDataTime() {
        return CreateServerDataTime(GameTimer.getTime());
    }
    public static System.DateTime CreateServerDataTime(long lg) {
        cacheServerTime = lg;
        // Seconds times 10^7 become ticks, the Unix-epoch tick count is added, then 288000000000
        // ticks, which is eight hours.
        return new System.DateTime(lg * 10000 * 1000 + (621355968000000000) + (288000000000));
    }
    //获取与服务器的时间差
    public static long GetDifTime(long l)
    {
        long t1 = GameTimer.getTime() - l;
        return t1;
    }
    public static string GetDifTimeToString(long l)
    {
        long t1 = GameTimer.getTime() - l;
        // Local DateTime.Now ticks shifted by the offset; subtracting the elapsed t1 seconds then
        // lands on moment l.
        long t2 = (System.DateTime.Now.Ticks - timeDif * 10000 * 1000);
        t2 -= t1 * 10000 * 1000;
        System.DateTime dt = new System.DateTime(t2);
        string s = dt.Year + "-";
        s += (dt.Month > 9 ? dt.Month.ToString() : ("0" + dt.Month)) + "-";
        s += (dt.Day > 9 ? dt.Day.ToString() : ("0" + dt.Day)) + "  ";
        s += (dt.Hour > 9 ? dt.Hour.ToString() : ("0" + dt.Hour)) + ":";
        s += (dt.Minute > 9 ? dt.Minute.ToString() : ("0" + dt.Minute));
        return s;
    }

    public static string GetDifTimeToString2(long l)
    {
        long t1 = GameTimer.getTime() - l;
        long t2 = (System.DateTime.Now.Ticks - timeDif * 10000 * 1000);
        t2 -= t1 * 10000 * 1000;
        System.DateTime dt = new System.DateTime(t2);
        string s = dt.Year + "-";
        s += (dt.Month > 9 ? dt.Month.ToString() : ("0" + dt.Month)) + "-";
        s += (dt.Day > 9 ? dt.Day.ToString() : ("0" + dt.Day));
        return s;
    }
    public static long getTime()
    {
        // Decimal division followed by ToInt64 truncates toward zero, dropping sub-second ticks.
        return decimal.ToInt64(decimal.Divide(
       (System.DateTime.UtcNow.Ticks - 621355968000000000),
       new decimal(10000000))
       ) - timeDif;

    }
    //计算知道某个时间点到现在花了多久，返回（s）
    public static int ComputeUseTime(long l)
    {
        // Negative when l is later than the synchronized current time.
        return (int)(GameTimer.getTime() - l);

    }
    public static string GetTimeToString(int time)
    {
        return Utils.GetTimeString(time);
    }
}
