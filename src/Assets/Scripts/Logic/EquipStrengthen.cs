/*
 * Drives the equipment strengthening panel: Init stores the item and two callbacks, Refresh
 * redraws the current and next-level previews, the material slots and the success odds, and
 * procTouchUp routes button presses by object name. Strengthen makes one attempt. It spends
 * strengthening items plus any selected lucky and perfect charms from the bag, rolls against the
 * configured rate, and raises or may lower the item's level. OneKeyStrengthen repeats attempts
 * until Strengthen returns false, then shows a summary built up in strengthenDesc. The two charm
 * counters are shared by Refresh, the touch handlers and Strengthen, and are reset to zero after
 * every attempt that spends materials.
 */
using UnityEngine;

public class EquipStrengthen : ButtonInterface
{
	public UILabel upgradeOdds;
	public UISprite upgradeFill;
	public UIShowItemInfo current;
	public UIShowItemInfo next;

	//石头
	public EquipmentItem mainItem;
	//强化材料
	public EquipmentItem strengthItem;
	//幸运符
	public EquipmentItem luckyItem;
	//完璧符
	public EquipmentItem preItem;
	//需求数量
	public UILabel NeedLabel;
	//装备系统按钮
	public Transform EquipmentBtn;
	//幸运符加号
	public UISprite LuckAddBtn;
	//完璧符加号
	public UISprite PerAddBtn;
	//强化材料加号
	public GameObject StrengthAddBtn;
	//幸运符线
	public GameObject Line1;
	//完璧符现
	public GameObject Line2;
	//强化材料加红线
	public GameObject Line3;
	//强化结束界面
	public StrengthenEndPanel StrengthenEnd;
	//等级显示
	public UILabel LevelLabel;
	//幸运符计数
	private int luckCount;
	//完璧符计数
	private int perCount;
	/// <summary>
	/// Coloured log of attempts: Strengthen appends one entry per call, and OneKeyStrengthen clears
	/// it before a run and hands it to the end panel.
	/// </summary>
	private string strengthenDesc;

	//当前装备信息
	private ItemInfo info;
	//当前界面回调
	private System.Action<ItemInfo> backAction;
	/// <summary>
	/// Invoked after each attempt that spends materials.
	/// </summary>
	private System.Action refreshCallback;

	private bool isGuide = false;

	/// <summary>
	/// Charm selections start at zero, and Refresh(true) may then auto-select one of each when the
	/// base rate is low.
	/// </summary>
	public void Init (ItemInfo inf, System.Action<ItemInfo> back, System.Action refCall)
	{
		OpenNoviceGuide ();

		luckCount = 0;
		perCount = 0;
		refreshCallback = refCall;
		info = inf;
		backAction = back;
		Refresh (true);
	}

	private void Refresh (bool isAuto = false)
	{
		current.Init (info);

		// Preview item with the same id and rarity, with the current level passed to TempAddLv,
		// shown in the next slot.
		ItemInfo n_inf = new ItemInfo (info.GetId (), 1, 1, info.GetRare ());
		n_inf.TempAddLv (info.GetLv ());
		next.Init (n_inf);

		mainItem.Init (info, 0, 0);

		// Strengthening items needed at the current real level; a missing bag entry is replaced by
		// a zero-count placeholder so the slot and the comparison still work.
		int count = GameDB.GetEquLvConfig (info.GetRealLv ()).ItemCount;
		ItemInfo clipInfo = Singleton<PlayerData>.Instance.GetBag ().GetEquipAdvItem (GameConfig.STRENGTH_ITEMID);
		if (clipInfo == null) {
			clipInfo = new ItemInfo (GameConfig.STRENGTH_ITEMID, 0, false);
		}
		strengthItem.Init (clipInfo, count, clipInfo.GetNum (), true);
		NeedLabel.text = count.ToString ();

		// Line3 lit and the slot in full colour mean there is enough material; the strengthItem
		// touch handler reads Line3.activeSelf to decide whether to open the acquisition path.
		bool isEnough = clipInfo.GetNum () >= count;
		Line3.SetActive (isEnough);
		GreyUIController.GetInstance ().ChangeObjectsToGray (strengthItem.gameObject, !isEnough, GreyUIController.AtlasName.ItemIcon);

		//幸运符
		ItemInfo luckInfo = CreateLuckInfo ();
		luckyItem.Init (luckInfo, luckCount, luckInfo.GetNum ());

		ItemInfo perInfo = CreatePerInfo ();
		preItem.Init (perInfo, perCount, perInfo.GetNum ());

		float fillAmount = GameDB.GetEquLvConfig (info.GetRealLv ()).Rate;
		// Auto-selection happens only when isAuto is true, so a charm the player removes by touch
		// (which calls Refresh()) is not put back until the next auto refresh.
		if (fillAmount < 0.7f && luckCount < 1 && CreateLuckInfo ().GetNum () > 0 && isAuto == true) {
			luckCount++;
		}
		// Each lucky charm adds 0.15 to the rate, capped at 1.
		fillAmount = fillAmount + luckCount * 0.15f;
		if (fillAmount > 1) {
			fillAmount = 1;
		}
		// Example: a rate of 0.5 with one lucky charm owned gives 0.65, still below 0.7, so a
		// perfect charm is also selected if owned; a rate of 0.6 gives 0.75 and no perfect charm
		// is added.
		if (fillAmount < 0.7f && perCount < 1 && CreatePerInfo ().GetNum () > 0 && isAuto == true) {
			perCount++;
		}

		upgradeFill.fillAmount = fillAmount;
		// Shown as a whole percentage, e.g. 0.65 becomes "65%".
		upgradeOdds.text = (fillAmount * 100).ToString ("f0") + "%";

		Line1.SetActive (luckCount > 0);
		GreyUIController.GetInstance ().ChangeObjectsToGray (luckyItem.gameObject, luckCount < 1, GreyUIController.AtlasName.ItemIcon);
		Line2.SetActive (perCount > 0);
		GreyUIController.GetInstance ().ChangeObjectsToGray (preItem.gameObject, perCount < 1, GreyUIController.AtlasName.ItemIcon);
		// A selected charm shows a minus sign, since touching it again deselects it.
		LuckAddBtn.spriteName = luckCount > 0 ? "MinusBtn" : "AddBtn";
		PerAddBtn.spriteName = perCount > 0 ? "MinusBtn" : "AddBtn";

		// When the player's level blocks further strengthening, the label names the role title at
		// which it becomes possible.
		if (!CheckStrength ()) {
			LevelLabel.gameObject.SetActive (true);
			LevelLabel.SetText ("{0}可强化", GameDB.GetRoleTitle (GetStrengthLv ()));
		} else {
			LevelLabel.gameObject.SetActive (false);
		}
	}

	private ItemInfo CreateLuckInfo ()
	{
		ItemInfo luckInfo = Singleton<PlayerData>.Instance.GetBag ().GetEquipAdvItem (GameConfig.LUCKY_ITEMID);
		if (luckInfo == null) {
			luckInfo = new ItemInfo (GameConfig.LUCKY_ITEMID, 0, false);
		}
		return luckInfo;
	}

	private ItemInfo CreatePerInfo ()
	{
		ItemInfo perInfo = Singleton<PlayerData>.Instance.GetBag ().GetEquipAdvItem (GameConfig.PER_ITEMID);
		if (perInfo == null) {
			perInfo = new ItemInfo (GameConfig.PER_ITEMID, 0, false);
		}
		return perInfo;
	}

	void GetClipBackAction ()
	{
		Refresh (true);
	}

	public override void procTouchUp (GameObject n)
	{
		// Buttons are identified by GameObject name; unknown names are ignored.
		switch (n.name) {
		case "StrengthenBtn":
			//强化
			Strengthen (false);
			// Refresh with auto-selection so charms are reselected for the next attempt, then
			// notify the owner with null.
			Refresh (true);
			backAction (null);
			break;
		case "strengthItem":
			//强化材料
			if (!Line3.activeSelf) {
				Debug.Log ("获取途径");
				PrefabManager.instance.CreateObject ("ClipPathway", transform.parent).GetComponent<ClipPathway> ().Init (new ItemInfo (GameConfig.STRENGTH_ITEMID, 0, false), GetClipBackAction);
			}
			break;
		case "strengthItemBtn":
			//强化材料获取途径
			Debug.Log ("获取途径");
			PrefabManager.instance.CreateObject ("ClipPathway", transform.parent).GetComponent<ClipPathway> ().Init (new ItemInfo (GameConfig.STRENGTH_ITEMID, 0, false), GetClipBackAction);
			break;
		case "luckyItem":
			//幸运符
			if (luckCount > 0) {
				luckCount--;
				Refresh ();
			} else if (CreateLuckInfo ().GetNum () < 1) {
				Debug.Log ("获取途径");
				PrefabManager.instance.CreateObject ("ClipPathway", transform.parent).GetComponent<ClipPathway> ().Init (CreateLuckInfo (), GetClipBackAction);
			} else if (CreateLuckInfo ().GetNum () > 0 && luckCount == 0) {
				luckCount++;
				Refresh ();
			}
			break;
		case "perItem":
			//完璧符
			if (perCount > 0) {
				perCount--;
				Refresh ();
			} else if (CreatePerInfo ().GetNum () < 1) {
				Debug.Log ("获取途径");
				PrefabManager.instance.CreateObject ("ClipPathway", transform.parent).GetComponent<ClipPathway> ().Init (CreatePerInfo (), GetClipBackAction);
			} else if (CreatePerInfo ().GetNum () > 0 && perCount == 0) {
				perCount++;
				Refresh ();
			}
			break;

		case "StrengthenCancelBtn":
			//取消
			if (backAction != null) {
				backAction (info);
			}
			break;
		case "OneKeyStrengthenBtn":
			//一键强化
			if (mainItem.GetInfo ().GetLv () < 10) {
				OneKeyStrengthen ();
			} else if (!CheckStrength ()) {
				TipTools.ShowTip (string.Format (Singleton<TextTool>.Instance.LanguageForNGUI ("装备等级最高不能超过人物等级上限，{0}可强化。"), GameDB.GetRoleTitle (GetStrengthLv ())), 1f);
			} else if (mainItem.GetInfo ().GetLv () == GameConfig.MAX_ITEM_LV) {
				TipTools.ShowTip ("已达到最高等级。", 1f);
			} else {
				TipTools.ShowDailog ("等级达到10级，可以进阶！\n继续强化，进阶前可持续增加属性，最高可以强化到15级，进阶后增加数值消失！", true, OneKeyStrengthen, ShowDailogBack);
			}
			Debug.Log ("一键强化");
			break;
		case "StrengthenEndBtn":
			//关闭强化结束界面
			StrengthenEnd.gameObject.SetActive (false);
			// Closing the summary at exactly level 10 shows the advancement dialog that one-key
			// runs suppress.
			if (mainItem.GetInfo ().GetLv () == 10) {
				TipTools.ShowDailog ("等级达到10级，可以进阶！\n继续强化，进阶前可持续增加属性，最高可以强化到15级，进阶后增加数值消失！", true, null, null, ShowDailogBack);
			}
			break;
		case "luckyItemBtn":
			//幸运符信息
			TipTools.ShowTip (CreateLuckInfo ().GetNote(), 2f);
			break;
		case "perItemBtn":
			//完璧符
			TipTools.ShowTip (CreatePerInfo().GetNote(), 2f);
			break;
		case "strengthBtn":
			//强化符
			TipTools.ShowTip (new ItemInfo (GameConfig.STRENGTH_ITEMID, 0, false).GetNote (), 2f);
			break;
		}
	}

	private void OneKeyStrengthen ()
	{
		strengthenDesc = string.Empty;
		Refresh (true);
		// The loop continues through both successes and failures. It stops when Strengthen returns
		// false: the role level caps the item, the item is at max level, strengthening is not
		// allowed, or a success reaches level 10. The Refresh between attempts reselects charms
		// for the next attempt.
		while (Strengthen (true)) {
			Refresh (true);
		}
		Refresh (true);
		StrengthenEnd.gameObject.SetActive (true);
		StrengthenEnd.Init (mainItem.GetInfo (), strengthenDesc);
		// One-key attempts skip their own SaveEquip, so the whole run is saved once here.
		Singleton<BatNet>.Instance.SaveEquip ();
	}


	//人物等级限制
	private bool CheckStrength ()
	{
		// Allowed while the equipment level is below a cap set by role level. Up to role level 10
		// the cap equals the role level; above it, the cap is 10 plus 2 per extra role level.
		// Example: role 15 gives a cap of 20, so level 19 may be strengthened and 20 may not; role
		// 8 with equipment level 8 is blocked.
		if (Singleton<PlayerData>.Instance.selfData.GetRoleInfo ().GetLv () > 10 || mainItem.GetInfo ().GetEquipLv () > 10) {
			if (mainItem.GetInfo ().GetEquipLv () >= 10 + 2 * (Singleton<PlayerData>.Instance.selfData.GetRoleInfo ().GetLv () - 10)) {
				return false;
			} else {
				return true;
			}

		} else if (mainItem.GetInfo ().GetEquipLv () >= Singleton<PlayerData>.Instance.selfData.GetRoleInfo ().GetLv ()) {
			return false;
		}
		return true;
	}

	//人物等级限制
	private int GetStrengthLv ()
	{
		// Searches upward from role level 1 for the first level at which the CheckStrength rule
		// would allow this item, using lv in place of the player's level. Example: equipment level
		// 12 stays blocked through lv 11 (12 >= 12) and is allowed at lv 12 (12 < 14), so 12 is
		// returned.
		bool isCanStrengthen = true;
		int lv = 0;
		while (isCanStrengthen) {
			lv++;
			if (lv > 10 || mainItem.GetInfo ().GetEquipLv () > 10) {
				if (mainItem.GetInfo ().GetEquipLv () >= 10 + 2 * (lv - 10)) {
					isCanStrengthen = true;
				} else {
					isCanStrengthen = false;
				}

			} else if (mainItem.GetInfo ().GetLv () >= lv) {
				isCanStrengthen = true;
			} else {
				isCanStrengthen = false;
			}
		}
		return lv;
	}


	private bool Strengthen (bool isOneKey = false)
	{
		// Returns true only after an attempt that lets a one-key run continue; returns false when
		// blocked, at max level, short of materials, or after reaching level 10.
		bool isStrengthEnd = false;
		if (!CheckStrength ()) {
			TipTools.ShowTip (string.Format (Singleton<TextTool>.Instance.LanguageForNGUI ("装备等级最高不能超过人物等级上限，{0}可强化。"), GameDB.GetRoleTitle (GetStrengthLv ())), 1f);
			strengthenDesc += string.Format (Singleton<TextTool>.Instance.LanguageForNGUI ("[FFF30A]装备等级最高不能超过人物等级上限，{0}可强化。[-]"), GameDB.GetRoleTitle (GetStrengthLv ()));
			return isStrengthEnd;
		}

		if (mainItem.GetInfo ().GetLv () == GameConfig.MAX_ITEM_LV) {
			TipTools.ShowTip ("已达到最高等级。", 1f);
			strengthenDesc += Singleton<TextTool>.Instance.LanguageForNGUI ("[FFF30A]已强化到满级[-]");
			return isStrengthEnd;
		}


		if (mainItem.GetInfo ().CheckAllowStrength ()) {
			//开始强化,扣除材料
		
			Singleton<PlayerData>.Instance.GetBag ().UseEquipAdvItem (GameConfig.STRENGTH_ITEMID, GameDB.GetEquLvConfig (mainItem.GetInfo ().GetRealLv ()).ItemCount);
	
			// Charm selections are clamped to what the bag holds before they are spent.
			if (luckCount > CreateLuckInfo ().GetNum ()) {
				luckCount = CreateLuckInfo ().GetNum ();
			}
			if (luckCount > 0) {
				Singleton<PlayerData>.Instance.GetBag ().UseEquipAdvItem (GameConfig.LUCKY_ITEMID, luckCount);
			}
			if (perCount > CreatePerInfo ().GetNum ()) {
				perCount = CreatePerInfo ().GetNum ();
			}
			if (perCount > 0) {
				Singleton<PlayerData>.Instance.GetBag ().UseEquipAdvItem (GameConfig.PER_ITEMID, perCount);
			}

			float odds = GameDB.GetEquLvConfig (mainItem.GetInfo ().GetRealLv ()).Rate;
			odds = odds + luckCount * 0.15f;
			if (odds > 1) {
				odds = 1;
			}
			bool isSuccess = false;
			if (odds == 1) {
				isSuccess = true;
			} else {
				// Random.Range with int arguments excludes the upper bound, so rate is an integer
				// from 0 to 100 (101 values); with odds of 0.65, rolls 0 to 64 succeed.
				float rate = Random.Range (0, 101);
				if (rate < odds * 100) {
					isSuccess = true;
				}
			}

			if (isSuccess) {
				// The format arguments are evaluated before AddLv, so the message shows the target
				// level and the cost at the pre-upgrade level.
				strengthenDesc += string.Format (Singleton<TextTool>.Instance.LanguageForNGUI ("[01CDEF]成功强化到{0}级，消耗强化符{1}，吉星符{2}, 完璧符{3}[-]\n"), mainItem.GetInfo ().GetLv () + 1, GameDB.GetEquLvConfig (mainItem.GetInfo ().GetRealLv ()).ItemCount, luckCount, perCount);
				luckCount = 0;
				perCount = 0;
				mainItem.GetInfo ().AddLv ();

				Singleton<PlayerData>.Instance.AddTaskCondition (7, 1);

				if (!isOneKey) {
					TipTools.ShowTip ("强化成功", 1f);
				}
				isStrengthEnd = true;

				// Reaching level 10 returns false, so a one-key run stops there for the
				// advancement prompt.
				if (mainItem.GetInfo ().GetLv () == 10) {
					isStrengthEnd = false;
					strengthenDesc += Singleton<TextTool>.Instance.LanguageForNGUI ("[FFF30A]恭喜你！成功强化到10级[-]");
					if (!isOneKey) {
						TipTools.ShowDailog ("等级达到10级，可以进阶！\n继续强化，进阶前可持续增加属性，最高可以强化到15级，进阶后增加数值消失！", true, null, null, ShowDailogBack);
					}
				}

			} else {
				// Built before any downgrade, so it names the level that was attempted.
				string lostString = string.Format (Singleton<TextTool>.Instance.LanguageForNGUI ("[D40017]强化到{0}级失败，消耗强化符{1}，吉星符{2}, 完璧符{3}[-]\n"), mainItem.GetInfo ().GetLv () + 1, GameDB.GetEquLvConfig (mainItem.GetInfo ().GetRealLv ()).ItemCount, luckCount, perCount);
				AudioTools.instance.GetAudioManager ().PlaySE ("StrengthenLose");
				// On levels flagged isDegraded in config, a failure drops one level unless a
				// perfect charm was spent or the item is at level 1.
				if (GameDB.GetEquLvConfig (mainItem.GetInfo ().GetRealLv ()).isDegraded == 1) {
					isStrengthEnd = true;
					if (perCount == 0 && mainItem.GetInfo ().GetLv () > 1) {
						lostString = string.Format (Singleton<TextTool>.Instance.LanguageForNGUI ("[D40017]强化到{0}级失败，消耗强化符{1}，吉星符{2}, 完璧符{3}，降低一级[-]\n"), mainItem.GetInfo ().GetLv () + 1, GameDB.GetEquLvConfig (mainItem.GetInfo ().GetRealLv ()).ItemCount, luckCount, perCount);
						mainItem.GetInfo ().UnLv ();
						if (!isOneKey) {
							TipTools.ShowTip (string.Format (Singleton<TextTool>.Instance.LanguageForNGUI ("强化失败{0}降低一级"), mainItem.GetInfo ().GetName ()), 1f);
						}
					} else {
						if (!isOneKey) {
							TipTools.ShowTip ("强化失败", 2f);
						}
					}
				} else {
					isStrengthEnd = true;
					if (!isOneKey) {
						TipTools.ShowTip ("强化失败", 2f);
					}
				}
				strengthenDesc += lostString;
			}
			if (!isOneKey) {
				Singleton<BatNet>.Instance.SaveEquip ();
			}
			// Charm selections never carry over to the next attempt; Refresh(true) may auto-select
			// them again.
			luckCount = 0;
			perCount = 0;

			// Any attempt that spends materials ends the strengthening guide.
			EndNoviceGuide ();

			refreshCallback ();
		} else {
			// A failed CheckAllowStrength is reported as a shortage of strengthening items;
			// nothing is spent, and returning false ends a one-key run.
			AudioTools.instance.GetAudioManager ().PlaySE ("StrengthenLose");
			strengthenDesc += Singleton<TextTool>.Instance.LanguageForNGUI ("[D40017]强化符不足，强化终止，请前往商店购买材料[-]");
			if (!isOneKey) {
				TipTools.ShowTip ("强化符不足，请前往商店购买材料", 1f);
			}
		}
		return isStrengthEnd;
	}

	/// <summary>
	/// Empty callback handed to the dialogs.
	/// </summary>
	void ShowDailogBack ()
	{
	}

	public void OpenNoviceGuide ()
	{
		// Highlights the equipment button with help text only when the player's guide state still
		// requires it.
		if (Singleton<PlayerData>.Instance.NeedGuide (GuideIndex.EquipStrengthen)) {
			isGuide = true;
			NoviceGuide.SetHightLight (EquipmentBtn, "点击强化，消耗强化符可提升强化等级，\n强化具有一定的成功率，添加吉星符可增加强化\n成功率，完璧符可保证强化失败不会掉级");
		}
	}

	public void EndNoviceGuide ()
	{
		// Called after every material-spending attempt, whether or not the guide was opened.
		isGuide = false;

		NoviceGuide.ClearHightLight ();
		NoviceGuide.NoviceGuideGameObject.SetActive (false);
		Singleton<PlayerData>.Instance.CloseGuide (GuideIndex.EquipStrengthen);
	}
}
