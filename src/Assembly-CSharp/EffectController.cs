/*
 * Drives a skill effect that a ControllerBase spawns. Init binds the effect to its owner, copies
 * the owner's hurt info and facing, and can start a coroutine that hits nearby enemies every 0.1
 * seconds between SkillStart and SkillEnd. Update copies the owner's animator speed and works out
 * a horizontal speed inside a normalized-time window. FixedUpdate applies that speed to the
 * Rigidbody2D, unless follow mode snaps the effect onto the owner. Animator state callbacks show
 * the effect on state enter and hide and deactivate it on state exit.
 */
using System.Collections;
using Spine.Unity;
using UnityEngine;

public class EffectController : MonoBehaviour, IStateChange
{
	[HideInInspector]
	public Animator animator;

	/// <summary>
	/// When true, Update copies the owner's animator speed every frame, so slowing the owner also
	/// slows the effect.
	/// </summary>
	public bool isSyncSpeed = true;

	private BaseBehaviour BaseSmb;

	protected bool isSkillEnd;

	[HideInInspector]
	public ControllerBase Ctrl;

	private Vector2 currentSpeed = Vector2.zero;

	public bool isRangeAtk;

	/// <summary>
	/// When true, the effect stays visible while a non-player owner is hurt; otherwise Update hides
	/// it.
	/// </summary>
	public bool isDura;

	public bool isDynaLayer;

	[HideInInspector]
	public string SkillName;

	[HideInInspector]
	public float _timeStart;

	[HideInInspector]
	public float _timeEnd;

	[HideInInspector]
	public float _speed;

	[HideInInspector]
	public bool MoveAble;

	private bool isFollow;

	private bool isToRight;

	private ControllerBase.HurtInfo info;

	private bool isSkillStart;

	public EffectController()
	{
	}

	protected virtual void Start()
	{
		animator = GetComponent<Animator>();
		// Links the animator's BaseBehaviour back to this component. Init repeats the link only
		// once animator is set, because Init can run before Start.
		BaseSmb = animator.GetBehaviour<BaseBehaviour>();
		BaseSmb.BaseMb = this;
	}

	public virtual void Init(ControllerBase ctrl, string skillName, bool follow = false)
	{
		Ctrl = ctrl;
		info = Ctrl.GetHurtInfo(skillName);
		isToRight = Ctrl.FaceToRight;
		SkillName = skillName;
		isFollow = follow;
		isSkillStart = false;
		isSkillEnd = false;
		// DoRangeATK deals no damage until SkillStart sets isSkillStart, so starting it here does
		// not hit early.
		if (isRangeAtk)
		{
			StartCoroutine(DoRangeATK());
		}
		// Player effects use 0° when the owner faces right, while other owners' effects use the
		// opposite rotation for the same facing.
		if (ctrl is ControllerPlayer)
		{
			if (Ctrl.FaceToRight)
			{
				base.gameObject.transform.eulerAngles = new Vector3(0f, 0f, 0f);
			}
			else
			{
				base.gameObject.transform.eulerAngles = new Vector3(0f, 180f, 0f);
			}
		}
		else if (Ctrl.FaceToRight)
		{
			base.gameObject.transform.eulerAngles = new Vector3(0f, 180f, 0f);
		}
		else
		{
			base.gameObject.transform.eulerAngles = new Vector3(0f, 0f, 0f);
		}
		if (animator != null)
		{
			BaseSmb = animator.GetBehaviour<BaseBehaviour>();
			BaseSmb.BaseMb = this;
		}
		if (isDynaLayer)
		{
			// Lower effects draw in front. For example, y = 0.5 gives 1 - 50 = -49, and y = -0.5
			// gives 51.
			GetComponent<Renderer>().sortingOrder = (int)(1f - GetPosition().y * 100f);
		}
	}

	/// <summary>
	/// Sets the movement window and turns MoveAble on before the main Init, which leaves MoveAble
	/// unchanged.
	/// </summary>
	public void Init(ControllerBase ctrl, string skillName, float start, float end, float speed)
	{
		_timeStart = start;
		_timeEnd = end;
		_speed = speed;
		MoveAble = true;
		Init(ctrl, skillName);
	}

	private void Update()
	{
		AnimatorStateInfo currentAnimatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);
		// Reset every frame, so the effect moves only while it is inside the window checked below.
		currentSpeed = Vector2.zero;
		if (Ctrl != null && isSyncSpeed)
		{
			animator.speed = Ctrl.animator.speed;
		}
		if (!isDura && Ctrl != null && Ctrl.isHurtState() && !(Ctrl is ControllerPlayer))
		{
			HideEffect();
		}
		if (!MoveAble)
		{
			return;
		}
		if (currentAnimatorStateInfo.IsName("BaseLayer.Default"))
		{
			// Example: with start 0.2, end 0.6, speed 5, facing left (captured at Init) and
			// animator speed 1, x is -5 only while normalized time is between 0.2 and 0.6.
			if (currentAnimatorStateInfo.normalizedTime > _timeStart && currentAnimatorStateInfo.normalizedTime < _timeEnd)
			{
				currentSpeed.x = _speed * (isToRight ? 1 : -1) * animator.speed;
			}
		}
	}

	protected virtual void FixedUpdate()
	{
		// Follow mode copies the owner's current facing and position on every physics step and
		// ignores currentSpeed.
		if (isFollow)
		{
			if (Ctrl.FaceToRight)
			{
				base.gameObject.transform.eulerAngles = new Vector3(0f, 0f, 0f);
			}
			else
			{
				base.gameObject.transform.eulerAngles = new Vector3(0f, 180f, 0f);
			}
			GetComponent<Rigidbody2D>().position = Ctrl.GetPosition();
			if (isDynaLayer)
			{
				GetComponent<Renderer>().sortingOrder = (int)(1f - GetPosition().y * 100f);
			}
		}
		else if (MoveAble)
		{
			AnimatorStateInfo currentAnimatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);
			GetComponent<Rigidbody2D>().velocity = currentSpeed;
		}
	}

	public ControllerBase.HurtInfo GetHurtInfo()
	{
		return info;
	}

	public virtual void SkillStart()
	{
		Singleton<GameManager>.Instance.Scene.ShowMask();
		isSkillStart = true;
	}

	public virtual void SkillEnd()
	{
		Singleton<GameManager>.Instance.Scene.HideMask();
		isSkillEnd = true;
	}

	public void SkillBomb()
	{
		AttackAll(false);
		TauntAll();
	}

	/// <summary>
	/// Hits every 0.1 seconds once isSkillStart is set. After SkillEnd it makes one final hit with
	/// lastATK.
	/// </summary>
	private IEnumerator DoRangeATK()
	{
		while (!isSkillEnd)
		{
			if (isSkillStart)
			{
				AttackAll(false);
			}
			yield return new WaitForSeconds(0.1f);
		}
		AttackAll(lastATK: true);
	}

	public void TauntAll()
	{
		if (Ctrl is ControllerPlayer)
		{
			ControllerBase.HurtInfo hurtInfo = GetHurtInfo();
			foreach (ControllerBase item in Singleton<GameManager>.Instance.GetEnemyList(Ctrl.Group))
			{
				if (Vector2.Distance(GetComponent<Rigidbody2D>().position, item.GetPosition()) <= hurtInfo.aSkillConfig.Range)
				{
					item.BeTaunt(Ctrl);
				}
			}
		}
	}

	public void AttackAll(bool lastATK)
	{
		// Only effects owned by a player deal damage.
		if (!(Ctrl is ControllerPlayer))
		{
			return;
		}
		ControllerBase.HurtInfo hurtInfo = GetHurtInfo();
		// The final hit sets the trigger state: Skill9 on the PlayerMan portrait causes Fly, and
		// every other skill causes Down.
		if (lastATK)
		{
			if (Ctrl.AttrInfo.GetPortrait() == "PlayerMan" && SkillName == ActiveSkillConfig.Skill9)
			{
				hurtInfo.triggerState = ControllerBase.TriggerState.Fly;
			}
			else
			{
				hurtInfo.triggerState = ControllerBase.TriggerState.Down;
			}
		}
		bool isLeft = false;
		foreach (ControllerBase item in Singleton<GameManager>.Instance.GetEnemyList(Ctrl.Group))
		{
			// Range is measured from the effect's Rigidbody2D, not from the owner.
			if (Vector2.Distance(GetComponent<Rigidbody2D>().position, item.GetPosition()) <= hurtInfo.aSkillConfig.Range)
			{
				isLeft = (GetComponent<Rigidbody2D>().position.x < item.GetPosition().x) ? true : false;
				Ctrl.ComboHurtCount = 0;
				item.BeAttacked(hurtInfo, item.GetComponent<BoxCollider2D>().bounds.center, isLeft);
			}
		}
	}

	public virtual void StateEnter(AnimatorStateInfo stateInfo)
	{
		// Restores full alpha, undoing the zero alpha that HideEffect set.
		GetComponent<SkeletonAnimator>().skeleton.a = 1f;
	}

	public virtual void StateExit(AnimatorStateInfo stateInfo)
	{
		HideEffect();
	}

	public virtual void HideEffect()
	{
		GetComponent<SkeletonAnimator>().skeleton.a = 0f;
		Ctrl.effectCtrl = null;
		base.gameObject.SetActive(value: false);
	}

	public Vector2 GetPosition()
	{
		// Returns zero when no Rigidbody2D is attached; the sorting formula then gives 1.
		if (GetComponent<Rigidbody2D>() != null)
		{
			return GetComponent<Rigidbody2D>().position;
		}
		return Vector2.zero;
	}
}
