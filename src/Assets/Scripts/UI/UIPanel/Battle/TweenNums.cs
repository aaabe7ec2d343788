// 战力数字的补间：在 duration 秒内把战力数字（BattlePowerNum）从 from 滚动到 to，可先等待 delay 秒再开始。
using UnityEngine;

public class TweenNums : UITweener
{
    public int from;
    public int to;
    // 重新开始后先等待的秒数
    public float delay;
    // 显示数字的战力控件
    public BattlePowerNum PowerNum;

    private float resetTime;

    public BattlePowerNum GetBattlePowerNum()
    {
        if (PowerNum == null)
        {
            PowerNum = GetComponent<BattlePowerNum>();
        }
        return PowerNum;
    }

    protected override void OnUpdate(float factor)
    {
        // A factor of 0 marks a restart, so the delay clock starts there.
        if (factor == 0f)
        {
            // ResetToBeginning 回到起点：从这时起计算等待时间
            resetTime = Time.time;
        }
        // The shown value is from plus factor times the distance, rounded. For example, from 100,
        // to 300 and factor 0.5 show 200.
        GetBattlePowerNum().SetNum(Mathf.RoundToInt(from + (to - from) * factor));
    }

    /// <summary>
    /// Hides UITweener's Update. The tween does not advance until delay seconds have passed since
    /// the last restart.
    /// </summary>
    private new void Update()
    {
        if (Time.time - resetTime < delay)
        {
            return;
        }
        base.Update();
    }
}
