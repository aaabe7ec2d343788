/*
 * Shows the player's skills in three tabs (active, passive, mercenary), lets the player pick a
 * skill by tapping, arrow buttons or a horizontal swipe, and spends skill stones to level it up.
 * Init picks the male or female preview and animator, stores the per-tab skill lists, then
 * SetSelectButton builds the icon row through ShowSkillsIcon, which ends in MoveSkills. MoveSkills
 * is the single place that applies the selection at skillIndex: it plays the preview, highlights
 * the icon, and fills the name, cost and description widgets. After an upgrade, SetRedPoints
 * recomputes the tab badges and refreshes every icon.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System;

/// <summary>
/// ui技能显示
/// </summary>
public class UISkillsPanel : ButtonInterface
{
	public SkillShowManager ManSkillShow;
	public SkillShowManager GrilSkillShow;
	////
	private SkillShowManager SkillShow;
	public GameObject Skills1;
	public GameObject Desc1;
	public GameObject Skills2;
	public GameObject Desc2;
	public Transform SkillsList;
	public Transform SkillsList2;
	public GameObject UpSkillBtn;//技能升级
	public Transform BackBtn;
	//
	public GameObject UpSkill;//SKILLUP
	public GameObject UnlockBtn;//解锁
	public GameObject UpSkill2;//SKILLUP
	public GameObject UnlockBtn2;//解锁
	//
	public UILabel SkillNameLabel;
	public UILabel MoneyLabel;
	public UILabel MoneyLabel2;
	public UISprite MoneySprite;
	public UISprite MoneySprite2;
	public UISprite[] Btns;//选择按钮

	/// <summary>
	/// Index last applied by MoveSkills; it is reset to -1 to force a full redraw, because a repeat
	/// of the same index without a drag is treated as a second tap.
	/// </summary>
	private int oldSkillIndex = -1;//前一个按钮
	public UILabel SkillDescLabel;//技能描述
	public UILabel SkillDescLabel2;
	public UILabel StateLabel;//属性差
	public UILabel NextStateLabel;
	public GameObject NextArrow;
	public UIGrid StateGrid;
	public GameObject SkillTipPanel;
	//
	public Animator ManAnimator;
	public Animator WomanAnimator;
	//
	private Animator PlayerAnimator;
	public GameObject[] RedPoints;

	/// <summary>
	/// One spawned icon per entry of currentChooseList, in the same order, so skills[i] and
	/// currentChooseList[i] describe the same skill.
	/// </summary>
	private GameObject[] skills;
	/// <summary>
	/// Selected position in currentChooseList; the arrow and swipe paths clamp it to 0..Count-1.
	/// </summary>
	private int skillIndex = 0;
	/// <summary>
	/// Set only while UpgradeSkill redraws, so MoveSkills skips replaying the skill preview and
	/// animation.
	/// </summary>
	private bool isUpgrade = false;
	//
	private Action backAction;//返回
	private Action openStore;
	private Action openExe;
	//
	private List<SkillInfo>[] allSkill;
	private List<SkillInfo> currentChooseList;
	//
	private int type = 0; // 技能，被动，佣兵
	private bool isChangeShow = false;//是否打开更换技能页面

	Vector3 downPoint = new Vector3();
	private bool isDown = false;

	private bool isGuide = false;
	/// <summary>
	/// SetSelectButton must run before Refresh, because Refresh reads GetCurrentSkillInfo, which
	/// needs currentChooseList and the built icons.
	/// </summary>
	public void Init(List<SkillInfo>[] inf,int skillStone,Action backAction,Action openStore,Action openExe)
	{
		ManSkillShow.gameObject.SetActive(false);
		GrilSkillShow.gameObject.SetActive(false);

		if(Singleton<PlayerData>.Instance.selfData.IsMan())
		{
			SkillShow = ManSkillShow;
			PlayerAnimator = ManAnimator;
		}
		else
		{
			SkillShow = GrilSkillShow;
			PlayerAnimator = WomanAnimator;
		}
		SkillShow.gameObject.SetActive(true);
		
		WorldMapView.InitBattlePowerNum(Singleton<PlayerData>.Instance.GetSelfDataBattleNum());
		allSkill = inf;
		this.backAction = backAction;
		this.openStore = openStore;
		this.openExe = openExe;
		SetSelectButton(0);
		Refresh(skillStone);
		OpenNoviceGuide();
	}

	/// <summary>
	/// Because of short-circuit evaluation, stones are only spent when the skill is below max
	/// level; the else branch then tells the two failure cases apart.
	/// </summary>
	private void UpgradeSkill(SkillInfo sk)
	{
		if(!sk.IsMaxLv() && Singleton<PlayerData>.Instance.UseSkillStone(sk.GetNeedSkillStone()))
		{
			isUpgrade = true;
			TipTools.ShowTip("升级成功", 2f);
			sk.AddLv();
			// The cost label uses NGUI colour markup: a gold tint when the stones cover the cost
			// and red when they do not, with "[-]" ending the tint; fillAmount is stones divided
			// by cost, e.g. 30/60 gives 0.5.
			string color = Singleton<PlayerData>.Instance.GetSkillStone()>= GetCurrentSkillInfo().GetNeedSkillStone()?"[DEDA78]":"[FF0000]";
			MoneyLabel.text = color+Singleton<PlayerData>.Instance.GetSkillStone()+ "[-]/"+GetCurrentSkillInfo().GetNeedSkillStone();
			MoneyLabel2.text = color + Singleton<PlayerData>.Instance.GetSkillStone() + "[-]/" + GetCurrentSkillInfo().GetNeedSkillStone();
			MoneySprite.fillAmount = (float)Singleton<PlayerData>.Instance.GetSkillStone()/(float)GetCurrentSkillInfo().GetNeedSkillStone();
			MoneySprite2.fillAmount = (float)Singleton<PlayerData>.Instance.GetSkillStone() / (float)GetCurrentSkillInfo().GetNeedSkillStone();
			for(int i = 0;i < skills.Length;i++)
			{
				SkillsItem it = skills[i].GetComponent<SkillsItem>();
				if(it.GetInfo().GetId() == sk.GetId())
				{
					it.Refresh();
					// Forcing -1 stops MoveSkills from treating the refresh as a repeated tap.
					oldSkillIndex = -1;
					MoveSkills();
					break;
				}
			}
			isUpgrade = false;
			Singleton<PlayerData>.Instance.UpdateRoleSkillPro();
			// Type 2 is the mercenary tab, so each equipped mercenary recomputes its stats; empty
			// slots are null and skipped.
			if(sk.GetType() == 2)//佣兵技能还要升级佣兵属性
			{
				MercenarInfo[] mers = Singleton<PlayerData>.Instance.selfData.GetCurrentMercenar();
				for(int i = 0;i < mers.Length;i++)
				{
					if(mers[i] != null)
					{
						mers[i].UpdateProperty();
					}
				}
			}
			SetRedPoints();
		}
		else
		{
			if(sk.IsMaxLv())
			{
				TipTools.ShowTip("已达到最高等级。", 2f);
			}
			else
			{
				TipTools.ShowTip("技能石不足", 2f);
			}
		}
	}

	/// <summary>
	/// A tab's badge is lit if any skill in that tab reports CheckNeedShowRed; the inner loop stops
	/// at the first hit. RedPoints needs at least as many entries as allSkill.
	/// </summary>
	private void SetRedPoints()
	{
		bool has = false;

		for(int j = 0; j < allSkill.Length; j++)
		{
			has = false;
			for(int i = 0;i < allSkill[j].Count;i++)
			{
				has = allSkill[j][i].CheckNeedShowRed();
				if(has)
				{
					break;
				}
			}
			RedPoints[j].SetActive(has);
		}
		for(int i = 0;i < skills.Length;i++)
		{
			SkillsItem it = skills[i].GetComponent<SkillsItem>();
			it.Refresh();
		}
		WorldMapView.SetBattlePowerNum(Singleton<PlayerData>.Instance.GetSelfDataBattleNum());
	}

	public void Refresh(int skillStone)
	{
		string color = Singleton<PlayerData>.Instance.GetSkillStone()>= GetCurrentSkillInfo().GetNeedSkillStone()?"[DEDA78]":"[FF0000]";
		MoneyLabel.text = color+Singleton<PlayerData>.Instance.GetSkillStone()+ "[-]/"+GetCurrentSkillInfo().GetNeedSkillStone();
		MoneyLabel2.text = color + Singleton<PlayerData>.Instance.GetSkillStone() + "[-]/" + GetCurrentSkillInfo().GetNeedSkillStone();
		MoneySprite.fillAmount = (float)Singleton<PlayerData>.Instance.GetSkillStone()/(float)GetCurrentSkillInfo().GetNeedSkillStone();
		MoneySprite2.fillAmount = (float)Singleton<PlayerData>.Instance.GetSkillStone() / (float)GetCurrentSkillInfo().GetNeedSkillStone();
		SetRedPoints();
	}

	/// <summary>
	/// Destroys the previous row, then spawns one icon per skill in the current tab under the
	/// matching list transform.
	/// </summary>
	public void ShowSkillsIcon()
	{
		if(skills != null)
		{
			for(int i = 0;i < skills.Length;i++)
			{
				Destroy(skills[i].gameObject);
			}
		}
		skills = new GameObject[currentChooseList.Count];
		for(int i =0;i < skills.Length;i++)
		{
			GameObject obj = PrefabManager.instance.CreateObject("SkillItem",type == 0?SkillsList:SkillsList2);
			obj.SetActive(true);
			// Icons are spaced 210 units on tabs 1 and 2, and 126 units (210 × 0.6) on tab 0,
			// where they are also scaled to 0.6.
			obj.transform.localPosition = new Vector3(210 * i * (type == 0?0.6f:1),-55f);
            // Named "SkillItem" below so that touches on the icon reach the "SkillItem" case of
            // procTouchUp.
            obj.GetComponent<Btn>().bin = this.gameObject;
			if(type == 0)
			{
				obj.transform.localScale = new Vector3(0.6f,0.6f,0.6f);
			}
			obj.GetComponent<SkillsItem>().Init(currentChooseList[i],i);
			obj.name = "SkillItem";
			skills[i] = obj;
		}
		// The first icon starts enlarged: from 0.6 to 1 on tab 0, from 1 to 1.5 on the others.
		// This indexes skills[0], so the list must not be empty.
		if(type == 0)
		{
			skills[0].transform.localScale = Vector3.one;
		}
		else
		{
			skills[0].transform.localScale = new Vector3(1.5f,1.5f,1.5f);
		}
		skillIndex = 0;
		oldSkillIndex = -1;
		MoveSkills();
	}

	private SkillInfo GetCurrentSkillInfo()
	{
		return currentChooseList[skillIndex];
	}

	void Update()
	{
		// While the tip or skill-change panel is open, swipe tracking is dropped so a press begun
		// underneath cannot count as a drag.
		if(SkillTipPanel.activeSelf || isChangeShow)
		{
			isDown =false;
			return;
		}
		// Outside the skills-panel state, the badges and cost display are refreshed every frame
		// instead of reading input, so stones gained elsewhere show up.
		if (FSM.GetCrtID != FSMStateID.SkillsPanel)
		{
			SetRedPoints();
			string color = Singleton<PlayerData>.Instance.GetSkillStone()>= GetCurrentSkillInfo().GetNeedSkillStone()?"[DEDA78]":"[FF0000]";
			MoneyLabel.text = color+Singleton<PlayerData>.Instance.GetSkillStone()+ "[-]/"+GetCurrentSkillInfo().GetNeedSkillStone();
			MoneyLabel2.text = color + Singleton<PlayerData>.Instance.GetSkillStone() + "[-]/" + GetCurrentSkillInfo().GetNeedSkillStone();
			MoneySprite.fillAmount = (float)Singleton<PlayerData>.Instance.GetSkillStone()/(float)GetCurrentSkillInfo().GetNeedSkillStone();
			MoneySprite2.fillAmount = (float)Singleton<PlayerData>.Instance.GetSkillStone() / (float)GetCurrentSkillInfo().GetNeedSkillStone();
			isDown = false;
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			isDown = true;
			downPoint = Input.mousePosition;
		}
		if (Input.GetMouseButtonUp(0))
		{
			if(isDown)
			{
				isDown = false;
				// A press counts as a swipe only if it moved more than 200 pixels horizontally; a
				// swipe to the right (positive x) selects the previous skill.
				bool isDrag =Mathf.Abs(((Input.mousePosition - downPoint)).x) > 200f; 
				if(isDrag){
					if ((Input.mousePosition - downPoint).x > 0) {
						skillIndex--;
						if (skillIndex < 0) {
							skillIndex = 0;
						}
						MoveSkills(true);
					}
					else{
						skillIndex++;
						if(skillIndex >= currentChooseList.Count)
						{
							skillIndex = currentChooseList.Count-1;
						}
						MoveSkills(true);
					}
				}
			}
		}
	}

	void MoveSkills(bool isDrag = false)
	{	
		// Without a drag, the same index twice means the selected icon was tapped again; for a
		// skill that is not active yet, this opens the unlock tip instead of redrawing.
		if(oldSkillIndex == skillIndex && !isDrag)
		{
			if(!GetCurrentSkillInfo().IsActive())
			{
				SkillTipPanel.SetActive(true);
				SkillTipPanel.GetComponent<SkillTipPanel>().Init(GetCurrentSkillInfo());
			}
			return;
		}
		oldSkillIndex = skillIndex;
		// Only tab 0 plays a preview. The female set uses the ID minus 9, e.g. ID 12 shows 3 and
		// plays "Skill3"; ShowSkill floors the value at 0, but the animator name is not floored.
		if(type == 0 && !isUpgrade)
		{
			if(Singleton<PlayerData>.Instance.selfData.IsMan())
			{
				SkillShow.ShowSkill(GetCurrentSkillInfo().GetActiveSkillID());
				PlayerAnimator.Play("Skill"+GetCurrentSkillInfo().GetActiveSkillID());
			}
			else
			{
				SkillShow.ShowSkill(Math.Max(GetCurrentSkillInfo().GetActiveSkillID()-9, 0));
				PlayerAnimator.Play("Skill"+(GetCurrentSkillInfo().GetActiveSkillID()-9));
			}
		}
		// OnMove gets each icon's own selection flag plus the selected index.
		for(int i = 0;i < currentChooseList.Count;i++)
		{
			skills[i].GetComponent<SkillsItem>().OnMove(i == skillIndex, skillIndex);
		}	
		Debug.Log("skillinfo.lev = " + GetCurrentSkillInfo().GetLv(false));
		SkillNameLabel.text = skills[skillIndex].GetComponent<SkillsItem>().NameLabel.text;
		string color = Singleton<PlayerData>.Instance.GetSkillStone()>= GetCurrentSkillInfo().GetNeedSkillStone()?"[DEDA78]":"[FF0000]";
		MoneyLabel.text = color + Singleton<PlayerData>.Instance.GetSkillStone() + "[-]/" + GetCurrentSkillInfo().GetNeedSkillStone();
		MoneyLabel2.text = color + Singleton<PlayerData>.Instance.GetSkillStone() + "[-]/" + GetCurrentSkillInfo().GetNeedSkillStone();
		MoneySprite.fillAmount = (float)Singleton<PlayerData>.Instance.GetSkillStone()/(float)GetCurrentSkillInfo().GetNeedSkillStone();
		MoneySprite2.fillAmount = (float)Singleton<PlayerData>.Instance.GetSkillStone() / (float)GetCurrentSkillInfo().GetNeedSkillStone();
		// Type 0 skills use the first description panel with attack and mana stats; other types
		// use the second panel, which shows only the unlock or upgrade button and the description.
		if(GetCurrentSkillInfo().GetType() == 0)
		{
			UnlockBtn.SetActive(!GetCurrentSkillInfo().IsActive());
			UpSkill.SetActive(GetCurrentSkillInfo().IsActive());
			SkillDescLabel.text = GetCurrentSkillInfo().GetFormatDes();
			//技能
			string formatStr = "攻击：{0}%\n耗蓝：{1}";
			string formatStr2 = "耗蓝：{1}";
			formatStr = Singleton<TextTool>.Instance.LanguageForNGUI(formatStr);
			formatStr2 = Singleton<TextTool>.Instance.LanguageForNGUI(formatStr2);
			string atk = string.Empty;//"10%";
			string mp = string.Empty;//"100"
			string nextValue = string.Empty;
			// With non-zero attack the two-value format replaces the mana-only one, and attack is
			// shown as a whole percent, e.g. 0.25 becomes "25".
			if(GetCurrentSkillInfo().GetActiveSkillAtk() != 0)
			{
				formatStr2 = formatStr;
				atk = (GetCurrentSkillInfo().GetActiveSkillAtk()*100).ToString("f0");
			}
			mp = GetCurrentSkillInfo().GetActiveSkillMp().ToString();

			// The next-level text is built in the same order, e.g. "30%\n120", or only the mana
			// value when the skill has no attack.
			if(GetCurrentSkillInfo().GetActiveSkillAtk() != 0)
			{
				nextValue +=(GetCurrentSkillInfo().GetNextActiveSkillAtk()*100).ToString("f0")+"%\n";
			}
			
			nextValue +=GetCurrentSkillInfo().GetNextActiveSkillMp()+"";
			StateLabel.SetText(formatStr2,atk,mp);

			// At max level the next-level label and arrow are hidden; the text is still assigned.
			if(!GetCurrentSkillInfo().IsMaxLv())
			{
				NextStateLabel.gameObject.SetActive(true);
				NextArrow.SetActive(true);
				NextStateLabel.text = nextValue;
			}
			else
			{
				NextStateLabel.gameObject.SetActive(false);
				NextArrow.SetActive(false);
				NextStateLabel.text = nextValue;
			}
			StateGrid.Reposition();
		}
		else
		{
			UnlockBtn2.SetActive(!GetCurrentSkillInfo().IsActive());
			UpSkill2.SetActive(GetCurrentSkillInfo().IsActive());
			SkillDescLabel2.text = GetCurrentSkillInfo().GetFormatDes();
		}
	}

	/// <summary>
	/// Highlights the upgrade button while the skills guide is still pending; procTouchUp then
	/// moves the highlight to the back button after the upgrade.
	/// </summary>
	public void OpenNoviceGuide()
	{
		if(Singleton<PlayerData>.Instance.NeedGuide(GuideIndex.Skills))
		{
			isGuide = true;
			NoviceGuide.SetHightLight(UpSkillBtn.transform,"点击升级，消耗技能石，\n提升技能等级",-1,true);
		}
	}

	public void EndNoviceGuide()
	{
		isGuide = false;
		NoviceGuide.ClearHightLight();
		NoviceGuide.NoviceGuideGameObject.SetActive(false);
		Singleton<PlayerData>.Instance.CloseGuide(GuideIndex.Skills);
	}

	/// <summary>
	/// Dispatches on the touched object's name; the left, right and icon cases ignore input while
	/// the tip panel is open.
	/// </summary>
	public override void procTouchUp(GameObject n)
	{
		switch(n.name)
		{
			case "ChangeSkillBtn":
				isChangeShow = true;
				// isChangeShow pauses Update until ChangeSkillBackAction runs.
				PrefabManager.instance.CreateObject("ArenaSkillPanel",transform).GetComponent<UIArenaSkillPanel>().Init(Singleton<PlayerData>.Instance.GetBattleUsedSkillList(),ChangeSkillBackAction);
				break;
			case "ActiveSkillsBtn":
				SetSelectButton(0);
				break;
			case "PassiveSkillsBtn":
				SetSelectButton(1);
				break;
			case "MercenarySkillsBtn":
				SetSelectButton(2);
				break;
			case "UpSkillBtn":
				Debug.Log("升级技能");
				UpgradeSkill(GetCurrentSkillInfo());
				if(isGuide)
				{
					NoviceGuide.ClearHightLight();
					NoviceGuide.SetHightLight(BackBtn,"退出",-1,true);
				}
				break;
			case "BackBtn":
				if(isGuide)
				{
					EndNoviceGuide();
				}
				Debug.Log("back....");
				Singleton<PlayerData>.Instance.UpdateRoleSkillPro();
				backAction();
				break;
			case "LeftArrow":
				if(SkillTipPanel.activeSelf)
				{
					return;
				}
				skillIndex--;
				if(skillIndex < 0)
				{
					skillIndex = 0;
				}
				MoveSkills(true);
				break;
			case "RightArrow":
				if(SkillTipPanel.activeSelf)
				{
					return;
				}
				skillIndex++;
				if(skillIndex >= currentChooseList.Count)
				{
					skillIndex = currentChooseList.Count-1;
				}
				MoveSkills(true);
				break;
			case "SkillItem":
				if(SkillTipPanel.activeSelf)
				{
					return;
				}
				// Choosing the already selected icon takes the repeated-tap path in MoveSkills.
				skillIndex = n.GetComponent<SkillsItem>().GetIndex();

				MoveSkills();
				break;
			case "AddSkillStoneBtn":
				if(openStore != null)
				{
					openStore();
				}
				break;
			case "UnlockBtn":
				SkillTipPanel.SetActive(true);
				SkillTipPanel.GetComponent<SkillTipPanel>().Init(GetCurrentSkillInfo());
				break;
			case "ExeUpgradeBtn":
				if(openExe != null)
				{
					SkillTipPanel.SetActive(false);
					openExe();
				}
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// The IDs are joined with no separator for the log only, e.g. [3, 10] becomes "310".
	/// </summary>
	private void ChangeSkillBackAction(List<int> list)
	{
		isChangeShow = false;
		string ids = string.Empty;
		for(int i = 0;i < list.Count;i++)
		{
			ids += list[i].ToString();
		}
		Singleton<PlayerData>.Instance.SetBattleUsedSkillList(list);
		Debug.Log("挑战关卡使用SkillID："+ids);
	}

	/// <summary>
	/// Switches tab: shows the first or second icon row and panel, gives every tab button the plain
	/// sprite, then marks the chosen one and rebuilds the icons. type must be a valid index into
	/// both allSkill and Btns.
	/// </summary>
	public void SetSelectButton(int type)
	{
		this.type = type;
		currentChooseList = allSkill[type];
		Skills1.SetActive(type == 0);
		Skills2.SetActive(type != 0);
		Desc1.SetActive(type == 0);
		Desc2.SetActive(type != 0);
		for(int i = 0;i < Btns.Length;i++)
		{
			Btns[i].spriteName = "noimage";
		}
		Btns[type].spriteName = "skillsBtn";
		ShowSkillsIcon();
	}

}
