/*
 * Wraps one skill's saved id, level and state, held in BaseInfo's gv, lv and eState. Everything
 * else comes from GameDB's RoleSkillConfig for that id, and active-skill numbers come from the
 * RoleASkillConfig named by the config's AttrID. Levelling up reports task condition 6 and saves
 * all skills through BatNet. GetFormatDes fills the localized note with these values, and
 * CheckNeedShowRed decides whether the skill gets a marker.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class SkillInfo : BaseInfo
{
	public const int Active = 0;

	public const int Passive = 1;

	public const int Mercenary = 2;

	private int roleId;

	public SkillInfo(int _id, int _lv, int st)
	{
		this.gv = _id;
		this.lv = _lv;
		this.eState = st;
		this.UpdateProperty();
	}

	public SkillInfo(nSkilldata nd)
	{
		this.gv = nd.id;
		this.lv = nd.lv;
		this.eState = nd.eState;
		this.UpdateProperty();
	}

	public override int GetMaxLv()
	{
		return GameDB.GetSettings().SMaxLV;
	}

	/// <summary>
	/// Must run again after lv changes so that property matches the level; both constructors call
	/// it.
	/// </summary>
	public override void UpdateProperty()
	{
		this.property = this.ComputeProperty(this.GetLv(false));
	}

	protected override void ProcLevup()
	{
		Singleton<PlayerData>.Instance.AddTaskCondition(6, 1);
		this.SavePro();
	}

	protected override void SavePro()
	{
		Singleton<BatNet>.Instance.SaveSkills();
	}

	public RoleASkillConfig GetRoleAskillConfig()
	{
		return GameDB.GetRoleASkillConfig(this.GetConfig().AttrID);
	}

	public float GetActiveSkillParam1()
	{
		return this.GetRoleAskillConfig().GetParam1((int)this.lv);
	}

	public float GetActiveSkillParam2()
	{
		return this.GetRoleAskillConfig().GetParam2((int)this.lv);
	}

	public float GetActiveSkillAtk()
	{
		return this.GetRoleAskillConfig().GetAtk((int)this.lv);
	}

	public float GetNextActiveSkillAtk()
	{
		return this.GetRoleAskillConfig().GetAtk((int)this.lv + 1);
	}

	public int GetActiveSkillMp()
	{
		return this.GetRoleAskillConfig().GetMp((int)this.lv);
	}

	public int GetNextActiveSkillMp()
	{
		return this.GetRoleAskillConfig().GetMp((int)this.lv + 1);
	}

	/// <summary>
	/// Chooses the bonus by config Type. Type 0 gives an empty BaseProperty, and types 1 and 2 pair
	/// AttrID with the level-up value for lvl. Any other type logs an error and returns null.
	/// </summary>
	private BaseProperty ComputeProperty(int lvl)
	{
		switch (this.GetConfig().Type)
		{
		case 0:
			return new BaseProperty();
		case 1:
		{
			if (this.IsActive())
			{
			}
			return new BaseProperty(this.GetConfig().AttrID, this.GetConfig().GetLevupValue(lvl));
		}
		case 2:
			return new BaseProperty(this.GetConfig().AttrID, this.GetConfig().GetLevupValue(lvl));
		default:
			Debug.LogError("computeProperty the config type is error...");
			return null;
		}
	}

	protected override bool CheckAllowUpgrad(int roleLv)
	{
		return roleLv >= GameConfig.SKILL_MAX_LV;
	}

	public BaseProperty GetNextProperty()
	{
		// Previews the next level, clamping to SKILL_MAX_LV and logging when the skill is already
		// there.
		int num = this.GetLv(false) + 1;
		if (num > GameConfig.SKILL_MAX_LV)
		{
			num = GameConfig.SKILL_MAX_LV;
			Debug.LogError("Get next skill property, this skill is max. you get number is max");
		}
		return this.ComputeProperty(num);
	}

	private RoleSkillConfig GetConfig()
	{
		return GameDB.GetRoleSkillConfig(this.gv);
	}

	public int GetIconID()
	{
		return this.GetConfig().IconID;
	}

	public void CheckOpen(int exrLv)
	{
		Debug.Log("check skill open .......... " + this.IsActive());
		if (!this.IsActive())
		{
			Debug.Log(string.Concat(new object[]
			{
				"curentlv = ",
				exrLv,
				" unlocklv = ",
				this.GetConfig().UnlockLv
			}));
			// Unlocks a locked skill once exrLv reaches UnlockLv: state becomes 1 and all skills
			// are saved.
			if (exrLv >= this.GetConfig().UnlockLv)
			{
				this.eState = 1;
				this.SavePro();
			}
		}
	}

	public int UnlockLv()
	{
		return this.GetConfig().UnlockLv;
	}

	public int GetRoleId()
	{
		return this.GetConfig().RoleID;
	}

	public int GetType()
	{
		return this.GetConfig().Type;
	}

	public string GetName()
	{
		return Singleton<TextTool>.Instance.LanguageForNGUI(this.GetConfig().Name);
	}

	public string GetDes()
	{
		return this.GetConfig().Note;
	}

	public int GetActiveSkillID()
	{
		// Only ids 1–9 and 28–36 report an active-skill id, which is the config's AttrID; every
		// other id returns 0.
		if ((this.gv >= 28 && this.gv <= 36) || (this.gv >= 1 && this.gv <= 9))
		{
			return this.GetConfig().AttrID;
		}
		return 0;
	}

	public string GetFormatDes()
	{
		string text = string.Empty;
		// The first placeholder is the attack ratio as a whole percent when it is positive, e.g.
		// 1.25 gives "125%". Otherwise skill 5 shows Param1 raw and the rest show Param1 as a
		// percent. The second placeholder is Param1 or Param2 times 100, with no percent sign.
		if (this.GetActiveSkillAtk() > 0f)
		{
			text = (this.GetActiveSkillAtk() * 100f).ToString("f0") + "%";
		}
		else if (this.gv == 5)
		{
			text = this.GetActiveSkillParam1().ToString();
		}
		else
		{
			text = (this.GetActiveSkillParam1() * 100f).ToString("f0") + "%";
		}
		string text2 = string.Empty;
		if (this.GetActiveSkillAtk() > 0f)
		{
			text2 = (this.GetActiveSkillParam1() * 100f).ToString("f0");
		}
		else
		{
			text2 = (this.GetActiveSkillParam2() * 100f).ToString("f0");
		}
		string text3;
		// Type 0 skills append a localized cooldown sentence built from RoleASkillConfig.CD; other
		// types fill the description with the level-up value text.
		if (this.GetType() == 0)
		{
			text3 = string.Format(Singleton<TextTool>.Instance.LanguageForNGUI(this.GetConfig().Note), text, text2) + "  " + string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("CD时间{0}秒"), this.GetRoleAskillConfig().CD) + "。";
		}
		else
		{
			text3 = string.Format(Singleton<TextTool>.Instance.LanguageForNGUI(this.GetDes()), this.GetLevupValToString());
		}
		return text3;
	}

	public float GetLevupVal()
	{
		return this.GetConfig().GetLevupValue((int)this.lv);
	}

	public string GetLevupValToString()
	{
		return this.GetConfig().GetLeveupValueToString((int)this.lv);
	}

	public int GetNeedSkillStone()
	{
		// Integer division runs before CeilToInt, so the multiplier is lv/5 rounded down, plus
		// one; e.g. lv 7 costs 2 × (SStoneBase + SStoneStep × 6).
		int num = Mathf.CeilToInt((float)((int)this.lv / 5)) + 1;
		return num * (GameDB.GetSettings().SStoneBase + GameDB.GetSettings().SStoneStep * ((int)this.lv - 1));
	}

	public bool CheckNeedShowRed()
	{
		// The marker shows for state 8, or for an active skill below max level when the player
		// holds enough stones for the next upgrade.
		return this.eState == 8 || (this.IsActive() && Singleton<PlayerData>.Instance.GetSkillStone() >= this.GetNeedSkillStone() && !this.IsMaxLv());
	}
}
