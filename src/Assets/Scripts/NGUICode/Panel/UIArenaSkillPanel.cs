/*
 * Shows the player's owned skills as a horizontal carousel with one focused skill, and lets the
 * player drag skills into the slots of UseSkills. Init takes the list of equipped skill ids and
 * edits that same list in place. BackBtn returns the list through the callback. The focus moves by
 * arrows, by a horizontal swipe, or by tapping an item. The isDrag and isDrag2 flags stop the
 * release of a drop from also counting as a swipe or a tap.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 竞技场技能
/// </summary>
public class UIArenaSkillPanel : ButtonInterface
{
	public UILabel SkillNameLabel;
	public UILabel SkillDescLabel;
	public Transform SkillsList;
	public UISprite[] UseSkills;
	public Transform SkillsListTop;
	
	private GameObject[] skills;
	private int skillIndex;
	/// <summary>
	/// -1 never matches a real index, so the next MoveSkills call always refreshes the view.
	/// </summary>
	private int oldSkillIndex = -1;
	private List<SkillInfo> skillInfoList;
	private List<int> usedSkillList;
	private System.Action<List<int>> backAction;
	private bool isDrag;
	private bool isDrag2;
	
	private Vector3 downPoint;

	/// <summary>
	/// 设置回调
	/// </summary>
	/// <param name="list">List.</param>
	/// <param name="backAction">Back action.</param>
	public void Init(List<int> list,System.Action<List<int>> backAction)
	{
		this.backAction = backAction;
		skillInfoList = Singleton<PlayerData> .Instance.selfData.GetHasSkill();
		// The caller's list object is stored, not copied, so every slot change made here is
		// visible to the caller too.
		usedSkillList = list;
		ShowSkillsIcon ();
		for(int i=0;i<UseSkills.Length;i++)
		{
			UseSkills [i].spriteName="noimage";
			// A slot keeps "noimage" when the list is shorter than the slot count or holds 0
			// there, since 0 marks an empty slot.
			if(usedSkillList.Count-1>=i && usedSkillList[i]!=0)
			{
				SkillInfo skill=Singleton<PlayerData> .Instance.selfData.GetSkill(usedSkillList[i]);
				UseSkills [i].spriteName="SkillIcon"+skill.GetIconID();
			}
		}
	}
	/// <summary>
	/// 显示技能图标，使用的技能有高亮标识
	/// </summary>
	public void ShowSkillsIcon()
	{
		if(skills!=null)
		{
			for(int i=0;i<skills.Length;i++)
			{
				Destroy(skills[i].gameObject);
			}
		}

		// Rebuilds one item per owned skill, spaced 210 units apart along x, with the first item
		// enlarged as the initial focus.
		skills = new GameObject[skillInfoList.Count];
		for (int i = 0; i < skills.Length; i++)
		{
			GameObject obj = PrefabManager.instance.CreateObject ("ArenaSkillItem", SkillsList);
			obj.GetComponent<ArenaSkillItem>().Init(skillInfoList[i],i,DragEndBack,DragEndStart,gameObject);
			obj.SetActive(true);
			obj.GetComponent<ArenaSkillItem>().SetIsUsed(usedSkillList.IndexOf (skillInfoList[i].GetId()) != -1);
			obj.transform.localPosition = new Vector3(210f * i, -10f);
			obj.name = "ArenaSkillItem";
			skills[i] = obj;
		}
		if (skills.Length > 0)
			skills [0].transform.localScale = new Vector3 (1.5f, 1.5f, 1.5f);
		skillIndex = 0;
		oldSkillIndex = -1;
		MoveSkills();
	}


	void DragEndStart(ArenaSkillItem skillItem)
	{
		// While dragged, the item is moved under SkillsListTop. DragEndBack moves it back under
		// SkillsList.
		skillItem.transform.SetParent (SkillsListTop, false);
	}

	void DragEndBack(string str,ArenaSkillItem skillItem)
	{
		isDrag = true;
		isDrag2 = true;
		skillItem.transform.SetParent (SkillsList, false);
		// Deactivating and reactivating the item runs its OnDisable and OnEnable again after it is
		// moved back under SkillsList.
		skillItem.gameObject.SetActive (false);
		skillItem.gameObject.SetActive (true);

		// The drop target's name is expected to look like "Skill2"; Substring(5) gives "2", which
		// becomes slot index 1.
		if (str.IndexOf ("Skill") != -1 && str.Length < 10) {
			int index=int.Parse (str.Substring (5))-1;
			// Empty slot: the dragged skill is cleared from any other slot it was in, then placed
			// here, so a skill fills at most one slot.
			if(usedSkillList[index]==0)
			{
				for(int i=0;i<usedSkillList.Count;i++)
				{
					if(skillItem.GetSkillInfo().GetId()==usedSkillList[i])
					{
						UseSkills[i].spriteName="noimage";
						usedSkillList[i]=0;
					}
				}
				usedSkillList[index]=skillItem.GetSkillInfo().GetId();

				UseSkills[index].spriteName="SkillIcon"+skillItem.GetSkillInfo().GetIconID();
				skillItem.SetIsUsed(true);
			}
			else if(usedSkillList[index]==skillItem.GetSkillInfo().GetId())
			{
				usedSkillList[index]=0;
				UseSkills[index].spriteName="noimage";
				skillItem.SetIsUsed(false);
			}
			else
			{
				// The slot holds another skill: that skill's item loses its used mark, the dragged
				// skill leaves its old slot, and it takes this slot.
				foreach(GameObject item in skills)
				{
					if(item.GetComponent<ArenaSkillItem>().GetSkillInfo().GetId()==usedSkillList[index])
					{
						item.GetComponent<ArenaSkillItem>().SetIsUsed(false);
					}
				}
				for(int i=0;i<usedSkillList.Count;i++)
				{
					if(skillItem.GetSkillInfo().GetId()==usedSkillList[i])
					{
						UseSkills[i].spriteName="noimage";
						usedSkillList[i]=0;
					}
				}
				usedSkillList[index]=skillItem.GetSkillInfo().GetId();
				
				UseSkills[index].spriteName="SkillIcon"+skillItem.GetSkillInfo().GetIconID();
				skillItem.SetIsUsed(true);
			}
		}
	}

	private void Update()
	{
		// Skips the frame after a drop, so releasing the drag is not read as a swipe.
		if (isDrag) {
			isDrag = false;
			return;
		}
		if (Input.GetMouseButtonDown (0)) {
			downPoint=Input.mousePosition;
		}
		if (Input.GetMouseButtonUp (0)) {
			// Only a horizontal move of more than 200 pixels between press and release counts. A
			// swipe to the right moves focus to the previous skill and a swipe to the left to the
			// next, clamped at both ends.
			if(Mathf.Abs((Input.mousePosition-downPoint).x)>200)
			{
				if((Input.mousePosition-downPoint).x>0)
				{
					skillIndex--;
					if(skillIndex<0)
					{
						skillIndex=0;
					}
					MoveSkills();
				}
				else
				{
					skillIndex++;
					if(skillIndex>=skillInfoList.Count)
					{
						skillIndex=skillInfoList.Count-1;
					}
					MoveSkills();
				}
			}
		}
	}
	void MoveSkills()
	{
		// Does nothing when the focus did not change or there are no skills. This also covers the
		// clamped index staying at an end.
		if(oldSkillIndex==skillIndex || skills.Length==0)
		{
			return;
		}
		oldSkillIndex = skillIndex;
		for(int i=0;i<skillInfoList.Count;i++)
		{
			skills[i].GetComponent<ArenaSkillItem>().OnMove(i==skillIndex,skillIndex);
		}
		SkillNameLabel.text=skills [skillIndex].GetComponent<ArenaSkillItem>().NameLabel.text;
		SkillDescLabel.text=GetCurrentSkillInfo().GetFormatDes();
	}
	SkillInfo GetCurrentSkillInfo()
	{
		return skillInfoList [skillIndex];
	}
	public override void procTouchUp (GameObject n)
	{
		switch(n.name)
		{
		case "BackBtn":
			if(backAction!=null)
				backAction(usedSkillList);
			Destroy(gameObject);
			break;
		case "LeftArrow":
			skillIndex--;
			if(skillIndex<0)
			{
				skillIndex=0;
			}
			MoveSkills();
			break;
		case "RightArrow":
			skillIndex++;
			if(skillIndex>=skillInfoList.Count)
			{
				skillIndex=skillInfoList.Count-1;
			}
			MoveSkills();
			break;
		case "ArenaSkillItem":
			// Ignores the tap that comes with a drop, clearing the flag so the next real tap
			// selects the item.
			if(isDrag2)
			{
				isDrag2=false;
				return;
			}
			// A tap focuses the item using the position that ShowSkillsIcon assigned to it.
			skillIndex=n.GetComponent<ArenaSkillItem>().GetIndex();
			MoveSkills();
			break;
		}
	}

}
