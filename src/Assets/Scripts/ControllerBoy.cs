/*
 * Gives the player's boy character its own attack motion, a frontal block, a timed shield and a
 * defense buff, and combo tracking. UpdateHurtSpeed first runs the base logic, then replaces the
 * speed inside fixed windows of each attack and skill animation. BeAttacked filters hits before
 * the base can apply damage. A frontal hit during the Skill5 animation starts the DoBlock
 * coroutine. While DoBlock keeps isConver set, a hit only shows a block effect. StateEnter and
 * StateExit turn effects and camera shake on and off as animator states begin and end, then pass
 * the state on to the base.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ControllerBoy : ControllerPlayer
{
    /// <summary>
    /// The base result comes first, so each branch here overrides it only inside its window of
    /// normalizedTime, with both ends excluded. The sign follows the facing: if AssaultVelocity
    /// were 10 and the boy faced left, Attack3 would set x to -13 and Attack5 would set it to -20.
    /// </summary>
    override public void UpdateHurtSpeed(AnimatorStateInfo stateInfo)
    {
        base.UpdateHurtSpeed(stateInfo);

        if (stateInfo.IsName(Attack1Anim))
        {
            if (stateInfo.normalizedTime > 0.3f && stateInfo.normalizedTime < 0.5f)
            {
                currentSpeed.x = AssaultVelocity * (FaceToRight ? 1 : -1);
            }
        }
        else if (stateInfo.IsName(Attack2Anim))
        {
            if (stateInfo.normalizedTime > 0.3f && stateInfo.normalizedTime < 0.5f)
            {
                currentSpeed.x = AssaultVelocity * (FaceToRight ? 1 : -1);
            }
        }
        else if (stateInfo.IsName(Attack3Anim))
        {
            if (stateInfo.normalizedTime > 0.3f && stateInfo.normalizedTime < 0.5f)
            {
                currentSpeed.x = AssaultVelocity * 1.3f * (FaceToRight ? 1 : -1);
            }
        }
        else if (stateInfo.IsName(Attack4Anim))
        {
            if (stateInfo.normalizedTime > 0.3f && stateInfo.normalizedTime < 0.5f)
            {
                currentSpeed.x = AssaultVelocity * 1.3f * (FaceToRight ? 1 : -1);
            }
        }
        else if (stateInfo.IsName(Attack5Anim))
        {
            if (stateInfo.normalizedTime > 0.3f && stateInfo.normalizedTime < 0.6f)
            {
                currentSpeed.x = AssaultVelocity * 2.0f * (FaceToRight ? 1 : -1);
            }
        }
        else if (stateInfo.IsName(Skill2Anim))//龙邪回旋
        {
            // Here the whole speed vector is set, not only x, so the boy flies straight at the
            // target at 9 units. With no enabled target, the base speed stands.
            if (stateInfo.normalizedTime > 0.2f && stateInfo.normalizedTime < 0.9f)
            {
                if (isTargetEnable())
                    currentSpeed = (this.TargetCtrl.GetPosition() - this.GetPosition()).normalized * 9.0f;
            }
        }
        else if (stateInfo.IsName(Skill6Anim))
        {
            if (stateInfo.normalizedTime > 0.39f && stateInfo.normalizedTime < 0.67f)
            {
                // This is a fixed 35, not scaled by AssaultVelocity.
                currentSpeed.x = 35 * (FaceToRight? 1 : -1);
            }
        }
        else if (stateInfo.IsName(BlockAnim))
        {
            if (stateInfo.normalizedTime < 0.25f)
            {
                // The sign is flipped compared with the attacks, so the block animation pushes the
                // boy backward for its first quarter.
                currentSpeed.x = 20 * (FaceToRight ? -1 : 1);
            }
        }
    }
    /// <summary>
    /// The timeline runs as follows. Invincibility and isConver start at once, and the white flash
    /// ends at 0.1 s. The cover effect appears at 0.25 s. Both end after the Skill5 parameter's
    /// further wait, so a parameter of 2 gives 2.25 s of invincibility in all.
    /// </summary>
    System.Collections.IEnumerator DoBlock()
    {
        EnableInvincible();
        isConver = true;
        ToWhite();
        animator.SetTrigger("Block");
        EffectDun.SetActive(false);
        ShowBlockEffect();
        yield return new WaitForSeconds(0.1f);
        WhiteToNormal();

        yield return new WaitForSeconds(0.15f);
        EffectConver.SetActive(true);

        // The duration is read from the skill config on each block, so skill upgrades apply
        // without restarting.
        float time = this.RoleInfo.GetSkillByActiveName(ActiveSkillConfig.Skill5).GetActiveSkillParam1();
        yield return new WaitForSeconds(time);
        DisableInvincible();
        EffectConver.SetActive(false);
        isConver = false;
    }

    /// <summary>
    /// A hit from behind uses the back list and any other hit uses the front list. The first
    /// inactive object is switched on. If every object in the chosen list is already active, the
    /// hit shows nothing and plays no sound.
    /// </summary>
    void ShowConverBlock(bool fromLeft)
    {
        if ((fromLeft && FaceToRight) || (!fromLeft && !FaceToRight))
        {
            foreach (var item in ConverBlockB)
            {
                if (!item.activeSelf)
                {
                    item.SetActive(true);
                    AudioTools.instance.GetAudioManager().PlaySE("block", 0f);
                    return;
                }
            }
        }
        else
        {
            foreach (var item in ConverBlockF)
            {
                if (!item.activeSelf)
                {
                    item.SetActive(true);
                    AudioTools.instance.GetAudioManager().PlaySE("block", 0f);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Shield visual. Skill5 shows it for its animation, and ShowEffectDun shows it for the Skill8
    /// buff.
    /// </summary>
    public GameObject EffectDun;
    public GameObject EffectConver;
    /// <summary>
    /// Pools of hit markers used by ShowConverBlock: F for the front and B for the back.
    /// </summary>
    public List<GameObject> ConverBlockF;
    public List<GameObject> ConverBlockB;

    /// <summary>
    /// Set only inside DoBlock. While it is true, BeAttacked swallows every hit.
    /// </summary>
    bool isConver = false;

    /// <summary>
    /// The defense bonus is stored in addDef so that HideEffectDun, run by name through Invoke
    /// after the given time, takes off exactly what was added.
    /// </summary>
    public void ShowEffectDun(float time)
    {
        addDef = this.RoleInfo.GetSkillByActiveName(ActiveSkillConfig.Skill8).GetActiveSkillParam1();

        EffectDun.SetActive(true);

        AttrInfo.AddDefMult(addDef);
        Invoke("HideEffectDun", time);
    }

    public void HideEffectDun()
    {
        AttrInfo.AddDefMult(-addDef);
        EffectDun.SetActive(false);
    }

    float addDef = 0.0f;

    /// <summary>
    /// The checks run in this order: pause, death, Skill5 block, active cover, and only then base
    /// damage. A frontal hit during Skill5 therefore starts a new DoBlock even while a cover is
    /// already running.
    /// </summary>
    public override void BeAttacked(HurtInfo info, Vector2 pt, bool fromLeft)
    {
        if (Singleton<GameManager>.Instance.isPause)
        {
            return;
        }

        if (isDie)
            return;
        
        if (animator.GetCurrentAnimatorStateInfo(0).IsName(Skill5Anim))
        {
            if ((fromLeft && !FaceToRight) || (!fromLeft && FaceToRight))
            {
                StartCoroutine(DoBlock());
                return;
            }
        }       

        if (isConver)
        {
            ShowConverBlock(fromLeft);
            return;
        }


        base.BeAttacked(info, pt, fromLeft);
    }

    /// <summary>
    /// When flipping is enabled, a new combo starts and the animator is told through KeyAttack.
    /// Otherwise the press is queued as the step after the attack now playing, so during Attack1
    /// the count becomes 2. In Attack5 or any other state the press changes nothing.
    /// </summary>
    protected override void Attack()
    {
        AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);

        if (isFlipEnabled())
        {
            animator.SetInteger(KeyAttack, 1);
            curComboCount = 1;
        }
        else if (stateInfo.IsName(Attack1Anim))
        {
            curComboCount = 2;
        }
        else if (stateInfo.IsName(Attack2Anim))
        {
            curComboCount = 3;
        }
        else if (stateInfo.IsName(Attack3Anim))
        {
            curComboCount = 4;
        }
        else if (stateInfo.IsName(Attack4Anim))
        {
            curComboCount = 5;
        }
    }

    /// <summary>
    /// The branch logic runs before the base, so the effects and shakes start in the same frame the
    /// state is entered.
    /// </summary>
    public override void StateEnter(AnimatorStateInfo stateInfo)
    {
        if (stateInfo.IsName(Skill1Anim))//驰骋
        {
        }
        else if (stateInfo.IsName(Skill2Anim))//龙邪回旋
        {
            Singleton<GameManager>.Instance.CameraShakeDuration(3.0f, 0.3f);
        }
        else if (stateInfo.IsName(Skill3Anim))//风舞银杏
        {
            Singleton<GameManager>.Instance.CameraShake(0.4f, 0.3f);
        }
        else if (stateInfo.IsName(Skill4Anim))//天裂地破
        {
            Singleton<GameManager>.Instance.CameraShake(1.0f, 0.3f);
        }
        else if (stateInfo.IsName(Skill5Anim))//金刚护罩
        {
            // Shown only for the length of this state. StateExit hides it again.
            EffectDun.SetActive(true);
        }
        else if (stateInfo.IsName(Skill6Anim))//万剑归宗
        {
        }
        else if (stateInfo.IsName(Skill7Anim))//逐影随星
        {
        }
        else if (stateInfo.IsName(Skill8Anim))//太皇金体
        {
            Singleton<GameManager>.Instance.CameraShake(0.2f, 0.3f);
            
            // The defense buff lasts a fixed 12 seconds, whatever the animation's length.
            ShowEffectDun(12.0f);
        }
        else if (stateInfo.IsName(Skill9Anim))//旗开得胜
        {
            Singleton<GameManager>.Instance.CameraShake(2.0f, 0.3f);
        }
        else if (stateInfo.IsName(Skill10Anim))//探囊取物
        {
            Singleton<GameManager>.Instance.CameraShake(0.2f, 0.3f);
        }

        base.StateEnter(stateInfo);
    }

    public override void StateExit(AnimatorStateInfo stateInfo)
    {
        if (stateInfo.IsName(Skill5Anim))
        {
            EffectDun.SetActive(false);
        }

        base.StateExit(stateInfo);
    }
}
