// 回血光环：挂在怪物身上，每隔 Interval 秒给 Radius 范围内受了伤的同伴（含自己）回复最大生命的 HpRate；怪物重新出场时（ControllerEnemy.Init）重新计时。
using UnityEngine;

public class AuraHP : MonoBehaviour
{
    public float Radius = 5f;
    public float Interval = 3f;
    public float HpRate = 0.05f;

    /// <summary>
    /// Seconds since the last pulse; it does not grow while the owner is dead or the game is
    /// paused.
    /// </summary>
    private float time;
    private ControllerBase owner;

    /// <summary>
    /// Restarts the countdown, so the first pulse comes a full Interval later.
    /// </summary>
    public void Reset()
    {
        time = 0f;
    }

    void Update()
    {
        // The owner is fetched on the first Update and kept.
        if (owner == null)
        {
            owner = GetComponent<ControllerBase>();
        }
        if (owner.isDie || Singleton<GameManager>.Instance.isPause)
        {
            return;
        }
        time += Time.deltaTime;
        if (time < Interval)
        {
            return;
        }
        // Any time past Interval is dropped rather than carried into the next pulse.
        time = 0f;
        // The list is the owner's own group, so the owner itself can be healed.
        foreach (ControllerBase ally in Singleton<GameManager>.Instance.GetSelfList(owner.Group))
        {
            if (ally == null || ally.isDie || !ally.gameObject.activeInHierarchy)
            {
                continue;
            }
            if (Vector2.Distance(ally.GetPosition(), owner.GetPosition()) > Radius)
            {
                continue;
            }
            if (ally.AttrInfo.GetHPCurr() >= ally.AttrInfo.GetHPInit())
            {
                continue;
            }
            // For example, max HP 2000 with HpRate 0.05 heals 100 per pulse. A max HP below 20
            // rounds down to 0 and gets nothing.
            int hp = (int)(ally.AttrInfo.GetHPInit() * HpRate);
            if (hp > 0)
            {
                ally.AddHP(hp);
                // The heal effect is shown only when BuffAddHP is set.
                if (ally.BuffAddHP != null)
                {
                    ally.ShowHPEffect();
                }
            }
        }
    }
}
