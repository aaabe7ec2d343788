/*
 * Wraps a monster's id and level in the BaseInfo interface. The constructor builds a skill list
 * from the monster config's skill ids, works out base properties for the level, and collects the
 * state configs whose LivingID matches this monster. Skill and state lookups are linear searches
 * by name. Most other getters read straight through to the MonsterConfig, which is fetched by id
 * on every call.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class MonsterInfo : BaseInfo
{
    private List<MercenarSkillInfo> skills;

    private List<StateConfig> states;

    private string skillNameBack = string.Empty;

    private ActiveSkillConfig aSkillConfigBack;

    public MonsterInfo(int _id, int _lv)
    {
        gv = _id;
        lv = _lv;
        skills = new List<MercenarSkillInfo>();
        // SkillIDValue is read with 1-based indices from 1 through ListCount, so three ids give
        // three skills in config order.
        for (int i = 1; i <= GetConfig().SkillIDValue.ListCount(); i++)
        {
            skills.Add(new MercenarSkillInfo((int) GetConfig().SkillIDValue.GetValue(i)));
        }
        // gv and lv must be set before this call, because UpdateProperty reads the config by gv at
        // level lv.
        UpdateProperty();
        InitStates();
    }

    public override void ResetCurrentPro()
    {
        // Rebuilding currentPro from property returns the working values to the level's base
        // values.
        currentPro = new BaseProperty(property);
    }

    public List<MercenarSkillInfo> GetSkills()
    {
        return skills;
    }

    public MercenarSkillInfo GetSkill(string skillName)
    {
        foreach (MercenarSkillInfo info in skills)
        {
            // The first skill whose GetNumb equals the name is returned; with no match an error is
            // logged and null is returned.
            if (info.GetNumb().CompareTo(skillName) == 0)
            {
                return info;
            }
        }
        UnityEngine.Debug.LogError("skill name is error!!   " + skillName);
        return null;
    }

    public MonsterConfig GetConfig()
    {
        return GameDB.GetMonsterConfig(gv);
    }

    public override int GetMaxLv()
    {
        return GameDB.GetSettings().MerMaxLv;
    }

    public override void UpdateProperty()
    {
        // The properties are rebuilt from the config at the current lv, and currentPro is reset
        // along with them.
        property = new BaseProperty(GetConfig(), lv);
        ResetCurrentPro();
    }

    public override StateConfig GetStateConfig(string skillName, ControllerBase.AttackStage stage)
    {
        foreach (StateConfig info in states)
        {
            // Both the state name and the attack stage must match; if none does, null is returned.
            if (info.GetStateName().CompareTo(skillName) == 0 && info.GetStage() == stage)
            {
                return info;
            }
        }
        return null;
    }

    public void InitStates()
    {
        // Only the first call fills the list; later calls leave it as it is.
        if (states == null)
        {
            states = new List<StateConfig>();
            Dictionary<int, ConfigBase> config = GameDB.GetStateConfigs();
            foreach (ConfigBase b in config.Values)
            {
                // Every state config is scanned and kept when its LivingID equals this monster's
                // id.
                if (((StateConfig)b).LivingID == GetId())
                {
                    states.Add((StateConfig)b);
                }
            }
        }
    }

    public override float GetSkillAdd(string skillName)
    {
        MercenarSkillInfo skillInfo = GetSkill(skillName);
        if (skillInfo != null)
        {
            return skillInfo.GetAtkAdd();
        }
        // A missing skill gives 1, after GetSkill has logged its error.
        return 1f;
    }

    public override ActiveSkillConfig GetASkillConfig(string skillName)
    {
        // One-entry cache: the config is looked up again only when the name differs from the
        // previous call's name.
        if (skillNameBack.CompareTo(skillName) != 0)
        {
            skillNameBack = skillName;
            aSkillConfigBack = GetSkill(skillName).GetConfig();
        }
        return aSkillConfigBack;
    }

    public override bool isCanBlock()
    {
        // Each capability flag is true only when the config value is exactly 1.
        return GetConfig().Blockable == 1;
    }

    public override bool isCanVertigo()
    {
        return GetConfig().VertigoAble == 1;
    }

    public override bool isCanFly()
    {
        return GetConfig().FlyAble == 1;
    }

    public override bool isCanDown()
    {
        return GetConfig().DownAble == 1;
    }

    public override bool isCanBack()
    {
        return GetConfig().BackAble == 1;
    }

    public override float GetMinRange()
    {
        // These getters return config values unchanged.
        return GetConfig().MinRange;
    }

    public override float GetMaxRange()
    {
        return GetConfig().MaxRange;
    }

    public override float GetWeight()
    {
        return GetConfig().Weight;
    }

    public override float GetZoom()
    {
        return GetConfig().Zoom;
    }

    public override float GetInterval()
    {
        return GetConfig().Interval;
    }

    public override string GetAI()
    {
        return GetConfig().AI;
    }

    public override string GetPortrait()
    {
        return GetConfig().Portrait;
    }

    public override float GetBackResistance()
    {
        return GetConfig().BackResistance;
    }
}
