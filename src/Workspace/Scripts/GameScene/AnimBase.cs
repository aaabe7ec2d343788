// 战斗中一次性的特效动画（暴击、闪避、受击、封印等）：Play 时显示并从头播放，播完 Duration 秒后收回对象池（不在池里的就隐藏）；Loop 的特效一直播放，由使用者隐藏。
using UnityEngine;
using PathologicalGames;

public class AnimBase : MonoBehaviour
{
    // 要播放的动画名（Spine 动画或 Animator 状态），空时不切换动画
    public string AnimName;
    // 播放多久后收起
    public float Duration = 1f;
    public bool Loop;

    public void Play()
    {
        gameObject.SetActive(true);
        if (!string.IsNullOrEmpty(AnimName))
        {
            SkeletonAnimation skeleton = GetComponent<SkeletonAnimation>();
            // A skeleton and an Animator are both driven when both exist; a skeleton whose state
            // is still null is skipped.
            if (skeleton != null && skeleton.state != null)
            {
                skeleton.state.SetAnimation(0, AnimName, Loop);
            }
            Animator animator = GetComponent<Animator>();
            if (animator != null)
            {
                // Layer -1 with time 0 restarts the named state from its beginning even if it is
                // already playing.
                animator.Play(AnimName, -1, 0f);
            }
        }
        // Cancelling first means a replay before End fires restarts the timer, so Duration counts
        // from the latest Play; a Loop play also cancels a pending End.
        CancelInvoke("End");
        if (!Loop)
        {
            Invoke("End", Duration);
        }
    }

    private void End()
    {
        // Searches this object and its parents, so the effect goes back to the pool that holds it.
        SpawnPool pool = GetComponentInParent<SpawnPool>();
        if (pool != null)
        {
            pool.Despawn(transform);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
