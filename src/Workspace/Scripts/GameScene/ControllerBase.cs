/*
 * Controls one fighting character: each frame it turns the Animator's current state into a
 * movement speed, it resolves incoming hits into a dodge, a block or damage plus a hurt reaction,
 * and it picks positions to wander to or attack from. A hit enters through BeAttacked, which
 * stores the attacker's HurtInfo snapshot and a signed knockback distance. TriggerAnimator then
 * sends an "OnHurt" event to the BehaviorTree, and when the Animator enters a hurt state,
 * StateEnter turns the stored distance into backVelocity. Update and UpdateHurtSpeed write
 * currentSpeed, and FixedUpdate copies it to the Rigidbody2D scaled by animator.speed, clamped to
 * the map's vertical band. StateEnter and StateExit keep CurrAtkState and AtkStage current, and
 * those two values feed the damage lookups and the invincibility and endure checks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Base class for character controllers. Subclasses such as ControllerPlayer and ControllerEnemy
/// override the virtual hooks (InitAttrInfo, SetTarget, SetNextAtk, range and wander checks), while
/// the hit, knockback, movement and wander logic shared by all of them lives here.
/// </summary>
public class ControllerBase : MonoBehaviour, IStateChange
{
    /// <summary>
    /// Directions for MoveLine; each one maps to an axis-aligned unit vector in runDirection.
    /// </summary>
    public enum MoveLineType
    {
        Left = 0,
        Right,
        Up,
        Down
    }
    /// <summary>
    /// Reaction the attacking skill asks for. TriggerAnimator maps each value to a TaskTriggerType
    /// event, and falls back to a Back (or Fly, if already airborne) reaction when the target's
    /// attributes forbid going down, flying or being stunned.
    /// </summary>
    public enum TriggerState
    {
        Back,
        Down,
        Fly,
        Vertigo
    }


    /// <summary>
    /// Snapshot of the attacker taken by GetHurtInfo when the hit is made. The defender copies it
    /// into hurtInfo, and knockback direction, block facing, radial push speed and fly height are
    /// all read from this copy later, so they reflect the attacker as it was at snapshot time.
    /// </summary>
    public struct HurtInfo
    {
        public ObscuredBool isPlayer;
        public ObscuredBool isEnemyPlayer;
        public ObscuredBool isPlayerFake;
        public ObscuredInt atk;
        public ObscuredFloat skillAdd;
        public ObscuredFloat CritDamage;
        /// <summary>
        /// Rolled once by AttrInfo.isCrit() while the snapshot is built, so the crit decision is
        /// fixed before the defender ever sees the hit.
        /// </summary>
        public ObscuredBool isCrit;
        public ObscuredFloat acc;

        public ObscuredBool faceToRight;
        /// <summary>
        /// Attacker position. BackDir uses it for Range == 1 skills, GetBombSpeed uses it to push
        /// the defender radially away, and isInAtkRange measures depth and side distance from it.
        /// </summary>
        public ObscuredVector2 pos;
        public ObscuredFloat vertigoTime;
        /// <summary>
        /// Attacker's depth extent; isInAtkRange adds it to the defender's own VolumeY to get the
        /// allowed vertical gap.
        /// </summary>
        public ObscuredFloat volumeY;

        public TriggerState triggerState;
        public ActiveSkillConfig aSkillConfig;
    }

    /// <summary>
    /// Phase of the current attack. Together with CurrAtkState it selects the StateConfig row that
    /// isInvincible and isEndure read; StateEnter sets Release, and SkillRelease and
    /// SkillReleaseEnd move it on.
    /// </summary>
    public enum AttackStage
    {
        Before,//蓄力
        Release,//释放中
        After//释放后
    }
    /// <summary>
    /// How WanderPos was last chosen. ChooseBorderWanderPos and ChooseTargetBackWanderPos return
    /// early when the type is already theirs, so a position is picked once until EnableWanderPos
    /// resets the type to Normal; Disable makes isWanderPosEnable return false.
    /// </summary>
    public enum EWanderType
    {
        Normal,
        MerPatrol,
        TargetBorder,
        TargetBack,
        SelfBack,
        Disable
    }
    /// <summary>
    /// Me, Red and E1 are aliases of Self and share its value 0, so any of them compares equal to
    /// Self; Enemy is the only distinct group.
    /// </summary>
    public enum EGroup
    {
        Self,
        Enemy, Me = Self, Red = Self, E1 = Self
    }


	public GameObject HurtBox;

	public GameObject BuffBoss;

	public GameObject BuffYB;

	public GameObject BuffHP;
	public GameObject BuffJY;
	public GameObject BuffAddHP;
	public GameObject EffectVertigo;
	public GameObject EffectBlock;
	public AnimBase EffectFengYin;
	public GameObject AuraSpDown;
	public GameObject BuffSpeedDown;
    /// <summary>
    /// Set by DieEnd once the death fade has finished; Update returns immediately while it is true,
    /// and Init clears it when the controller is reused.
    /// </summary>
    [HideInInspector]
    public bool isRecoveryed = false;

    [HideInInspector]
    public Animator animator;
    [HideInInspector]
    public SkeletonAnimator sAnimator;

    /// <summary>
    /// Kept in step with the transform's rotation: a y rotation of 180 means facing right, 0 means
    /// facing left (see LookAtPos and SetLookAt).
    /// </summary>
    [HideInInspector]
    public bool FaceToRight = false;
    [HideInInspector]
    public bool isDie = false;
    [HideInInspector]
    public ControllerBase TargetCtrl = null;

    /// <summary>
    /// Set once by StartBallistic; while true, GetInterval shortens the pause between attacks.
    /// </summary>
    [HideInInspector]
    public bool isBallistic = false;
    [HideInInspector]
    public int AtkCount = 0;
    /// <summary>
    /// Counts hits that actually dealt damage; dodged and blocked hits do not increase it.
    /// </summary>
    [HideInInspector]
    public int ComboHurtCount = 0;
    /// <summary>
    /// Key of the attack or skill whose animator state is playing, or string.Empty outside attacks.
    /// StateEnter sets it and StateExit clears it; before the first StateEnter it is null, which
    /// also compares unequal to string.Empty.
    /// </summary>
    [HideInInspector]
    public string CurrAtkState;

    [HideInInspector]
    public EGroup Group;


    protected AttackStage AtkStage = AttackStage.Before;
    protected BaseBehaviour BaseSmb = null;

    /// <summary>
    /// Last hit received. TriggerAnimator, CalcuBackVelocity, UpdateHurtSpeed, BackDir and DoFly
    /// read it after BeAttacked stored it; its aSkillConfig is null until the first hit, which
    /// CalcuBackVelocity, ShowSPEffect and the Die branch of UpdateHurtSpeed check for.
    /// </summary>
    protected HurtInfo hurtInfo;

    /// <summary>
    /// Reach of the next attack, refreshed by SetNextAtk from the skill config's Range; the range
    /// checks and the attack and wander position choosers use it as the distance beyond the
    /// target's half width.
    /// </summary>
    [HideInInspector]
    public float AtkDis = 3.2f;

    public BaseInfo AttrInfo;

    /// <summary>
    /// Full-path Animator state names, compared against AnimatorStateInfo.IsName to tell which
    /// state layer 0 is in.
    /// </summary>
    protected string Attack1Anim = "BaseLayer.Attack";
    protected string Attack2Anim = "BaseLayer.Attack2";
    protected string Attack3Anim = "BaseLayer.Attack3";
    protected string Attack4Anim = "BaseLayer.Attack4";
    protected string Attack5Anim = "BaseLayer.Attack5";
    protected string Skill1Anim = "BaseLayer.Skill1";
    protected string Skill2Anim = "BaseLayer.Skill2";
    protected string Skill3Anim = "BaseLayer.Skill3";
    protected string Skill4Anim = "BaseLayer.Skill4";
    protected string Skill5Anim = "BaseLayer.Skill5";
    protected string Skill6Anim = "BaseLayer.Skill6";
    protected string Skill7Anim = "BaseLayer.Skill7";
    protected string Skill8Anim = "BaseLayer.Skill8";
    protected string Skill9Anim = "BaseLayer.Skill9";
    protected string Skill10Anim = "BaseLayer.Skill10";

    protected string IdelAnim = "BaseLayer.Idel";
    protected string RunAnim = "BaseLayer.Run";
    protected string DieAnim = "BaseLayer.Die";
    protected string HurtAnim = "BaseLayer.Hurt";
    protected string DownAnim = "BaseLayer.Down";
    protected string DropAnim = "BaseLayer.Drop";
    protected string UpAnim = "BaseLayer.Up";
    protected string BlockAnim = "BaseLayer.Block";
    protected string FlyAnim = "BaseLayer.Fly";
    protected string VertigoAnim = "BaseLayer.Vertigo";
    protected string FixedAnim = "BaseLayer.Fixed";

    /// <summary>
    /// Animator parameter names passed to SetBool and SetTrigger.
    /// </summary>
    protected static readonly string KeySkill1 = "Skill1";
    protected static readonly string KeySkill2 = "Skill2";
    protected static readonly string KeySkill3 = "Skill3";
    protected static readonly string KeySkill4 = "Skill4";
    protected static readonly string KeySkill5 = "Skill5";
    protected static readonly string KeySkill6 = "Skill6";
    protected static readonly string KeySkill7 = "Skill7";
    protected static readonly string KeySkill8 = "Skill8";
    protected static readonly string KeySkill9 = "Skill9";
    protected static readonly string KeySkill10 = "Skill10";

    protected static readonly string KeyRun = "StateRun";
    protected static readonly string KeyAttack = "StateAttack";
    protected static readonly string KeyHurt = "StateHurt";
    protected static readonly string KeyDie = "StateDie";
    protected static readonly string KeyDown = "StateDown";
    protected static readonly string KeyUp = "StateUp";
    protected static readonly string KeyBlock = "StateBlock";
    protected static readonly string KeyFly = "StateFly";
    protected static readonly string KeyVertigo = "StateVertigo";
    protected static readonly string KeyFixed = "StateFixed";
    protected static readonly string KeyVertigoTimeout = "StateVertigoTimeout";

    /// <summary>
    /// Trigger to fire on the next DoAtk; the ATK1 key is mapped to the "Attack" trigger instead of
    /// its own name.
    /// </summary>
    protected string NextAtkName = ActiveSkillConfig.ATK1;

    /// <summary>
    /// Recomputed from zero on every Update and pushed into the Rigidbody2D on FixedUpdate, so a
    /// state that does not set it leaves the body standing still.
    /// </summary>
    protected Vector2 currentSpeed = Vector2.zero;
    /// <summary>
    /// Unit vector (or zero) set by MoveTo and MoveLine; it only moves the body while the Animator
    /// is in the Run state.
    /// </summary>
    protected Vector2 runDirection = Vector2.zero;

    protected GameObject RingPK;

    [HideInInspector]
    public bool isAtking = false;
    /// <summary>
    /// isForcePatrol is cleared by AtWander on arrival; isForceBlock makes the next hit that is not
    /// dodged count as a block regardless of facing or chance, and is consumed by that hit.
    /// </summary>
    protected bool isForcePatrol = false;
    protected bool isForceBlock = false;

    /// <summary>
    /// Manual flags set through Enable/DisableInvincible and Enable/DisableEndure; the query
    /// methods OR them with the state-config checks.
    /// </summary>
    private bool isInvi = false;
    private bool isStateEndure = false;

    [HideInInspector]
    public ControllerBase TauntedTarget = null;//被嘲讽的目标

    [HideInInspector]
    public Vector2 WanderPos = Vector2.zero;
    [HideInInspector]
    public bool isFlyCombo = false;

    [HideInInspector]
    public EWanderType WanderType = EWanderType.Normal;

    /// <summary>
    /// While set, TriggerAnimator only shakes the body and plays a hurt sound, with no hurt state
    /// and no death; EndFengYin re-runs TriggerAnimator if HP reached zero meanwhile.
    /// </summary>
    protected bool isFengYining = false;
    /// <summary>
    /// True from CalcuBackVelocity until FixedEnd fires FixedTime seconds later; while true the
    /// hurt, down, fly and die states do not move the body, giving a short freeze on impact.
    /// </summary>
    private bool isFixed;
    /// <summary>
    /// backDist is the signed knockback distance from CalculateBackDist; backVelocity is that
    /// distance per second over the part of the state left after the freeze, or the fly time when
    /// DoFly overrides it.
    /// </summary>
    private float backVelocity;
    private float backDist;
    /// <summary>
    /// Gravity used by DoFly for the launch height and fall times.
    /// </summary>
    private float _g = 70f;
    /// <summary>
    /// Collider width times zoom, and the depth band used for hit and range checks; both are set in
    /// Init.
    /// </summary>
    [HideInInspector]
    public float VolumeX = 1f;
    [HideInInspector]
    public float VolumeY = 1f;
    [HideInInspector]
    public EffectController effectCtrl = null;
    /// <summary>
    /// Accumulated animator speed multiplier starting at 1. AddSpeedPre adds a delta and writes it
    /// to animator.speed; e.g. a 0.3 slow and then StartBallistic give 1 - 0.3 + 1 = 1.7.
    /// </summary>
    private float speedPre = 1f;
    /// <summary>
    /// Whether the slow from ShowSPEffect is active, and the amount it subtracted so HideSPEffect
    /// can add back exactly that.
    /// </summary>
    private bool isShowSpEffect = false;
    private float spDownVal = 0f;
    /// <summary>
    /// ExternalBehavior captured once by SaveDefaultAI and reinstalled by SetDefaultAI.
    /// </summary>
    private ExternalBehavior behaviorTree;
    private bool DefaultAISaved = false;
    /// <summary>
    /// True while StateEnter has recorded an attack or skill state.
    /// </summary>
    public bool isInAtkState()
    {
        return CurrAtkState != string.Empty;
    }

    /// <summary>
    /// Builds the outgoing hit from this attacker's current attributes, using CurrAtkState as the
    /// skill key for skill bonus, stun time, trigger reaction and config; it must be called while
    /// the attack state is active or the lookups use an empty key.
    /// </summary>
    public HurtInfo GetHurtInfo()
    {
        HurtInfo info;

        // Compared with the GameManager's player and enemy player so the defender knows whether to
        // show the combo counter, punch the camera and apply vampire healing.
        info.isPlayer = Equals(Singleton<GameManager>.Instance.PlayerCtrl);
        info.isEnemyPlayer = Equals(Singleton<GameManager>.Instance.EnemyPlayerCtrl);
        info.isPlayerFake = this is ControllerBoyFake || this is ControllerGirlFake;
        info.atk = AttrInfo.GetATKCurr();
        info.skillAdd = AttrInfo.GetSkillAdd(CurrAtkState);
        info.CritDamage = AttrInfo.GetCritDamage();
        info.isCrit = AttrInfo.isCrit();
        info.acc = AttrInfo.GetAccuracy();
        info.faceToRight = FaceToRight;
        info.pos = GetPosition();
        info.volumeY = VolumeY;
        info.vertigoTime = AttrInfo.GetVertigoTime(CurrAtkState);
        info.triggerState = AttrInfo.GetSkillTrigger(CurrAtkState);
        info.aSkillConfig = AttrInfo.GetASkillConfig(CurrAtkState);
        return info;
    }

    /// <summary>
    /// Same snapshot as the parameterless overload, but every per-skill value is looked up for
    /// skillName, so the result does not depend on which animator state is active when it is
    /// called.
    /// </summary>
    public HurtInfo GetHurtInfo(string skillName)
    {
        HurtInfo info;

        info.isPlayer = Equals(Singleton<GameManager>.Instance.PlayerCtrl);
        info.isEnemyPlayer = Equals(Singleton<GameManager>.Instance.EnemyPlayerCtrl);
        info.isPlayerFake = this is ControllerBoyFake || this is ControllerGirlFake;
        info.atk = AttrInfo.GetATKCurr();
        info.skillAdd = AttrInfo.GetSkillAdd(skillName);
        info.CritDamage = AttrInfo.GetCritDamage();
        info.isCrit = AttrInfo.isCrit();
        info.acc = AttrInfo.GetAccuracy();
        info.faceToRight = FaceToRight;
        info.pos = GetPosition();
        info.volumeY = VolumeY;
        info.vertigoTime = AttrInfo.GetVertigoTime(skillName);
        info.triggerState = AttrInfo.GetSkillTrigger(skillName);
        info.aSkillConfig = AttrInfo.GetASkillConfig(skillName);
        return info;
    }

    /// <summary>
    /// Caches the Animator and SkeletonAnimator used by nearly every other method; Awake runs
    /// before Start and Init so they are in place when those need them.
    /// </summary>
    protected virtual void Awake()
    {
        animator = GetComponent<Animator>();
        sAnimator = GetComponent<SkeletonAnimator>();
    }

    // Use this for initialization
    protected virtual void Start()
    {
        // Unlike Init, this does no null checks, so the object needs an Animator that holds a
        // BaseBehaviour.
        BaseSmb = animator.GetBehaviour<BaseBehaviour>();
        BaseSmb.BaseMb = this;

        UpdateHealthBar();
    }

    /// <summary>
    /// Group is set before Init because Init reads it to choose the PK ring colour.
    /// </summary>
    public virtual void Init(BaseInfo info, EGroup group)
    {
        Group = group;
        AttrInfo = info;
        Init();
    }

    /// <summary>
    /// Relies on an InitAttrInfo override to fill AttrInfo before Init reads it; the base
    /// InitAttrInfo does nothing.
    /// </summary>
    public virtual void Init(int id, int lvl, EGroup group)
    {
        Group = group;
        InitAttrInfo(id, lvl);
        Init();
    }

    /// <summary>
    /// Resets per-life state so a pooled controller can be initialised again. It scales the body by
    /// the configured zoom and derives its hit volumes from the collider.
    /// </summary>
    protected virtual void Init()
    {
        isRecoveryed = false;
        float scale = AttrInfo.GetZoom();
        transform.localScale = new Vector3(scale, scale, 1);
        // Example: a collider 2 wide with zoom 1.5 gives VolumeX 3; a player gets VolumeY 3, any
        // other controller 3 * 0.7 = 2.1.
        Vector2 volume = GetComponent<BoxCollider2D>().size;
        VolumeX = volume.x * scale;
        if (this is ControllerPlayer)
        {
            VolumeY = VolumeX;
        }
        else
        {
            VolumeY = VolumeX * 0.7f;
        }

        isBallistic = false;
        AtkCount = 0;
        ComboHurtCount = 0;
        isAtking = false;
        if (animator != null)
        {
            BaseSmb = animator.GetBehaviour<BaseBehaviour>();
            if (BaseSmb != null)
            {
                BaseSmb.BaseMb = this;
            }
        }

        // Needs AttrInfo in place, since it reads the ATK1 config to set AtkDis.
        SetNextAtk();

        //pk图标设置
        if (Singleton<GameManager>.Instance.GameType == GameManager.EGameType.PK)
        {
            // In PK mode the unit gets a red ring for the Enemy group and a blue one otherwise,
            // parented at its local origin so it follows the body.
            if (Group == EGroup.Enemy)
            {
                RingPK = LoadResource.GetResource<GameObject>("Prefab/BattleSecne/red");
            }
            else
            {
                RingPK = LoadResource.GetResource<GameObject>("Prefab/BattleSecne/blue");
            }

            if (RingPK != null)
            {
                RingPK = GameObject.Instantiate(RingPK);
                RingPK.transform.SetParent(transform);
                RingPK.transform.localPosition = Vector3.zero;
            }
        }

        //竞技场属性重置
        if (Singleton<GameManager>.Instance.GameType == GameManager.EGameType.PK)
        {
            AttrInfo.SetArenaHPCurr();
        }
    }

    /// <summary>
    /// Freezes the unit: stops the behaviour tree, sets animator.speed to 0, and clears
    /// currentSpeed. Because FixedUpdate scales velocity by animator.speed, the body stops too;
    /// speedPre is left alone so Continue can restore it.
    /// </summary>
    public void Pause()
    {
        BehaviorTree tree = GetComponent<BehaviorTree>();
        if (tree != null)
        {
            tree.DisableBehavior();
        }

        animator.speed = 0;
        currentSpeed = Vector2.zero;
    }

    /// <summary>
    /// Undoes Pause. DORestart restarts DOTween tweens that target the animator, and AddSpeedPre(0)
    /// writes speedPre back into animator.speed, so an active slow survives the pause (e.g.
    /// speedPre 0.7 resumes at 0.7, not 1).
    /// </summary>
    public virtual void Continue()
    {
        BehaviorTree tree = GetComponent<BehaviorTree>();
        if (tree != null)
        {
            tree.EnableBehavior();
        }

        animator.DORestart(true);
        AddSpeedPre(0);
    }


    /// <summary>
    /// The base version always queues ATK1 and takes its Range as AtkDis; overrides can choose
    /// other attacks.
    /// </summary>
    public virtual void SetNextAtk()
    {
        ActiveSkillConfig config = AttrInfo.GetASkillConfig(ActiveSkillConfig.ATK1);
        NextAtkName = ActiveSkillConfig.ATK1;
        AtkDis = config.Range;
    }
    
    /// <summary>
    /// Stops running, fires the queued attack trigger, and then queues the next attack at once, so
    /// NextAtkName already refers to the following attack while this one plays. isAtking stays true
    /// until StateExit clears it.
    /// </summary>
    public virtual void DoAtk()
    {
        animator.SetBool(KeyRun, false);
        if (NextAtkName == ActiveSkillConfig.ATK1)
        {
            animator.SetTrigger("Attack");
        }
        else
        {
            animator.SetTrigger(NextAtkName);
        }

        SetNextAtk();
        AtkCount++;
        isAtking = true;
    }

    /// <summary>
    /// Pause before the next attack. Example with a base interval of 2: normally a uniform value in
    /// 1.5..2.5; when ballistic, 30 of the 100 possible rolls return 0.1 at once, otherwise the
    /// interval is halved to 1 and then spread to 0.5..1.5. Negative results from short intervals
    /// (0.3 gives -0.2..0.8) are clamped to 0.
    /// </summary>
    public virtual float GetInterval()
    {

        float val = AttrInfo.GetInterval();
        if (isBallistic)
        {
            int per = Random.Range(0, 100);
            if (per < 30)
            {
                return 0.1f;//连击
            }
            else
            {
                val /= 2f;
            }
        }

        val = Random.Range(val - 0.5f, val + 0.5f);
        if (val < 0)
        {
            val = 0;
        }
        return val;
    }

    public virtual bool isNeedPatrol()
    {
        return false;
    }

    /// <summary>
    /// Hit entry point. It ignores the hit while paused, dead or invincible, and shows a dodge when
    /// the accuracy roll fails. The hit and its knockback distance are stored before the block
    /// check because CanBlock reads hurtInfo through BackDir.
    /// </summary>
    public virtual void BeAttacked(HurtInfo info, Vector2 pt, bool fromLeft)
    {
        if (Singleton<GameManager>.Instance.isPause)
        {
            return;
        }

        if (isDie)
        {
            return;
        }

        if (isInvincible())
        {
            return;
        }

        if (!AttrInfo.isHit(info.acc))
        {
            ShowDodge();
            return;
        }

        hurtInfo = info;
        CalculateBackDist(hurtInfo.aSkillConfig.BackDist);

        // A forced block is used up here; the defender turns to face the attacker, and
        // TriggerAnimator(true) takes the block path without dealing any damage.
        if (isForceBlock || (CanBlock() && AttrInfo.isBlock()))
        {
            isForceBlock = false;
            LookAtPos(info.pos);
            TriggerAnimator(true);
        }
        else
        {
            // Damage is computed once and reused for HP loss, the number shown and the attacker's
            // vampire healing; combo UI and camera punch only happen for hits from the player, and
            // vampire healing only for skills where isATK() is true.
            int odm = GetDamage(info);
            if (info.isPlayer)
            {
                Singleton<GameManager>.Instance.Scene.gameScenePanel.ShowCombo();
                if (info.aSkillConfig.isATK())
                {
                    Singleton<GameManager>.Instance.CameraPunch();
                    (Singleton<GameManager>.Instance.PlayerCtrl as ControllerPlayer).DoVampire(odm);
                }
            }
            else if (info.isEnemyPlayer)
            {
                if (info.aSkillConfig.isATK())
                {
                    (Singleton<GameManager>.Instance.EnemyPlayerCtrl as ControllerPlayer).DoVampire(odm);
                }
            }

            // HP is reduced before TriggerAnimator because that method checks current HP to decide
            // between a death and a hurt reaction.
            KillHp(odm);
            ShowDamageNumb(odm, info.isCrit);
            UpdateHealthBar();
            TriggerAnimator();
            ShowHurtEffect();
            Singleton<GameManager>.Instance.Scene.ShowHurt2(pt,fromLeft);

            ComboHurtCount++;
        }
    }

    /// <summary>
    /// Virtual so subclasses can change how HP loss is applied; the base passes it straight to
    /// AttrInfo.
    /// </summary>
    public virtual void KillHp(int dmg)
    {
        AttrInfo.KillHp(dmg);
    }

    public virtual void InitAttrInfo(int id, int lvl)
    {

    }

    public virtual void SetTarget()
    {
    }

    /// <summary>
    /// Marks the unit dead, starts the delayed fade in WaitDestroy, tells the behaviour tree to
    /// die, and hides the effect of an attack cut short. A BehaviorTree component is required here.
    /// </summary>
    public virtual void DoDie()
    {
        isDie = true;
        StartCoroutine(WaitDestroy());

        BehaviorTree tree = GetComponent<BehaviorTree>();
        tree.SendEvent("OnHurt", TaskTriggerType.Die);
        AtkInterrupted();
    }

    /// <summary>
    /// Pooled pop-up number placed 3.5 units above the body; ShowAddMPNumb and ShowDamageNumb use
    /// the same placement.
    /// </summary>
    public void ShowAddHPNumb(int hp)
    {
        Transform t = Singleton<GameManager>.Instance.Scene.Pool.Spawn("NumberHurt");
        t.position = new Vector3(GetPosition().x, GetPosition().y + 3.5f, 0);
        NumberHurt nhurt = t.GetComponent<NumberHurt>();
        nhurt.AddHP(hp);
    }

    public void ShowAddMPNumb(int mp)
    {
        Transform t = Singleton<GameManager>.Instance.Scene.Pool.Spawn("NumberHurt");
        t.position = new Vector3(GetPosition().x, GetPosition().y + 3.5f, 0);
        NumberHurt nhurt = t.GetComponent<NumberHurt>();
        nhurt.AddMP(mp);
    }

    /// <summary>
    /// A crit also spawns a crit label 2 units to the right. Damage taken by Enemy-group units is
    /// reported to the scene's highest-damage record.
    /// </summary>
    public void ShowDamageNumb(int damage, bool isCrit)
    {
        Transform t = Singleton<GameManager>.Instance.Scene.Pool.Spawn("NumberHurt");
        t.position = new Vector3(GetPosition().x, GetPosition().y + 3.5f, 0);
        NumberHurt nhurt = t.GetComponent<NumberHurt>();
        nhurt.SetNumber(damage, isCrit, Equals(Singleton<GameManager>.Instance.PlayerCtrl));
        if (isCrit)
        {
            Transform tCrit = Singleton<GameManager>.Instance.Scene.Pool.Spawn("baoji");
            tCrit.position = new Vector3(GetPosition().x + 2f, GetPosition().y + 3.5f, 0);
            AnimBase crit = tCrit.GetComponent<AnimBase>();
            crit.Play();
        }

        if (Group == EGroup.Enemy)
        {
            Singleton<GameManager>.Instance.Scene.UpdateMaxHurt(damage);
        }
    }

    /// <summary>
    /// Pooled dodge label at the same offset as the crit label.
    /// </summary>
    public void ShowDodge()
    {
        Transform t = Singleton<GameManager>.Instance.Scene.Pool.Spawn("shanbi");
        t.position = new Vector3(GetPosition().x + 2f, GetPosition().y + 3.5f, 0);
        AnimBase anim = t.GetComponent<AnimBase>();
        anim.Play();
    }

    /// <summary>
    /// Reads the Rigidbody2D position rather than the transform, so it matches what FixedUpdate and
    /// MoveTo write.
    /// </summary>
    public Vector2 GetPosition()
    {
        return GetComponent<Rigidbody2D>().position;
    }

    /// <summary>
    /// Lower units get a higher sortingOrder so they draw in front; e.g. y = -2.35 gives 235.
    /// Update later recomputes it as 1 - y * 100.
    /// </summary>
    public void SetPosition(Vector2 pos)
    {
        GetComponent<Rigidbody2D>().position = pos;
        GetComponent<Renderer>().sortingOrder = (int)(-pos.y * 100);
    }

    public virtual void EnableInvincible()
    {
        isInvi = true;
    }

    public virtual void DisableInvincible()
    {
        isInvi = false;
    }

    /// <summary>
    /// Invincible when the manual flag is set, when the Block state is playing, or when the
    /// StateConfig for the current attack and its stage has isInvincible == 1. Outside an attack,
    /// or without a matching config, only the first two apply.
    /// </summary>
    public bool isInvincible()
    {
        if (isInvi)
        {
            return true;
        }

        AnimatorStateInfo stateinfo = animator.GetCurrentAnimatorStateInfo(0);
        if (stateinfo.IsName(BlockAnim))
        {
            return true;
        }

        if (CurrAtkState != string.Empty)
        {
            StateConfig cfg = AttrInfo.GetStateConfig(CurrAtkState, AtkStage);
            if (cfg != null)
            {
                return cfg.isInvincible == 1;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    public void EnableEndure()
    {
        isStateEndure = true;
    }

    public void DisableEndure()
    {
        isStateEndure = false;
    }

    /// <summary>
    /// Endure means being hit without a hurt reaction: the manual flag, attributes that forbid
    /// knockback, the StateConfig isEndure of the current attack, or, when not attacking, already
    /// being stunned, down or getting up. During an attack only the config decides, and the
    /// animator state is not checked.
    /// </summary>
    public virtual bool isEndure()
    {
        if (isStateEndure)
        {
            return true;
        }

        if (!AttrInfo.isCanBack())
        {
            return true;
        }

        if (CurrAtkState != string.Empty)
        {
            StateConfig cfg = AttrInfo.GetStateConfig(CurrAtkState, AtkStage);
            if (cfg != null)
            {
                return cfg.isEndure == 1;
            }
            else
            {
                return false;
            }
        }

        else
        {
            AnimatorStateInfo stateinfo = animator.GetCurrentAnimatorStateInfo(0);
            if (stateinfo.IsName(VertigoAnim) || stateinfo.IsName(DownAnim) || stateinfo.IsName(UpAnim))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Default hooks that allow flying and knock-down; subclasses can refuse.
    /// </summary>
    public virtual bool canFly()
    {
        return true;
    }

    public virtual bool canDown()
    {
        return true;
    }
    /// <summary>
    /// Skips everything once DieEnd has run. currentSpeed is zeroed each frame so that only the
    /// state that is playing can give the body a speed.
    /// </summary>
    protected virtual void Update()
    {
        if (isRecoveryed)
        {
            return;
        }
        AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        currentSpeed = Vector2.zero;

        // Example: y = 1.5 gives 1 - 150 = -149, so units higher on the screen draw behind lower
        // ones.
        GetComponent<Renderer>().sortingOrder = (int)(1 - GetPosition().y * 100);

        // Running speed is only applied while the Run animation is playing, whatever runDirection
        // holds.
        if (stateInfo.IsName(RunAnim))
        {
            currentSpeed = runDirection * AttrInfo.GetSpeedCurr();
        }

        UpdateHurtSpeed(stateInfo);

    }

    /// <summary>
    /// Motion during hurt states. Skills with Range == 1 push the body radially away from the hit
    /// point through GetBombSpeed; others slide it along x at backVelocity. Down and Die move only
    /// during the first 70% of the state, and Block and Vertigo move at a third of the speed during
    /// the first 50%, matching the ratios StateEnter passes to CalcuBackVelocity.
    /// </summary>
    public virtual void UpdateHurtSpeed(AnimatorStateInfo stateInfo)
    {
        if (stateInfo.IsName(HurtAnim))
        {
            if (!isFixed)
            {
                if (hurtInfo.aSkillConfig.Range == 1)
                {
                    currentSpeed.x = GetBombSpeed().x;
                    currentSpeed.y = GetBombSpeed().y;
                }
                else
                {
                    currentSpeed.x = backVelocity;
                }
            }
        }
        else if (stateInfo.IsName(DownAnim))
        {
            if (!isFixed)
            {
                if (stateInfo.normalizedTime < 0.7f)
                {
                    if (hurtInfo.aSkillConfig.Range == 1)
                    {
                        currentSpeed.x = GetBombSpeed().x;
                        currentSpeed.y = GetBombSpeed().y;
                    }
                    else
                    {
                        // Down slides 1.5 times and Die 2 times the hurt speed, on top of the
                        // 2-unit minimum distance that CalcuBackVelocity enforces for those
                        // states.
                        currentSpeed.x = backVelocity * 1.5f;
                    }
                }
            }
        }
        else if (stateInfo.IsName(FlyAnim))
        {
            // Only x moves here; the height of the arc comes from DoFly tweening the skeleton's
            // bone.
            if (!isFixed)
            {
                currentSpeed.x = backVelocity;
            }
        }
        else if (stateInfo.IsName(BlockAnim))
        {
            if (stateInfo.normalizedTime < 0.5f)
            {
                currentSpeed.x = backVelocity / 3;
            }
        }
        else if (stateInfo.IsName(VertigoAnim))
        {
            if (stateInfo.normalizedTime < 0.5f)
            {
                currentSpeed.x = backVelocity / 3;
            }
        }
        else if (stateInfo.IsName(DieAnim))
        {
            if (hurtInfo.aSkillConfig == null)
            {
                return;
            }
            if (!isFixed && stateInfo.normalizedTime < 0.7f)
            {
                if (hurtInfo.aSkillConfig.Range == 1)
                {
                    currentSpeed.x = GetBombSpeed().x;
                    currentSpeed.y = GetBombSpeed().y;
                }
                else
                {
                    currentSpeed.x = backVelocity * 2;
                }
            }
        }
    }

    /// <summary>
    /// Pausing zeroes the speed here as well, since Update may have set it. Velocity is scaled by
    /// animator.speed so that Pause (speed 0), slows and StartBallistic affect movement as well as
    /// animation. Then y is clamped into the map band.
    /// </summary>
    protected virtual void FixedUpdate()
    {
        if (Singleton<GameManager>.Instance.isPause)
        {
            currentSpeed = Vector2.zero;
        }

        AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);

        GetComponent<Rigidbody2D>().velocity = currentSpeed * animator.speed;
        Vector2 pos = GetComponent<Rigidbody2D>().position;
        if (GetComponent<Rigidbody2D>().position.y > Singleton<GameManager>.Instance.MapTop)
        {
            pos.y = Singleton<GameManager>.Instance.MapTop;
        }
        else if (GetComponent<Rigidbody2D>().position.y < Singleton<GameManager>.Instance.MapBottom)
        {
            pos.y = Singleton<GameManager>.Instance.MapBottom;
        }

        GetComponent<Rigidbody2D>().position = pos;
    }

    public void MoveToWanderPos()
    {
        MoveTo(WanderPos);
    }

    /// <summary>
    /// Snaps onto pos when it is within one frame of movement, e.g. speed 5, animator speed 1 and
    /// deltaTime 0.02 give 0.1 units. Otherwise it only sets the direction; the body moves while
    /// the Run state is playing. The snap makes the exact comparison in AtWander possible.
    /// </summary>
    public void MoveTo(Vector2 pos)
    {
        if (Vector2.Distance(pos, GetPosition()) <= AttrInfo.GetSpeedCurr() * animator.speed * Time.deltaTime)
        {
            currentSpeed = Vector2.zero;
            runDirection = Vector2.zero;
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            SetPosition(pos);
        }
        else
        {
            runDirection = (pos - GetPosition()).normalized;
        }
    }

    public void MoveLine(MoveLineType type)
    {
        switch (type)
        {
            case MoveLineType.Left:
                runDirection = new Vector2(-1, 0);
                break;
            case MoveLineType.Right:
                runDirection = new Vector2(1, 0);
                break;
            case MoveLineType.Up:
                runDirection = new Vector2(0, 1);
                break;
            case MoveLineType.Down:
                runDirection = new Vector2(0, -1);
                break;
        }
    }

    public void LookAtWanderPos()
    {
        LookAtPos(WanderPos);
    }
    /// <summary>
    /// Turns the body only when pos is strictly left or right of it; an equal x keeps the current
    /// facing. The 180-degree y rotation mirrors the sprite.
    /// </summary>
    public virtual void LookAtPos(Vector2 pos)
    {
        if (GetPosition().x < pos.x)
        {
            if (!FaceToRight)
            {
                transform.eulerAngles = new Vector3(0, 180, 0);
                FaceToRight = true;
            }
        }
        else if (GetPosition().x > pos.x)
        {
            if (FaceToRight)
            {
                transform.eulerAngles = new Vector3(0, 0, 0);
                FaceToRight = false;
            }
        }

    }

    public virtual void LookAtRight()
    {
        SetLookAt(true);
    }

    public virtual void SetLookAt(bool right)
    {
        if (right)
        {
            transform.eulerAngles = new Vector3(0, 180, 0);
            FaceToRight = true;
        }
        else
        {
            transform.eulerAngles = new Vector3(0, 0, 0);
            FaceToRight = false;
        }
    }

    /// <summary>
    /// Casts to float to avoid integer division; e.g. 250 HP of 1000 gives a bar fill of 0.25.
    /// </summary>
    public virtual void UpdateHealthBar()
    {
        PlayerHealth control = GetComponentInChildren<PlayerHealth>();
        if (control != null)
        {
            control.UpdateHealthBar((float)AttrInfo.GetHPCurr() / (float)AttrInfo.GetHPInit());
        }
    }

    /// <summary>
    /// Example: atk 120 against DEF 20 gives 100; skillAdd 1.5 gives 150; a random factor of 1.0
    /// keeps it at 150; a crit multiplies by CritDamage less the DEF-based reduction, but by no
    /// less than 1.2; the result is then split across the skill's Combo hits (Combo 3 with no crit
    /// gives 50). Any hit deals at least 1 damage, even when DEF exceeds atk, and the cast
    /// truncates fractions.
    /// </summary>
    public virtual int GetDamage(HurtInfo info)
    {
        float val = (info.atk - AttrInfo.GetDEFCurr());
        val *= info.skillAdd;
        val *= Random.Range(0.9f, 1.1f);
        if (info.isCrit)
        {
            float curVal = info.CritDamage - AttrInfo.GetDEFCurr() * GameConfig.REDUCE_CRIT_DAMAGE_PRE_DEF;
            if (curVal < 1.2f)
            {
                curVal = 1.2f;
            }
            val *= curVal;
        }
        val /= info.aSkillConfig.Combo;

        if (val <= 1f)
        {
            val = 1f;
        }

        return (int)val;
    }

    /// <summary>
    /// HP and MP gains refresh the bar and show a pop-up number; the value passed is shown as
    /// given, whatever AttrInfo applies.
    /// </summary>
    public void AddHP(int hp)
    {
        AttrInfo.AddHp(hp);
        UpdateHealthBar();

        ShowAddHPNumb(hp);
    }

    public void AddMp(int mp)
    {
        AttrInfo.AddMp(mp);
        UpdateHealthBar();

        ShowAddMPNumb(mp);
    }

    /// <summary>
    /// Forces the target through the SetTarget override, shows the taunt mark, and schedules
    /// DisTaunt 12 seconds later.
    /// </summary>
    public void BeTaunt(ControllerBase Target)
    {
        TauntedTarget = Target;
        SetTarget();

        ShowTauntMark();
        Invoke("DisTaunt", 12f);
    }

    /// <summary>
    /// Clears both the current and the taunting target before SetTarget, so the override chooses a
    /// fresh target.
    /// </summary>
    public void DisTaunt()
    {
        HidMark();
        TargetCtrl = null;
        TauntedTarget = null;
        SetTarget();
    }

    /// <summary>
    /// Blocking needs attributes and skill that allow it, the defender facing the attacker, and an
    /// Idle, Run or Hurt state. Facing is judged from the knockback direction: an attacker facing
    /// right gives BackDir 1, so the defender must face left to block.
    /// </summary>
    private bool CanBlock()
    {
        if (AttrInfo.isCanBlock() && hurtInfo.aSkillConfig.BlockAble())
        {
            if ((FaceToRight && BackDir() == -1) || (!FaceToRight && BackDir() == 1))
            {
                AnimatorStateInfo stateinfo = animator.GetCurrentAnimatorStateInfo(0);
                if (stateinfo.IsName(IdelAnim) || stateinfo.IsName(RunAnim) || stateinfo.IsName(HurtAnim))
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Stun is possible from idle, run, hurt, an existing stun, or any of the five basic attack
    /// states, provided the attributes allow it.
    /// </summary>
    public bool CanVertigo()
    {
        if (AttrInfo.isCanVertigo())
        {
            AnimatorStateInfo stateinfo = animator.GetCurrentAnimatorStateInfo(0);
            if (stateinfo.IsName(IdelAnim) || stateinfo.IsName(RunAnim) || stateinfo.IsName(HurtAnim) || stateinfo.IsName(VertigoAnim) || stateinfo.IsName(Attack1Anim) || stateinfo.IsName(Attack2Anim) || stateinfo.IsName(Attack3Anim) || stateinfo.IsName(Attack4Anim) || stateinfo.IsName(Attack5Anim))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Hides the attack effect only when one of the listed attack or skill states had not finished
    /// (normalizedTime &lt; 1) and the effect controller belongs to the current skill, so an effect
    /// from another skill is left alone.
    /// </summary>
    private void AtkInterrupted()
    {
        AnimatorStateInfo stateinfo = animator.GetCurrentAnimatorStateInfo(0);
        if (stateinfo.IsName(Attack1Anim) || stateinfo.IsName(Attack2Anim) || stateinfo.IsName(Attack3Anim) || stateinfo.IsName(Attack4Anim) || stateinfo.IsName(Attack5Anim) || stateinfo.IsName(Skill1Anim) || stateinfo.IsName(Skill2Anim))
        {
            if (stateinfo.normalizedTime < 1 && effectCtrl != null && effectCtrl.SkillName == CurrAtkState)
            {
                Debug.Log(" do hide effect!! ");
                effectCtrl.HideEffect();
            }
        }
    }

    /// <summary>
    /// DOTween shake: 0.5 s, strength 0.2, vibrato 10, randomness 90, no snapping.
    /// </summary>
    private void DoShake()
    {
        transform.DOShakePosition(0.5f, 0.2f, 10, 90, false);
    }

    /// <summary>
    /// Chooses the reaction to a hit whose damage has already been applied. The order is: a dead
    /// unit does nothing; while FengYin is active the unit only shakes; zero HP means death; a
    /// block plays its effect; otherwise the speed slow is applied even when enduring, and endure
    /// then cancels any hurt reaction. Each TriggerState becomes an "OnHurt" event to the
    /// BehaviorTree.
    /// </summary>
    public virtual void TriggerAnimator(bool block = false)
    {
        if (isDie)
        {
            return;
        }

        if (isFengYining)
        {
            DoShake();
            AudioTools.instance.GetAudioManager().PlaySEHurt(AttrInfo.GetPortrait());
            return;
        }


        if (AttrInfo.GetHPCurr() <= 0)
        {
            // For the skill whose _id is 6, SkillPause freezes this unit for 0.3 s, starting 0.1 s
            // later, alongside the death or knock-down.
            if (hurtInfo.aSkillConfig._id == 6)
            {
                StartCoroutine(SkillPause());
            }
            DoDie();
        }
        else
        {
            if (block)
            {
                ShowBlockEffect();

                BehaviorTree tree = GetComponent<BehaviorTree>();
                tree.SendEvent("OnHurt", TaskTriggerType.Block);
            }
            else
            {
                if (hurtInfo.aSkillConfig.SPDown == 1)
                {
                    ShowSPEffect();
                }



                if (isEndure())
                {
                    return;
                }
                AudioTools.instance.GetAudioManager().PlaySEHurt(AttrInfo.GetPortrait());
                switch (hurtInfo.triggerState)
                {
                    case TriggerState.Back:
                        {
                            // Hit again while already flying: isFlyCombo makes DoFly continue the
                            // current arc rather than relaunch it, and the attack effect is not
                            // interrupted.
                            if (animator.GetCurrentAnimatorStateInfo(0).IsName(FlyAnim))
                            {
                                isFlyCombo = true;


                                BehaviorTree tree = GetComponent<BehaviorTree>();
                                tree.SendEvent("OnHurt", TaskTriggerType.Fly);
                            }
                            else
                            {
                                BehaviorTree tree = GetComponent<BehaviorTree>();
                                tree.SendEvent("OnHurt", TaskTriggerType.Back);
                                AtkInterrupted();
                            }
                        }
                        break;
                    case TriggerState.Down:
                        {
                            if (AttrInfo.isCanDown())
                            {
                                if (hurtInfo.aSkillConfig._id == 6)
                                {
                                    StartCoroutine(SkillPause());
                                }
                                BehaviorTree tree = GetComponent<BehaviorTree>();
                                tree.SendEvent("OnHurt", TaskTriggerType.Down);
                                AtkInterrupted();
                            }
                            else
                            {
                                if (animator.GetCurrentAnimatorStateInfo(0).IsName(FlyAnim))
                                {
                                    isFlyCombo = true;
                                    BehaviorTree tree = GetComponent<BehaviorTree>();
                                    tree.SendEvent("OnHurt", TaskTriggerType.Fly);
                                }
                                else
                                {
                                    BehaviorTree tree = GetComponent<BehaviorTree>();
                                    tree.SendEvent("OnHurt", TaskTriggerType.Back);
                                    AtkInterrupted();
                                }
                            }
                        }
                        break;
                    case TriggerState.Fly:
                        {
                            AudioTools.instance.GetAudioManager().PlaySEHurt(AttrInfo.GetPortrait());
                            if (AttrInfo.isCanFly())
                            {
                                isFlyCombo = animator.GetCurrentAnimatorStateInfo(0).IsName(FlyAnim);
                                BehaviorTree tree = GetComponent<BehaviorTree>();
                                tree.SendEvent("OnHurt", TaskTriggerType.Fly);
                                AtkInterrupted();
                            }
                            else
                            {
                                BehaviorTree tree = GetComponent<BehaviorTree>();
                                tree.SendEvent("OnHurt", TaskTriggerType.Back);
                                AtkInterrupted();
                            }
                        }
                        break;
                    case TriggerState.Vertigo:
                        {
                            // Each stun restarts the timer: KeyVertigoTimeout goes false now, and
                            // VertigoEnd sets it true after this hit's vertigoTime, so repeated
                            // stuns extend the stun instead of stacking timers.
                            if (CanVertigo())
                            {
                                CancelInvoke("VertigoEnd");
                                Invoke("VertigoEnd", hurtInfo.vertigoTime);
                                animator.SetBool(KeyVertigoTimeout, false);
                                BehaviorTree tree = GetComponent<BehaviorTree>();
                                tree.SendEvent("OnHurt", TaskTriggerType.Vertigo);
                                AtkInterrupted();
                            }
                            else
                            {
                                if (animator.GetCurrentAnimatorStateInfo(0).IsName(FlyAnim))
                                {
                                    isFlyCombo = true;
                                    BehaviorTree tree = GetComponent<BehaviorTree>();
                                    tree.SendEvent("OnHurt", TaskTriggerType.Fly);
                                }
                                else
                                {
                                    BehaviorTree tree = GetComponent<BehaviorTree>();
                                    tree.SendEvent("OnHurt", TaskTriggerType.Back);
                                    AtkInterrupted();
                                }
                            }
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Freezes the unit 0.1 s after being called and resumes it 0.3 s later.
    /// </summary>
    IEnumerator SkillPause()
    {
        yield return new WaitForSeconds(0.1f);
        Pause();
        yield return new WaitForSeconds(0.3f);
        Continue();
    }

    /// <summary>
    /// After 0.5 s this resumes the unit, and then either lets it die or knocks it down, depending
    /// on the HP it has at that moment.
    /// </summary>
    IEnumerator SkillPauseEnd()
    {
        yield return new WaitForSeconds(0.5f);
        Continue();

        if (AttrInfo.GetHPCurr() <= 0)
        {
            DoDie();
        }
        else
        {
            BehaviorTree tree = GetComponent<BehaviorTree>();
            tree.SendEvent("OnHurt", TaskTriggerType.Down);
        }
    }

    private void VertigoEnd()
    {
        animator.SetBool(KeyVertigoTimeout, true);
    }

    private void StateEndureEnd()
    {
        isStateEndure = false;
    }

    /// <summary>
    /// Sign of the knockback along x. For Range == 1 skills it points away from the attacker's
    /// position: an attacker at x 5 and a defender at x 3 give -1, and an equal x also gives -1.
    /// For other skills it follows the attacker's facing.
    /// </summary>
    public int BackDir()
    {
        if (hurtInfo.aSkillConfig.Range == 1)
        {
            return (hurtInfo.pos.x - GetPosition().x) < 0 ? 1 : -1;
        }
        else
        {
            return hurtInfo.faceToRight ? 1 : -1;
        }
    }

    /// <summary>
    /// Checked on the defender. The depth gap must not exceed half the summed VolumeY (both 2 means
    /// |dy| ≤ 2). For isATK skills the defender may be no more than 2 units behind the attacker's
    /// facing. For skills that are not isATK, a non-zero effectPos replaces the attacker position
    /// as the origin; a zero vector counts as no effect position.
    /// </summary>
    public bool isInAtkRange(HurtInfo info, Vector2 effectPos = default(Vector2))
    {
        Vector2 pos = GetPosition();
        Vector2 dir = pos - info.pos;
        if (!info.aSkillConfig.isATK() && effectPos!= Vector2.zero) {
            dir = pos - effectPos;
        }

        if (Mathf.Abs(dir.y) > (VolumeY + info.volumeY) / 2)
        {
            return false;
        }

        if (info.aSkillConfig.isATK())
        {
            if ((info.faceToRight && (pos.x + 2f) < info.pos.x) || ((!info.faceToRight) && (pos.x - 2f) > info.pos.x))
            {
                return false;
            }
        }

        return true;
    }


    /// <summary>
    /// The target counts only while alive and within the screen margin; WorldBoss mode skips the
    /// screen test.
    /// </summary>
    public bool isTargetEnable()
    {
        if (TargetCtrl != null && !TargetCtrl.isDie)
        {
            if (Singleton<GameManager>.Instance.GameType == GameManager.EGameType.WorldBoss)
            {
                return true;
            }

            if (TargetCtrl.isInScreen())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same rule as isTargetEnable applied to this unit; GetNearstEnemy uses it to skip candidates.
    /// </summary>
    public bool isSelfEnable()
    {
        if (!isDie)
        {
            if (Singleton<GameManager>.Instance.GameType == GameManager.EGameType.WorldBoss)
            {
                return true;
            }

            if (isInScreen())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when facing the target's side; a target at the same x counts as looked at.
    /// </summary>
    public bool isLookAtTarget()
    {
        if (!isTargetEnable())
        {
            return false;
        }

        if (GetPosition().x < TargetCtrl.GetPosition().x)
        {
            if (!FaceToRight)
            {
                return false;
            }
        }
        else if (GetPosition().x > TargetCtrl.GetPosition().x)
        {
            if (FaceToRight)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Picks a point within 2 units of the target's x at the top or bottom edge of the map,
    /// depending on which half this unit is in; CheckWanderPos then clamps it into the map band and
    /// onto the screen. Does nothing if a border position was already chosen.
    /// </summary>
    public void ChooseBorderWanderPos()
    {
        if (WanderType == EWanderType.TargetBorder)
        {
            return;
        }
        WanderType = EWanderType.TargetBorder;

        Vector2 selfPos = GetPosition();
        Vector2 targetPos = TargetCtrl.GetPosition();
        float MapTop = Singleton<GameManager>.Instance.MapTop;
        float MapBottom = Singleton<GameManager>.Instance.MapBottom;

        if (selfPos.y > (MapTop + MapBottom) / 2)
        {
            WanderPos = new Vector2(Random.Range(targetPos.x - 2, targetPos.x + 2), Random.Range(MapTop, MapTop - 1));
        }
        else
        {
            WanderPos = new Vector2(Random.Range(targetPos.x - 2, targetPos.x + 2), Random.Range(MapBottom, MapBottom - 1));
        }
        CheckWanderPos();
    }

    /// <summary>
    /// Picks a point behind the target, relative to its facing. Example: a target at x 10 facing
    /// right, with VolumeX 2 and AtkDis 3, gives a centre at 10 - 1 - 3 = 6 and any point within 3
    /// units of it.
    /// </summary>
    public void ChooseTargetBackWanderPos()
    {
        if (WanderType == EWanderType.TargetBack)
        {
            return;
        }
        WanderType = EWanderType.TargetBack;

        Vector2 targetPos = TargetCtrl.GetPosition();
        if (TargetCtrl.FaceToRight)
        {
            WanderPos = Random.insideUnitCircle * AtkDis + new Vector2(targetPos.x - TargetCtrl.VolumeX / 2 - AtkDis, targetPos.y);
        }
        else
        {
            WanderPos = Random.insideUnitCircle * AtkDis + new Vector2(targetPos.x + TargetCtrl.VolumeX / 2 + AtkDis, targetPos.y);
        }

        CheckWanderPos();
    }

    /// <summary>
    /// Picks a random side of the target and an x between its edge and AtkDis beyond it, with a y
    /// inside its depth band. Example: target x 10, VolumeX 2, AtkDis 3.2 gives x in 5.8..9 or
    /// 11..14.2.
    /// </summary>
    public virtual void ChooseAtkPos()
    {
        if (TargetCtrl == null)
        {
            return;
        }

        Vector2 selfPos = GetPosition();
        Vector2 targetPos = TargetCtrl.GetPosition();

        float posX;
        float posY = Random.Range(targetPos.y - TargetCtrl.VolumeY / 2, targetPos.y + TargetCtrl.VolumeY / 2);
        if (Random.Range(0, 2) == 0)
        {
            posX = Random.Range(targetPos.x - TargetCtrl.VolumeX / 2 - AtkDis, targetPos.x - TargetCtrl.VolumeX / 2);
        }
        else
        {
            posX = Random.Range(targetPos.x + TargetCtrl.VolumeX / 2, targetPos.x + TargetCtrl.VolumeX / 2 + AtkDis);
        }

        WanderPos = new Vector2(posX, posY);

        CheckWanderPos();
    }

    /// <summary>
    /// Exact position equality; this works because MoveTo snaps the body onto the target point
    /// through SetPosition.
    /// </summary>
    public virtual bool AtWander()
    {
        if (GetPosition() == WanderPos)
        {
            if (isForcePatrol)
            {
                isForcePatrol = false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// The same reach test as isTargetInAtkRange, but measured from WanderPos: with AtkDis 3.2 and
    /// a target VolumeX of 2, |dx| may be at most 4.2.
    /// </summary>
    public virtual bool isWanderInAtkRange()
    {
        if (!isTargetEnable())
        {
            return false;
        }

        Vector2 dir = WanderPos - TargetCtrl.GetPosition();

        if (Mathf.Abs(dir.y) > (TargetCtrl.VolumeY + VolumeY) / 2)
        {
            return false;
        }

        if (Mathf.Abs(dir.x) > AtkDis + TargetCtrl.VolumeX / 2)
        {
            return false;
        }

        return true;
    }

    public virtual bool isTargetInAtkRange()
    {
        if (TargetCtrl == null)
        {
            return false;
        }

        // A zero reach is replaced by 2 and kept until SetNextAtk overwrites it.
        if (AtkDis == 0)
        {
            AtkDis = 2f;
        }

        Vector2 dir = GetPosition() - TargetCtrl.GetPosition();

        if (Mathf.Abs(dir.y) > (TargetCtrl.VolumeY + VolumeY) / 2)
        {
            return false;
        }

        if (Mathf.Abs(dir.x) > AtkDis + TargetCtrl.VolumeX / 2)
        {
            return false;
        }

        return true;
    }

    public bool isWanderPosEnable()
    {
        return WanderType != EWanderType.Disable;
    }

    /// <summary>
    /// Resets the type to Normal, which lets the position choosers that return early pick again.
    /// </summary>
    public virtual void EnableWanderPos()
    {
        WanderPos = Vector2.zero;
        WanderType = EWanderType.Normal;
    }

    public void DisableWanderPos()
    {
        WanderType = EWanderType.Disable;
    }

    /// <summary>
    /// Clamps y into the map band. Unless the camera is moving or the mode is WorldBoss, x is also
    /// clamped to the camera's left and right edges at this unit's depth, found by projecting
    /// viewport x 0 and 1 into the world.
    /// </summary>
    public void CheckWanderPos()
    {
        if (WanderPos.y > Singleton<GameManager>.Instance.MapTop)
        {
            WanderPos.y = Singleton<GameManager>.Instance.MapTop;
        }
        else if (WanderPos.y < Singleton<GameManager>.Instance.MapBottom)
        {
            WanderPos.y = Singleton<GameManager>.Instance.MapBottom;
        }

        if (Singleton<GameManager>.Instance.isStartCameraMove)
        {
            return;
        }
        if (Singleton<GameManager>.Instance.GameType == GameManager.EGameType.WorldBoss)
        {
            return;
        }
        float distance = (transform.position - Camera.main.transform.position).z;
        float leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distance)).x;
        float rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, distance)).x;

        if (WanderPos.x > rightBorder)
        {
            WanderPos.x = rightBorder;
        }
        else if (WanderPos.x < leftBorder)
        {
            WanderPos.x = leftBorder;
        }
    }

    /// <summary>
    /// Allows 1.5 units of margin past either camera edge, so a unit counts as on screen until it
    /// is clearly off.
    /// </summary>
    public bool isInScreen()
    {
        float distance = (transform.position - Camera.main.transform.position).z;
        float leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distance)).x;
        float rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, distance)).x;

        if (GetPosition().x >= leftBorder - 1.5f)//离开当前屏幕范围才退出动画
        {
            if (GetPosition().x <= rightBorder + 1.5f)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Waits 1.5 s after death. If HP is still at or below zero, it fades the skeleton's alpha to 0
    /// over 0.5 s and then runs DieEnd; a unit whose HP rose again meanwhile is left visible.
    /// </summary>
    IEnumerator WaitDestroy()
    {
        yield return new WaitForSeconds(1.5f);
        if (AttrInfo.GetHPCurr() <= 0)
        {
            DOTween.To(() => { return sAnimator.skeleton.a; }, x => sAnimator.skeleton.a = x, 0, 0.5f);
            yield return new WaitForSeconds(0.5f);
            DieEnd();
        }
    }

    /// <summary>
    /// Stops Update through isRecoveryed and hides the health mark, buff objects and PK ring; the
    /// GameObject itself stays.
    /// </summary>
    public virtual void DieEnd()
    {
        isRecoveryed = true;
        PlayerHealth health = GetComponentInChildren<PlayerHealth>();
        if (health != null)
        {
            health.HideMark();
        }

        if (BuffBoss != null)
        {
            BuffBoss.SetActive(false);
        }

        if (BuffHP != null)
        {
            BuffHP.SetActive(false);
        }

        if (BuffJY != null)
        {
            BuffJY.SetActive(false);
        }

        if (BuffYB != null)
        {
            BuffYB.SetActive(false);
        }

        if (BuffAddHP != null)
        {
            BuffAddHP.SetActive(false);
        }

		if (AuraSpDown != null)
		{
			AuraSpDown.SetActive(false);
		}

        if (BuffSpeedDown != null)
        {
            BuffSpeedDown.SetActive(false);
        }

        if (RingPK != null)
        {
            RingPK.SetActive(false);
        }
    }

    /// <summary>
    /// Freezes running, shows the FengYin effect and schedules EndFengYin after time seconds;
    /// TriggerAnimator checks isFengYining during that time.
    /// </summary>
    public void DoFengYin(float time)
    {
        isFengYining = true;
        animator.SetBool(KeyRun, false);
        ShowFengYin();
        Invoke("EndFengYin", time);
    }

    /// <summary>
    /// Clears the flag before Continue and the HP check, so a unit whose HP hit zero during FengYin
    /// now goes through the normal death path in TriggerAnimator. Boss enemies also restore the
    /// previous background music.
    /// </summary>
    public void EndFengYin()
    {
        isFengYining = false;
        HideFengYin();
        Continue();

        if (AttrInfo.GetHPCurr() <= 0)
        {
            TriggerAnimator();
        }

        if (this is ControllerEnemy && (this as ControllerEnemy).isBoss)
        {
            AudioTools.instance.GetAudioManager().PlayPrevBGM();
        }
    }

    private void ShowFengYin()
    {
        if (EffectFengYin != null)
        {
            EffectFengYin.Play();
        }

        // The effect is mirrored when the body faces right, matching the body's 180-degree
        // rotation.
        if (FaceToRight && EffectFengYin != null)
        {
            EffectFengYin.transform.localEulerAngles = new Vector3(0, 180, 0);
        }
    }

    private void HideFengYin()
    {
        if (EffectFengYin != null)
        {
            EffectFengYin.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Resets CurrAtkState to empty and AtkStage to Release first, so any non-attack state leaves
    /// no skill active. Attack1 and the skills start an attack effect through PlaySkill, while
    /// Attacks 2–5 only play sound. Hurt-type states compute backVelocity, with the ratio set to
    /// the part of the state that UpdateHurtSpeed moves in.
    /// </summary>
    public virtual void StateEnter(AnimatorStateInfo stateInfo)
    {
        CurrAtkState = string.Empty;
        AtkStage = AttackStage.Release;

        if (stateInfo.IsName(Attack1Anim))
        {
            AudioTools.instance.GetAudioManager().PlaySEAttack(AttrInfo.GetPortrait(), 1);
            CurrAtkState = ActiveSkillConfig.ATK1;
            PlaySkill();
        }
        else if (stateInfo.IsName(Attack2Anim))
        {
            AudioTools.instance.GetAudioManager().PlaySEAttack(AttrInfo.GetPortrait(), 2);
            CurrAtkState = ActiveSkillConfig.ATK2;
        }
        else if (stateInfo.IsName(Attack3Anim))
        {
            AudioTools.instance.GetAudioManager().PlaySEAttack(AttrInfo.GetPortrait(), 3);
            CurrAtkState = ActiveSkillConfig.ATK3;
        }
        else if (stateInfo.IsName(Attack4Anim))
        {
            AudioTools.instance.GetAudioManager().PlaySEAttack(AttrInfo.GetPortrait(), 4);
            CurrAtkState = ActiveSkillConfig.ATK4;
        }
        else if (stateInfo.IsName(Attack5Anim))
        {
            AudioTools.instance.GetAudioManager().PlaySEAttack(AttrInfo.GetPortrait(), 5);
            CurrAtkState = ActiveSkillConfig.ATK5;
        }
        else if (stateInfo.IsName(Skill1Anim))
        {
            AudioTools.instance.GetAudioManager().PlaySESkill(AttrInfo.GetPortrait(), 1);
            CurrAtkState = ActiveSkillConfig.Skill1;
            PlaySkill();
        }
        else if (stateInfo.IsName(Skill2Anim))
        {
            AudioTools.instance.GetAudioManager().PlaySESkill(AttrInfo.GetPortrait(), 2);
            CurrAtkState = ActiveSkillConfig.Skill2;
            PlaySkill();
        }
        else if (stateInfo.IsName(Skill3Anim))
        {
            AudioTools.instance.GetAudioManager().PlaySESkill(AttrInfo.GetPortrait(), 3);
            CurrAtkState = ActiveSkillConfig.Skill3;
            PlaySkill();
        }
        else if (stateInfo.IsName(Skill4Anim))
        {
            AudioTools.instance.GetAudioManager().PlaySESkill(AttrInfo.GetPortrait(), 4);
            CurrAtkState = ActiveSkillConfig.Skill4;
            PlaySkill();
        }
        else if (stateInfo.IsName(Skill5Anim))
        {
            AudioTools.instance.GetAudioManager().PlaySESkill(AttrInfo.GetPortrait(), 5);
            CurrAtkState = ActiveSkillConfig.Skill5;
            PlaySkill();
        }
        else if (stateInfo.IsName(Skill6Anim))
        {
            AudioTools.instance.GetAudioManager().PlaySESkill(AttrInfo.GetPortrait(), 6);
            CurrAtkState = ActiveSkillConfig.Skill6;
            PlaySkill();
        }
        else if (stateInfo.IsName(Skill7Anim))
        {
            AudioTools.instance.GetAudioManager().PlaySESkill(AttrInfo.GetPortrait(), 7);
            CurrAtkState = ActiveSkillConfig.Skill7;
            PlaySkill();
        }
        else if (stateInfo.IsName(Skill8Anim))
        {
            AudioTools.instance.GetAudioManager().PlaySESkill(AttrInfo.GetPortrait(), 8);
            CurrAtkState = ActiveSkillConfig.Skill8;
            PlaySkill();
        }
        else if (stateInfo.IsName(Skill9Anim))
        {
            AudioTools.instance.GetAudioManager().PlaySESkill(AttrInfo.GetPortrait(), 9);
            CurrAtkState = ActiveSkillConfig.Skill9;
            PlaySkill();
        }
        else if (stateInfo.IsName(Skill10Anim))
        {
            AudioTools.instance.GetAudioManager().PlaySESkill(AttrInfo.GetPortrait(), 8);
            CurrAtkState = ActiveSkillConfig.Skill10;
            PlaySkill();
        }
        else if (stateInfo.IsName(HurtAnim))
        {
            CalcuBackVelocity(stateInfo);
        }
        else if (stateInfo.IsName(DownAnim))
        {
            CalcuBackVelocity(stateInfo, 0.7f);
        }
        else if (stateInfo.IsName(DieAnim))
        {
            CalcuBackVelocity(stateInfo, 0.7f);
        }
        else if (stateInfo.IsName(BlockAnim))
        {
            // A block grants 1 s of invincibility; cancelling first means another block restarts
            // the full second.
            EnableInvincible();
            CancelInvoke("DisableInvincible");
            Invoke("DisableInvincible", 1f);
            CalcuBackVelocity(stateInfo, 0.5f);
        }
        else if (stateInfo.IsName(VertigoAnim))
        {
            EffectVertigo.SetActive(true);
            CalcuBackVelocity(stateInfo, 0.5f);
        }
        else if (stateInfo.IsName(FlyAnim))
        {
            // CalcuBackVelocity sets isFixed and a first backVelocity; DoFly then replaces
            // backVelocity with a value based on the length of the arc.
            CalcuBackVelocity(stateInfo, 0.7f);
            DoFly();
        }
    }

    /// <summary>
    /// The listed attack and skill states end isAtking; stun turns its effect off; CurrAtkState is
    /// cleared on every state exit.
    /// </summary>
    public virtual void StateExit(AnimatorStateInfo stateInfo)
    {
        if (stateInfo.IsName(Attack1Anim) || stateInfo.IsName(Skill2Anim) || stateInfo.IsName(Skill3Anim) || stateInfo.IsName(Skill4Anim) ||
            stateInfo.IsName(Skill5Anim) ||
            stateInfo.IsName(Skill1Anim) || stateInfo.IsName(Skill2Anim) || stateInfo.IsName(Skill3Anim) || stateInfo.IsName(Skill4Anim) || stateInfo.IsName(Skill5Anim)
            || stateInfo.IsName(Skill6Anim) || stateInfo.IsName(Skill7Anim) || stateInfo.IsName(Skill8Anim) || stateInfo.IsName(Skill9Anim))
        {
            isAtking = false;
        }
        else if (stateInfo.IsName(VertigoAnim))
        {
            EffectVertigo.SetActive(false);
        }

        CurrAtkState = string.Empty; 
    }

    /// <summary>
    /// Direction from the attacker's hit position to this body, with the speed of backVelocity.
    /// Example: attacker at (0,0), self at (3,4), backVelocity -5 gives (0.6, 0.8) * 5 = (3, 4).
    /// </summary>
    protected Vector2 GetBombSpeed()
    {
        return (GetComponent<Rigidbody2D>().position - hurtInfo.pos).normalized * Mathf.Abs(backVelocity);
    }

    protected void FixedEnd()
    {
        isFixed = false;
    }
    /// <summary>
    /// Starts the freeze and computes the slide speed. Example: a state of length 1 s with ratio
    /// 0.7 gives 0.7 s; a FixedTime of 0.2 leaves 0.5 s; backDist 3 then gives 6 units per second.
    /// Down and Die slide at least 2 units, and a backDist of 0 becomes +2. When the freeze lasts
    /// as long as the moving part or longer, there is no slide.
    /// </summary>
    public void CalcuBackVelocity(AnimatorStateInfo stateInfo, float ratio = 1)
    {
        if (hurtInfo.aSkillConfig == null)
        {
            return;
        }
        isFixed = true;
        float time4Fixed = hurtInfo.aSkillConfig.FixedTime;

        CancelInvoke("FixedEnd");
        Invoke("FixedEnd", time4Fixed);
        float time = stateInfo.length * ratio;

        if (stateInfo.IsName(DieAnim) || stateInfo.IsName(DownAnim))
        {
            if (backDist >= 0 && backDist < 2f)
            {
                backDist = 2f;
            }
            if (backDist < 0 && backDist > -2f)
            {
                backDist = -2f;
            }
        }

        if (time4Fixed >= time)
        {
            backVelocity = 0;
        }
        else
        {
            backVelocity = backDist / (time - time4Fixed);
        }
    }

    /// <summary>
    /// Example: base distance 4, weight 2, resistance 0.25 and BackDir -1 give 4 * 0.5 * 0.75 * -1
    /// = -1.5 units.
    /// </summary>
    public void CalculateBackDist(float dist)
    {
        backDist = dist * (1 / AttrInfo.GetWeight()) * (1 - AttrInfo.GetBackResistance()) * BackDir();
    }

    /// <summary>
    /// Launches the body by tweening the skeleton's "root1" bone height. Launch speed is flyPower /
    /// weight, so the peak is v² / (2g), scaled into bone space by the root bone's scaleY. Example:
    /// power 35, weight 1, scaleY 1 give a peak of 8.75 reached in 0.5 s and a fall to 0.5 in about
    /// 0.49 s. KeyUp goes true on landing.
    /// </summary>
    protected void DoFly()
    {
        Bone rootBone = sAnimator.skeleton.FindBone("root");
        float height = hurtInfo.aSkillConfig.GetFlyPower();
        float weight = AttrInfo.GetWeight();
        float fixedTime = hurtInfo.aSkillConfig.FixedTime;

        float h = height * height / (2 * _g * weight * weight);
        h /= rootBone.scaleY;
        float down_h = h / 4f;
        float up_time = Mathf.Sqrt(2 * _g * h) / _g;
        Bone bone = sAnimator.skeleton.FindBone("root1");
        float cacheY = bone.Y;
        animator.SetBool(KeyUp, false);
        if (!isFlyCombo)
        {
            // Every tween is tagged with the GameObject as id, so this kill removes any arc still
            // running before a new one starts.
            DOTween.Kill(gameObject);
            DOTween.To(() => { return bone.Y; }, x => bone.Y = x, h, up_time).SetEase(Ease.OutCubic).SetId(gameObject);
            DOTween.To(() => { return bone.Y; }, x => bone.Y = x, 0.5f, Mathf.Sqrt((h - 0.5f) * 2 / _g)).SetEase(Ease.InCubic).SetDelay(up_time).SetId(gameObject).OnComplete(() =>
            {
                animator.SetBool(KeyUp, true);
            });
            // The x slide is spread over the whole rise-and-fall time, so the body lands at the
            // end of the knockback distance.
            backVelocity = backDist / (up_time + Mathf.Sqrt((h - 0.5f) * 2 / _g));
        }
        else
        {
            DOTween.Kill(gameObject);
            // Combo hit in the air: below the new peak the body bounces up by a quarter of the
            // peak height after the freeze, then falls to 0.5; otherwise it just falls from where
            // it is. Either way backVelocity is spread over the fall time only.
            if (cacheY < h)
            {
                DOTween.To(() => { return bone.Y; }, x => bone.Y = x, cacheY + down_h, Mathf.Sqrt(down_h * 2 / _g)).SetEase(Ease.OutCubic).SetDelay(fixedTime).SetId(gameObject).
                OnComplete(() => { });
                DOTween.To(() => { return bone.Y; }, x => bone.Y = x, 0.5f, Mathf.Sqrt((cacheY + down_h - 0.5f) * 2 / _g)).SetEase(Ease.InCubic).SetDelay(Mathf.Sqrt(down_h * 2 / _g) + fixedTime).
                SetId(gameObject).OnComplete(() =>
                 {
                     animator.SetBool(KeyUp, true);
                 });
                backVelocity = backDist / (Mathf.Sqrt((cacheY + down_h - 0.5f) * 2 / _g));
            }
            else
            {
                DOTween.To(() => { return bone.Y; }, x => bone.Y = x, 0.5f, Mathf.Sqrt((cacheY - 0.5f) * 2 / _g)).SetEase(Ease.InCubic).SetDelay(fixedTime).SetId(gameObject).
                OnComplete(() =>
                {
                    animator.SetBool(KeyUp, true);
                });

                backVelocity = backDist / (Mathf.Sqrt((cacheY - 0.5f) * 2 / _g));
            }
        }
    }

    /// <summary>
    /// Hides an effect still showing before the scene starts this unit's attack effect, so only one
    /// stays visible.
    /// </summary>
    public void PlaySkill()
    {
        if (effectCtrl != null)
        {
            Debug.LogWarning(" ~~~~~~~~~~~~~~  there are more than one effect at the same time!! ");
            effectCtrl.HideEffect();
        }

        Singleton<GameManager>.Instance.Scene.ShowAtkEffect(this);
    }

    /// <summary>
    /// AtkStage changes move isInvincible and isEndure onto a different StateConfig row of the same
    /// attack.
    /// </summary>
    public void SkillRelease()
    {
        AtkStage = AttackStage.Release;
    }

    public void SkillReleaseEnd()
    {
        AtkStage = AttackStage.After;
    }

    public void ShowTauntMark()
    {
        PlayerHealth health = GetComponentInChildren<PlayerHealth>();
        if (health != null)
        {
            health.SetMark(PlayerHealth.MarkType.Taunt);
        }
    }

    public void HidMark()
    {
        PlayerHealth health = GetComponentInChildren<PlayerHealth>();
        if (health != null)
        {
            health.HideMark();
        }
    }

    /// <summary>
    /// Ignores invincibility, block and dodge: it drains HP with a large fixed amount and sends the
    /// Die event straight to the behaviour tree.
    /// </summary>
    public void BeKilled()
    {
        if (isDie)
        {
            return;
        }

        AttrInfo.KillHp(100000);

        UpdateHealthBar();

        BehaviorTree tree = GetComponent<BehaviorTree>();
        tree.SendEvent("OnHurt", TaskTriggerType.Die);
    }

    /// <summary>
    /// Toggles the Spine ghosting trail; StartBallistic calls it once when the boss becomes
    /// enraged.
    /// </summary>
    public void SwitchPower()
    {
        SkeletonGhost ghost = GetComponent<SkeletonGhost>();
        if (ghost != null)
        {
            ghost.ghostingEnabled = !ghost.ghostingEnabled;
        }
    }

    /// <summary>
    /// Tints the skeleton red for 0.3 s; cancelling first means repeated hits keep it red until 0.3
    /// s after the last one.
    /// </summary>
    public void ShowHurtEffect()
    {
        CancelInvoke("HideHurtEffect");
        sAnimator.skeleton.r = 0.7f;
        sAnimator.skeleton.g = 0f;
        sAnimator.skeleton.b = 0f;
        Invoke("HideHurtEffect", 0.3f);
    }

    private void HideHurtEffect()
    {
        sAnimator.skeleton.r = 1;
        sAnimator.skeleton.g = 1;
        sAnimator.skeleton.b = 1;
    }

    /// <summary>
    /// Shows the block effect for 0.3 s, with the same restart rule as the hurt tint.
    /// </summary>
    public void ShowBlockEffect()
    {
        AudioTools.instance.GetAudioManager().PlaySE("block");

        CancelInvoke("HideBlackEffect");
        EffectBlock.SetActive(true);
        Invoke("HideBlackEffect", 0.3f);
    }

    private void HideBlackEffect()
    {
        EffectBlock.SetActive(false);
    }

    /// <summary>
    /// Shows the heal buff object for 1.5 s, restarting on each call.
    /// </summary>
    public void ShowHPEffect()
    {
        CancelInvoke("HideHPEffect");
        BuffAddHP.SetActive(true);
        Invoke("HideHPEffect", 1.5f);
    }

    private void HideHPEffect()
    {
        BuffAddHP.SetActive(false);
    }


	/// <summary>
	/// Each slowing hit restarts the timer, but the slow itself is applied only once. Example:
	/// SPDownVal 0.3 takes speedPre from 1 to 0.7, and HideSPEffect adds the stored 0.3 back. A
	/// later hit with a different value extends the duration without changing the amount.
	/// </summary>
	public void ShowSPEffect()
	{
		if (BuffSpeedDown == null || hurtInfo.aSkillConfig == null)
			return;

		CancelInvoke("HideSPEffect");
		Invoke("HideSPEffect", hurtInfo.aSkillConfig.SPDownTime);
		if (!isShowSpEffect)
		{
			isShowSpEffect = true;
			BuffSpeedDown.SetActive(true);
			spDownVal = hurtInfo.aSkillConfig.SPDownVal;
			AddSpeedPre(-spDownVal);
		}
	}

	private void HideSPEffect()
	{
		isShowSpEffect = false;
		AddSpeedPre(spDownVal);
		BuffSpeedDown.SetActive(false);
	}

    /// <summary>
    /// Adds a delta instead of setting a value, so slows and boosts stack and can be undone by
    /// adding back the same amount.
    /// </summary>
    public void AddSpeedPre(float pre)
    {
        speedPre += pre;
        animator.speed = speedPre;
    }

    /// <summary>
    /// Returns null when no enemy is alive and on screen; at equal distance the first one found is
    /// kept.
    /// </summary>
    public ControllerBase GetNearstEnemy()
    {
        float minDist = float.MaxValue;
        ControllerBase nearstEnemy = null;
        foreach (ControllerBase enemy in Singleton<GameManager>.Instance.GetEnemyList(Group))
        {
            if (enemy.isSelfEnable())
            {
                float dist = Vector2.Distance(enemy.GetPosition(), GetPosition());
                if (dist < minDist)
                {
                    nearstEnemy = enemy;
                    minDist = dist;
                }
            }
        }

        return nearstEnemy;
    }

    /// <summary>
    /// True during any hit reaction or death animation.
    /// </summary>
    public bool isHurtState()
    {
        AnimatorStateInfo stateinfo = animator.GetCurrentAnimatorStateInfo(0);
        if (stateinfo.IsName(HurtAnim) || stateinfo.IsName(FlyAnim) || stateinfo.IsName(VertigoAnim) || stateinfo.IsName(DownAnim) || stateinfo.IsName(DieAnim))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Runs once: it shows the boss anger UI, raises the animator speed by 1 (e.g. from 1 to 2,
    /// which also doubles movement through FixedUpdate), and toggles ghosting.
    /// </summary>
    public void StartBallistic()
    {
        if (!isBallistic)
        {
            Singleton<GameManager>.Instance.Scene.gameScenePanel.SetBossAnger(true);
            isBallistic = true;
            AddSpeedPre(1);
            SwitchPower();
        }
    }

    /// <summary>
    /// Captures the current external behaviour once; the flag is set even when no Behavior
    /// component exists, so a later call does not retry.
    /// </summary>
    public void SaveDefaultAI()
    {
        if (!DefaultAISaved)
        {
            Behavior tree = gameObject.GetComponent<Behavior>();
            if (tree != null)
            {
                behaviorTree = tree.ExternalBehavior;
            }
            DefaultAISaved = true;
        }
    }

    /// <summary>
    /// Reinstalls the behaviour saved by SaveDefaultAI; without a saved one this does nothing.
    /// </summary>
    public void SetDefaultAI()
    {
        if (behaviorTree != null)
        {
            Behavior tree = gameObject.GetComponent<Behavior>();
            if (tree != null)
            {
                tree.ExternalBehavior = behaviorTree;
            }
        }
    }
}
