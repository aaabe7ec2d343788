/*
 * Controls a player character in one of two modes. In auto mode a BehaviorTree calls SetNextAtk
 * and DoAtk through the base class. In manual mode Update reads joystick and keyboard input, moves
 * the character, chains attack combos and fires skills. PK matches take their skills from the
 * arena skill list with a rotating 1-based index, while other modes take them from the four scene
 * skill buttons. The class also picks hurt reactions in TriggerAnimator, regenerates HP and MP
 * every 2 seconds, shows invincibility by fading the skeleton's alpha, and keeps the character
 * inside the camera edges in FixedUpdate.
 */
using System;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using UnityEngine;
using Spine.Unity;

[RequireComponent(typeof(SkeletonAnimator))]
[RequireComponent(typeof(Rigidbody2D))]
public class ControllerPlayer : ControllerBase
{
    public GameObject EffectFight;
    protected float walkVelocity = 1f;
    protected float AssaultVelocity = 10f;
    /// <summary>
    /// Chooses between BehaviorTree control and manual input; SetAuto keeps the BehaviorTree
    /// component in step with it.
    /// </summary>
    private bool isAuto;

    [HideInInspector]
    public int curComboCount; //用于连技计数

    /// <summary>
    /// 1-based arena skill slot, kept within 1..4 by GetEnableIdx and moved forward after each
    /// skill in DoAtk.
    /// </summary>
    protected int ArenaSkillIdx; //当前随机技能idx
    /// <summary>
    /// 0 means a normal attack; 1 to 4 is the skill slot that DoAtk passes to DoSkill.
    /// </summary>
    protected int atkIdx;
    protected RoleData RoleInfo;

    //用于受击变色等
    private MeshRenderer meshRenderer;
    /// <summary>
    /// Created by ToWhite, so ToWhite must run before WhiteToNormal.
    /// </summary>
    private MaterialPropertyBlock block;
    private Tweener fade;

    /// <summary>
    /// Set while the invincibility fade is running, so that entering Down does not start a second
    /// fade.
    /// </summary>
    private bool isDownInvincible;

    public ControllerPlayer() : base()
    {
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        FaceToRight = true;
        UpdateManaBar();
        // Both regeneration loops run for the object's lifetime and skip their ticks while the
        // character is dead or the game is paused.
        StartCoroutine(ManaBack());
        StartCoroutine(HPBack());
    }

    public void SetAuto(bool auto)
    {
        isAuto = auto;
        if (isAuto)
        {
            GetComponent<BehaviorTree>().EnableBehavior();
        }
        else
        {
            GetComponent<BehaviorTree>().DisableBehavior();
        }
    }

    public void SwitchAuto()
    {
        SetAuto(!isAuto);
    }

    public override void SetTarget()
    {
        TargetCtrl = GetNearstEnemy();
    }

    private int GetEnableIdx()
    {
        // Returns -1 in manual mode and when every arena skill slot is empty, which also stops the
        // loop below from running forever.
        if (!isAuto)
        {
            return -1;
        }

        var skillLst = RoleInfo.GetArenaUsedSkillList();
        var lst = 0;
        foreach (var item in skillLst) //有一个技能可用
        {
            if (item != 0)
            {
                lst = item;
                break;
            }
        }

        if (lst == 0)
        {
            return -1;
        }

        while (true)
        {
            // Wraps the index back to slot 1 when it is out of range. For example, 5 after the
            // fourth skill becomes 1.
            if (ArenaSkillIdx <= 0 || ArenaSkillIdx > 4)
            {
                ArenaSkillIdx = 1;
            }

            // Skips empty slots. For example, with list [0,7,0,3] and index 3, slot 3 is empty, so
            // the index moves to 4, whose value 3 is used.
            if (skillLst[ArenaSkillIdx - 1] == 0)
            {
                ArenaSkillIdx++;
                continue;
            }

            // Only the first non-empty slot is checked; if the arena panel reports it disabled,
            // the result is -1 and no later slot is tried.
            if (((UIGameSceneArena) Singleton<GameManager>.Instance.Scene.gameScenePanel).GetSkillIsEnable(
                ArenaSkillIdx, Group))
            {
                return ArenaSkillIdx;
            }

            return -1;
        }
    }

    public override void SetNextAtk()
    {
        if (Singleton<GameManager>.Instance.GameType == GameManager.EGameType.PK)
        {
            if (GetEnableIdx() != -1)
            {
                // The arena list is 0-based, so the slot index is reduced by one.
                var skill = RoleInfo.GetArenaSkillByIdx(ArenaSkillIdx - 1); //ArenaSkillIdx从1开始的
                // AtkDis is set to the range of the chosen attack.
                AtkDis = skill.GetRoleAskillConfig().Range;
                atkIdx = ArenaSkillIdx;
            }
            else
            {
                var aInfo = AttrInfo.GetASkillConfig(ActiveSkillConfig.ATK1); //没有可用技能则普攻
                AtkDis = aInfo.Range;
                atkIdx = 0;
            }
        }
        else
        {
            // Outside PK the four skill buttons are checked in a fixed order, and the first one
            // that can be released is chosen.
            if (Singleton<GameManager>.Instance.Scene.BtnSkill1.CanRelease())
            {
                var skill = RoleInfo.GetBattleSkillByIdx(0);
                AtkDis = skill.GetRoleAskillConfig().Range;
                atkIdx = 1;
            }
            else if (Singleton<GameManager>.Instance.Scene.BtnSkill2.CanRelease())
            {
                var skill = RoleInfo.GetBattleSkillByIdx(1);
                AtkDis = skill.GetRoleAskillConfig().Range;
                atkIdx = 2;
            }
            else if (Singleton<GameManager>.Instance.Scene.BtnSkill3.CanRelease())
            {
                var skill = RoleInfo.GetBattleSkillByIdx(2);
                AtkDis = skill.GetRoleAskillConfig().Range;
                atkIdx = 3;
            }
            else if (Singleton<GameManager>.Instance.Scene.BtnSkill4.CanRelease())
            {
                var skill = RoleInfo.GetBattleSkillByIdx(3);
                AtkDis = skill.GetRoleAskillConfig().Range;
                atkIdx = 4;
            }
            else
            {
                var aInfo = AttrInfo.GetASkillConfig(ActiveSkillConfig.ATK1); //没有可用技能则普攻
                AtkDis = aInfo.Range;
                atkIdx = 0;
            }
        }
    }

    public override void DoAtk()
    {
        animator.SetBool(KeyRun, false);
        if (atkIdx == 0)
        {
            Attack();
        }
        else
        {
            DoSkill(atkIdx);
            // Moves the arena rotation on, so the next GetEnableIdx starts at the following slot.
            ArenaSkillIdx++;
        }
        
        // The next attack is picked right away, so AtkDis already holds its range before the next
        // approach.
        SetNextAtk();
        AtkCount++;
        isAtking = true;
    }

    public override void LookAtPos(Vector2 pos)
    {
        // Equal x leaves the facing unchanged, and the rotation is written only when the facing
        // actually changes.
        if (GetPosition().x < pos.x)
        {
            if (!FaceToRight)
            {
                transform.eulerAngles = new Vector3(0, 0, 0);
                FaceToRight = true;
            }
        }
        else if (GetPosition().x > pos.x)
        {
            if (FaceToRight)
            {
                transform.eulerAngles = new Vector3(0, 180, 0);
                FaceToRight = false;
            }
        }
    }


    public override void SetLookAt(bool right)
    {
        if (right)
        {
            transform.eulerAngles = new Vector3(0, 0, 0);
            FaceToRight = true;
        }
        else
        {
            transform.eulerAngles = new Vector3(0, 180, 0);
            FaceToRight = false;
        }
    }

    public override float GetInterval()
    {
        return 0;
    }

    //自动回蓝
    private IEnumerator ManaBack()
    {
        while (true)
        {
            yield return new WaitForSeconds(2);
            if (!isDie && !Singleton<GameManager>.Instance.isPause)
            {
                // Restores a fraction of maximum MP, truncated. For example, MPBack 0.05 with
                // MPInit 200 gives 10 MP every 2 seconds.
                AttrInfo.AddMp((int) (AttrInfo.GetMPBack() * AttrInfo.GetMPInit()));
                UpdateManaBar();
            }
        }
    }

    //自动回血
    private IEnumerator HPBack()
    {
        while (true)
        {
            yield return new WaitForSeconds(2);
            if (!isDie && !Singleton<GameManager>.Instance.isPause)
            {
                AttrInfo.AddHp((int) (AttrInfo.GetHPBack() * AttrInfo.GetHPInit()));
                UpdateHealthBar();
            }
        }
    }

    public void DoVampire(int dmg)
    {
        // Heals by a fraction of the damage dealt, truncated. For example, 0.1 × 57 = 5.7 heals 5.
        AttrInfo.AddHp((int) (AttrInfo.GetVampireBack() * dmg));
        UpdateHealthBar();
    }

    public RoleData GetRoleData()
    {
        return RoleInfo;
    }

    public virtual void Init(RoleData roleData, EGroup group)
    {
        // InitAttrInfo ignores its id and level and builds AttrInfo from RoleInfo, so RoleInfo is
        // stored first and zeros are passed.
        RoleInfo = roleData;
        Init(0, 0, group);
    }

    public override void InitAttrInfo(int id, int lvl)
    {
        AttrInfo = RoleInfo.GetRoleInfo();
        ((RoleInfo) AttrInfo).ResetCurrentPro();
    }

    public void Revive()
    {
        ((RoleInfo) AttrInfo).ResetCurrentPro();
        animator.Play(IdelAnim);
        UpdateHealthBar();
        UpdateManaBar();
        Singleton<GameManager>.Instance.Scene.CleanSkillCD(); //复活接口，重置CD
        EnableInvincible();
        // Cancels any pending DisableInvincible, such as the 3-second one from Down, so it cannot
        // cut the 5-second revive protection short.
        CancelInvoke("DisableInvincible");
        Invoke("DisableInvincible", 5); //复活5秒无敌
        isDie = false;
    }

    public override void TriggerAnimator(bool block = false)
    {
        // In Tutorial, zero HP does not kill; it falls through to the normal hurt reactions.
        if (AttrInfo.GetHPCurr() <= 0 &&
            Singleton<GameManager>.Instance.GameType != GameManager.EGameType.Tutorial /*禁用复活*/)
        {
            isDie = true;
            animator.SetTrigger("Die");
            DoDie();
        }
        else
        {
            if (hurtInfo.aSkillConfig.SPDown == 1)
            {
                ShowSPEffect();
            }

            // Endure without attacking absorbs the hit with no sound or animation. Endure while
            // attacking goes on, but the Back case below still returns.
            if (isEndure())
            {
                if (!isAtkState())
                {
                    return;
                }
            }

            AudioTools.instance.GetAudioManager().PlayPlayerHurt(AttrInfo.GetPortrait());
            // The fifth hit in a row forces a knockdown and starts the count again.
            if (ComboHurtCount >= 5)
            {
                hurtInfo.triggerState = TriggerState.Down;
                ComboHurtCount = 0;
            }

            switch (hurtInfo.triggerState)
            {
                case TriggerState.Back:
                    if (isEndure())
                    {
                        return;
                    }

                    // A character already in the fly state is launched again as a fly combo
                    // instead of playing the normal hurt animation.
                    if (animator.GetCurrentAnimatorStateInfo(0).IsName(FlyAnim))
                    {
                        isFlyCombo = true;
                        animator.SetTrigger("Fly");
                    }
                    else
                    {
                        animator.SetTrigger("Hurt");
                    }

                    break;
                case TriggerState.Down:
                    // Characters that cannot be knocked down fall back to a fly combo or hurt,
                    // like the other cases.
                    if (AttrInfo.isCanDown())
                    {
                        animator.SetTrigger("Down");
                    }
                    else if (animator.GetCurrentAnimatorStateInfo(0).IsName(FlyAnim))
                    {
                        isFlyCombo = true;
                        animator.SetTrigger("Fly");
                    }
                    else
                    {
                        animator.SetTrigger("Hurt");
                    }

                    break;
                case TriggerState.Fly:
                    if (AttrInfo.isCanFly())
                    {
                        isFlyCombo = animator.GetCurrentAnimatorStateInfo(0).IsName(FlyAnim);
                        animator.SetTrigger("Fly");
                    }
                    else
                    {
                        animator.SetTrigger("Hurt");
                    }

                    break;
                case TriggerState.Vertigo:
                    if (CanVertigo())
                    {
                        // A new stun restarts the timer, so its length always comes from the
                        // latest hit's VertigoTime.
                        CancelInvoke("VertigoEnd");
                        Invoke("VertigoEnd", hurtInfo.aSkillConfig.VertigoTime);
                        animator.SetBool(KeyVertigoTimeout, false);
                        animator.SetTrigger("Vertigo");
                    }
                    else if (animator.GetCurrentAnimatorStateInfo(0).IsName(FlyAnim))
                    {
                        isFlyCombo = true;
                        animator.SetTrigger("Fly");
                    }
                    else
                    {
                        animator.SetTrigger("Hurt");
                    }

                    break;
            }
        }
    }

    public override void DoDie()
    {
        // Fake player characters die through the base class; the real player ends the match, as a
        // win when the enemy-group player dies and a loss otherwise.
        if (this is ControllerBoyFake || this is ControllerGirlFake) //假人死亡特殊处理
        {
            base.DoDie();
        }
        else
        {
            AudioTools.instance.GetAudioManager().PlayPlayerDie(AttrInfo.GetPortrait());
            if (Group == EGroup.Enemy)
            {
                Singleton<GameManager>.Instance.Scene.Win();
            }
            else
            {
                Singleton<GameManager>.Instance.Scene.Lose();
            }
        }
    }

    protected override void Update()
    {
        var atkKeyDown = ETCInput.GetButton("BtnAtk");
        var skill1KeyDown = ETCInput.GetButtonUp("Skill1");
        var skill2KeyDown = ETCInput.GetButtonUp("Skill2");
        var skill3KeyDown = ETCInput.GetButtonUp("Skill3");
        var skill4KeyDown = ETCInput.GetButtonUp("Skill4");

        var horizontalAxis = ETCInput.GetAxis("Horizontal");
        var verticalAxis = ETCInput.GetAxis("Vertical");

        if (Singleton<GameManager>.Instance.GameType == GameManager.EGameType.Normal) //非历练模式 手动操作
        {
            // In Normal mode any button or stick input takes control back from the auto mode and
            // updates the auto button.
            if (atkKeyDown || skill1KeyDown || skill2KeyDown || skill3KeyDown | skill4KeyDown || horizontalAxis != 0 ||
                verticalAxis != 0)
            {
                SetAuto(false);
                Singleton<GameManager>.Instance.Scene.gameScenePanel.SetAutoBtn(false);
            }
        }

        var currentInfo = animator.GetCurrentAnimatorStateInfo(0);
        currentSpeed = Vector2.zero;

        if (isAuto)
        {
            if (currentInfo.IsName(IdelAnim))
            {
                isAtking = false;
            }

            // Clears the attack request in states where the combo must not continue, before the
            // base update drives the BehaviorTree.
            if (currentInfo.IsName(Attack5Anim)
                || currentInfo.IsName(FlyAnim)
                || currentInfo.IsName(DieAnim)
                || currentInfo.IsName(HurtAnim)
                || currentInfo.IsName(DownAnim)
                || (!isLookAtTarget() && currentInfo.IsName(Attack3Anim))
                || ((this is ControllerGirl) && currentInfo.IsName(Attack4Anim))
            )
            {
                animator.SetInteger(KeyAttack, 0);
            }

            base.Update();
        }
        else
        {
            // PK allows no manual control.
            if (Singleton<GameManager>.Instance.GameType == GameManager.EGameType.PK)
            {
                return;
            }

            UpdateHurtSpeed(currentInfo);
            Vector2 dir = new Vector2(horizontalAxis, verticalAxis);
            dir = dir.normalized;

            float moveH = Input.GetAxis("Horizontal");
            float moveV = Input.GetAxis("Vertical");
            Vector2 dir1 = new Vector2(moveH, moveV).normalized;

            // Characters lower on screen draw in front. For example, y = 1.25 gives -125.
            GetComponent<Renderer>().sortingOrder = (int) (-1 * GetPosition().y * 100);

            // Movement and turning happen only in idle or run. The on-screen joystick is used
            // first, and the keyboard axes are used when it gives no motion.
            if (isFlipEnabled())
            {
                currentSpeed = dir * AttrInfo.GetSpeedCurr();
                if (currentSpeed == Vector2.zero)
                {
                    currentSpeed = dir1 * AttrInfo.GetSpeedCurr();
                }

                // Vertical movement is scaled to 70%. For example, direction (0.6, 0.8) at speed 5
                // gives (3, 4), which becomes (3, 2.8).
                currentSpeed.y *= 0.7f;
                animator.SetBool(ControllerBase.KeyRun, currentSpeed != Vector2.zero);
                UpdateFlip();
            }

            // The attack request is cleared in any non-idle state, so a later press has to set it
            // again.
            if (!currentInfo.IsName(IdelAnim))
            {
                animator.SetInteger(KeyAttack, 0);
            }

            // Each attack stage allows turning during its first 20%. After 60%, if curComboCount
            // already matches the next stage, it requests the following attack.
            if (currentInfo.IsName(Attack1Anim))
            {
                if (currentInfo.normalizedTime < 0.2f)
                {
                    UpdateFlip();
                }
                else if (currentInfo.normalizedTime > 0.6f)
                {
                    if (curComboCount == 2)
                    {
                        animator.SetInteger(KeyAttack, 1);
                    }
                }
            }
            else if (currentInfo.IsName(Attack2Anim))
            {
                if (currentInfo.normalizedTime < 0.2f)
                {
                    UpdateFlip();
                }
                else if (currentInfo.normalizedTime > 0.6f)
                {
                    if (curComboCount == 3)
                    {
                        animator.SetInteger(KeyAttack, 1);
                    }
                }
            }
            else if (currentInfo.IsName(Attack3Anim))
            {
                if (currentInfo.normalizedTime < 0.2f)
                {
                    UpdateFlip();
                }
                else if (currentInfo.normalizedTime > 0.6f)
                {
                    if (curComboCount == 4)
                    {
                        animator.SetInteger(KeyAttack, 1);
                    }
                }
            }
            else if (currentInfo.IsName(Attack4Anim))
            {
                if (currentInfo.normalizedTime < 0.2f)
                {
                    UpdateFlip();
                }
                else if (currentInfo.normalizedTime > 0.6f)
                {
                    if (curComboCount == 5)
                    {
                        animator.SetInteger(KeyAttack, 1);
                    }
                }
            }
            else if (currentInfo.IsName(Attack5Anim))
            {
                if (currentInfo.normalizedTime < 0.2f)
                {
                    UpdateFlip();
                }
            }
            else if ((this is ControllerBoy)
                     && currentInfo.IsName(Skill2Anim)
                     && currentInfo.normalizedTime > 0.2f
                     && currentInfo.normalizedTime < 0.9f
            )
            {
                currentSpeed = dir * AttrInfo.GetSpeedCurr();
                if (currentSpeed == Vector2.zero)
                {
                    currentSpeed = dir1 * 9f;
                }

                UpdateFlip();
            }

            // Only one action fires per frame, and attack takes priority over skills 1 to 4.
            if (atkKeyDown || Input.GetKeyUp(KeyCode.J)) //暂时取代攻击按钮
            {
                Attack();
            }
            else if (skill1KeyDown)
            {
                DoSkill(1);
            }
            else if (skill2KeyDown)
            {
                DoSkill(2);
            }
            else if (skill3KeyDown)
            {
                DoSkill(3);
            }
            else if (skill4KeyDown)
            {
                DoSkill(4);
            }
        }
    }

    protected virtual void DoSkill(int idx)
    {
        // In PK the skill fires without the CanReleaseSkill check. It spends MP and starts the
        // arena cooldown for this group.
        if (Singleton<GameManager>.Instance.GameType == GameManager.EGameType.PK)
        {
            SkillInfo skillInfo = RoleInfo.GetArenaSkillByIdx(idx - 1);
            animator.SetTrigger(skillInfo.GetRoleAskillConfig().SkillNumb);
            AttrInfo.KillMp(skillInfo.GetActiveSkillMp());
            ((UIGameSceneArena) Singleton<GameManager>.Instance.Scene.gameScenePanel).SetSkillCD(idx, Group);
            UpdateManaBar();
        }
        else
        {
            // Outside PK the current animation state must allow skills and the scene must enable
            // this slot before any MP is spent.
            if (CanReleaseSkill() && Singleton<GameManager>.Instance.Scene.isSkillEnable(idx))
            {
                SkillInfo skillInfo = RoleInfo.GetBattleSkillByIdx(idx - 1);
                animator.SetTrigger(skillInfo.GetRoleAskillConfig().SkillNumb);
                AttrInfo.KillMp(skillInfo.GetActiveSkillMp());
                Singleton<GameManager>.Instance.Scene.DoSkill(idx);
                UpdateManaBar();
            }
        }
    }

    public bool CanReleaseSkill()
    {
        var stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        // Skills can interrupt any combo stage, idle, run or the hurt state, but not states such
        // as Down, Fly or the skills themselves.
        if (stateInfo.IsName(Attack1Anim) ||
            stateInfo.IsName(Attack2Anim) ||
            stateInfo.IsName(Attack3Anim) ||
            stateInfo.IsName(Attack4Anim) ||
            stateInfo.IsName(Attack5Anim) ||
            stateInfo.IsName(IdelAnim) ||
            stateInfo.IsName(RunAnim) ||
            stateInfo.IsName(HurtAnim)
        )
        {
            return true;
        }

        return false;
    }

    private bool isAtkState()
    {
        var stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        if (stateInfo.IsName(Attack1Anim) ||
            stateInfo.IsName(Attack2Anim) ||
            stateInfo.IsName(Attack3Anim) ||
            stateInfo.IsName(Attack4Anim) ||
            stateInfo.IsName(Attack5Anim)
        )
        {
            return true;
        }

        return false;
    }

    public void ToWhite()
    {
        meshRenderer = GetComponent<MeshRenderer>();
        block = new MaterialPropertyBlock();
        // A MaterialPropertyBlock changes this renderer's fill values without editing the shared
        // material.
        int fillPhaseId = Shader.PropertyToID("_FillPhase");
        int fillColorId = Shader.PropertyToID("_FillColor");
        block.SetFloat(fillPhaseId, 1f);
        block.SetColor(fillColorId, Color.white);
        meshRenderer.SetPropertyBlock(block);
    }

    public void WhiteToNormal()
    {
        // Fades _FillPhase from its value to 0 over 1.5 seconds. The block is set again on every
        // tween step, because changing the block alone does not update the renderer.
        DOTween.To(() => block.GetFloat("_FillPhase"), x => block.SetFloat("_FillPhase", x), 0f, 1.5f)
            .OnUpdate(() => meshRenderer.SetPropertyBlock(block));
    }

    public override void UpdateHealthBar()
    {
        if (Singleton<GameManager>.Instance.Scene != null)
        {
            Singleton<GameManager>.Instance.Scene.gameScenePanel.UpdateRoleHP(AttrInfo.GetHPCurr(),
                AttrInfo.GetHPInit(), Group);
        }
    }

    /// <summary>
    /// 更新魔法条
    /// </summary>
    public virtual void UpdateManaBar()
    {
        if (Singleton<GameManager>.Instance.Scene != null)
        {
            Singleton<GameManager>.Instance.Scene.gameScenePanel.UpdateRoleMP(AttrInfo.GetMPCurr(), AttrInfo.GetMPInit(),
                Group);
            // The scene also receives the current MP.
            Singleton<GameManager>.Instance.Scene.SetCurrMP(AttrInfo.GetMPCurr());
        }
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        // Clamping is skipped while the camera's start move is running.
        if (Singleton<GameManager>.Instance.isStartCameraMove)
        {
            return;
        }

        //人物移动边界判定暂时采用主相机边缘
        var z = (transform.position - Camera.main.transform.position).z;
        float boundaryLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, z)).x;
        float boundaryRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, z)).x;
        //争霸右方为墙边界
        if (Singleton<GameManager>.Instance.Scene != null && Singleton<GameManager>.Instance.Scene.isDarkKing)
        {
            // In the Dark King scene the right bound is 3 units left of the boss.
            boundaryRight = Singleton<GameManager>.Instance.Boss.GetPosition().x - 3;
        }

        Vector2 pos = GetComponent<Rigidbody2D>().position;
        if (Singleton<GameManager>.Instance.GameType == GameManager.EGameType.WorldBoss)
        {
            // In WorldBoss mode x is capped at 7. Controllers other than the main player get only
            // this cap and return before the camera clamp.
            if (pos.x > 7)
            {
                pos.x = 7;
            }

            if (!Equals(Singleton<GameManager>.Instance.PlayerCtrl))
            {
                GetComponent<Rigidbody2D>().position = pos;
                return;
            }
        }

        if (pos.x > boundaryRight)
        {
            pos.x = boundaryRight;
        }
        else if (pos.x < boundaryLeft)
        {
            pos.x = boundaryLeft;
        }

        GetComponent<Rigidbody2D>().position = pos;
    }

    protected virtual void Attack()
    {
    }

    private void UpdateFlip()
    {
        var buttonAxis = ETCInput.GetAxis("Horizontal"); //只能左右翻转
        var keyDir = Input.GetAxis("Horizontal");

        // Joystick and keyboard values are added together; a total of zero leaves the facing
        // unchanged.
        float dir = buttonAxis + keyDir;

        if (dir > 0)
        {
            gameObject.transform.eulerAngles = new Vector3(0, 0, 0);
            FaceToRight = true;
        }
        else if (dir < 0)
        {
            gameObject.transform.eulerAngles = new Vector3(0, 180, 0);
            FaceToRight = false;
        }
    }

    protected bool isFlipEnabled()
    {
        var stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        return stateInfo.IsName(IdelAnim) || stateInfo.IsName(RunAnim);
    }

    /// <summary>
    /// Resets the green and blue channels to 1 after 0.2 seconds, undoing a tint on those channels.
    /// </summary>
    private IEnumerator SetColorBack()
    {
        yield return new WaitForSeconds(0.2f);
        sAnimator.skeleton.g = 1;
        sAnimator.skeleton.b = 1;
    }

    public override void StateEnter(AnimatorStateInfo stateInfo)
    {
        if (stateInfo.IsName(DownAnim))
        {
            // Entering Down while already invincible keeps the running fade and only restarts the
            // 3-second timer.
            if (!isDownInvincible)
            {
                EnableInvincible();
            }

            CancelInvoke("DisableInvincible");
            Invoke("DisableInvincible", 3);
        }
        else if (stateInfo.IsName(BlockAnim))
        {
            // The block state returns without calling base.StateEnter.
            return;
        }

        base.StateEnter(stateInfo);
    }

    public void StartFight()
    {
        StartCoroutine(DoStartFight());
    }

    //等待idle播
    private IEnumerator DoStartFight()
    {
        // Checks every 0.1 seconds until the idle state plays. It then starts the fight system
        // with UpdateFightTimeEnemy as its callback, switches power and triggers Skill10.
        while (true)
        {
            var stateInfo = animator.GetCurrentAnimatorStateInfo(0);
            if (stateInfo.IsName(IdelAnim))
            {
                RoleInfo.StartFightSys(UpdateFightTimeEnemy);
                SwitchPower();
                animator.SetTrigger(KeySkill10);
                break;
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    private void UpdateFightTimeEnemy(bool isEnd)
    {
        if (Singleton<GameManager>.Instance.Scene == null)
        {
            return;
        }

        // When the fight ends, only the own group updates the panel, but both groups call
        // SwitchPower again.
        if (isEnd)
        {
            if (Group == EGroup.Me)
            {
                Singleton<GameManager>.Instance.Scene.gameScenePanel.EndFightingSpirit();
            }

            SwitchPower();
        }
    }

    public override void EnableInvincible()
    {
        // Pulses alpha from its current value to 0.4 and back every 0.5 seconds, repeating until
        // DisableInvincible rewinds it.
        fade = DOTween.To(() => sAnimator.skeleton.a, x => sAnimator.skeleton.a = x, 0.4f, 0.5f)
            .SetLoops(-1, LoopType.Yoyo);
        isDownInvincible = true;
        base.EnableInvincible();
    }

    public override void DisableInvincible()
    {
        if (fade != null)
        {
            // Rewind puts alpha back to the value it had when the tween started.
            fade.Rewind();
        }

        isDownInvincible = false;
        base.DisableInvincible();
    }

    public override void Continue()
    {
        if (isAuto)
        {
            var bt = GetComponent<BehaviorTree>();
            if (bt != null)
            {
                bt.EnableBehavior();
            }
        }

        // DORestart restarts the DOTween tweens whose target is the animator.
        animator.DORestart();
        AddSpeedPre(0);
    }

    public override void KillHp(int dmg)
    {
        if (Singleton<GameManager>.Instance.GameType == GameManager.EGameType.PK)
        {
            // Once either player in a PK match is dead, the other one takes no further damage.
            if ((Group == EGroup.Me && Singleton<GameManager>.Instance.EnemyPlayerCtrl.isDie) ||
                (Group == EGroup.Enemy && Singleton<GameManager>.Instance.PlayerCtrl.isDie))
            {
                return;
            }
        }

        AttrInfo.KillHp(dmg);
    }
}
