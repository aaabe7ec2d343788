/*
 * Wraps one mercenary: its id (gv), level, state, star level, combat mode and skills, with most
 * numbers looked up from its MercenaryConfig. Properties are rebuilt from the config level stats
 * plus star bonuses plus the owning player's mercenary bonuses, then copied into currentPro.
 * Upgrades cost gold per level or chips per star, and both are refused in the trial state 6.
 * Opening, mode changes, star gains and level-ups save every mercenary through BatNet. Combat code
 * reads state configs, skill configs and config flags through the BaseInfo overrides.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class MercenarInfo : BaseInfo
{
    // 试用奖励的雇佣兵，还不能使用(等待开启)
    public enum MercenarState { UNuseableTryReward = WAITOPEN }

    private MercenarMode mMode;

    private bool isNew;

    private List<MercenarSkillInfo> skills;

    private List<StateConfig> states;

    private int starLv = 1;

    private string skillNameBack = string.Empty;

    private ActiveSkillConfig aSkillConfigBack;

    /// <summary>
    /// Sets only the id; skills, states and properties stay unset, so only id-based lookups such as
    /// GetConfig work on this instance.
    /// </summary>
    public MercenarInfo(int _id)
    {
        gv = _id;
    }

    /// <summary>
    /// Skill ids are read from SkillIDValue with indices 1 through ListCount inclusive, one
    /// MercenarSkillInfo per id. Properties and state configs are built after the skills.
    /// </summary>
    public MercenarInfo(int _id, int _lv, int st = CLOSE)
    {
        gv = _id;
        lv = _lv;
        eState = st;
        starLv = 1;
        skills = new List<MercenarSkillInfo>();
        for (int i = 1; i <= GetConfig().SkillIDValue.ListCount(); i++)
        {
            skills.Add(new MercenarSkillInfo((int) GetConfig().SkillIDValue.GetValue(i)));
        }
        UpdateProperty();
        InitStates();
    }

    /// <summary>
    /// Arena opponents skip UpdateProperty because it adds the local player's mercenary bonuses;
    /// their properties come from UpdateProperty(RoleData) with the opponent's data instead.
    /// </summary>
    public MercenarInfo(nMercenarData nd, bool isAreanPlayer = false)
    {
        gv = nd.id;
        lv = (ObscuredInt) nd.lv;
        eState = nd.eState;
        mMode = (MercenarMode) nd.mode;
        starLv = nd.starLv;
        skills = new List<MercenarSkillInfo>();
        for (int i = 1; i <= GetConfig().SkillIDValue.ListCount(); i++)
        {
            skills.Add(new MercenarSkillInfo((int) GetConfig().SkillIDValue.GetValue(i)));
        }
        if (!isAreanPlayer)
        {
            UpdateProperty();
        }
        InitStates();
    }

    /// <summary>
    /// Builds properties only; skills and state configs are left unset here.
    /// </summary>
    public MercenarInfo(int _id, int _lv, int starl, int st)
    {
        gv = _id;
        lv = _lv;
        eState = st;
        starLv = starl;
        UpdateProperty();
    }

    protected override void ProcLevup()
    {
        SavePro();
    }

    public List<MercenarSkillInfo> GetSkills()
    {
        return skills;
    }

    /// <summary>
    /// Opening marks the mercenary as new for the UI until ResetNewItem, and saves.
    /// </summary>
    public void SetOpen()
    {
        eState = 1;
        isNew = true;
        SavePro();
    }

    public bool IsNewItem()
    {
        return isNew;
    }

    public void ResetNewItem()
    {
        if (isNew)
            isNew = false;
    }

    /// <summary>
    /// Closing drops the level to 1 and state 0 without saving.
    /// </summary>
    public void SetClose()
    {
        lv = 1;
        eState = 0;
    }

    /// <summary>
    /// Matches by skill number and falls back to the first skill, so a non-empty skill list never
    /// yields null.
    /// </summary>
    public MercenarSkillInfo GetSkill(string skillName)
    {
        foreach (MercenarSkillInfo info in skills)
        {
            if (info.GetNumb().CompareTo(skillName) == 0)
            {
                return info;
            }
        }
        return skills[0];
    }

    public override int GetMaxLv()
    {
        return GameDB.GetSettings().MerMaxLv;
    }

    /// <summary>
    /// Order matters: level stats first, then star bonuses, then player bonuses, and only then the
    /// copy into currentPro. The player bonuses are skipped while selfData is null.
    /// </summary>
    public override void UpdateProperty()
    {
        property = new BaseProperty(GetConfig(), GetLv(false));
        property.AddMercenaryStar(GameDB.GetMercenaryStarLvconfig(GetId()), starLv);
        if (Singleton<PlayerData>.Instance.selfData != null)
        {
            property.AddPros(Singleton<PlayerData>.Instance.selfData.GetMercenaryAddPro());
        }
        ResetCurrentPro();
    }

    /// <summary>
    /// In the trial state 6 the mercenary uses the given role's level instead of its own.
    /// </summary>
    public void UpdateProperty(RoleData data)
    {
        int tlv = lv;
        if (eState == 6)
            tlv = data.GetLv();
        property = new BaseProperty(GetConfig(), tlv);
        property.AddMercenaryStar(GameDB.GetMercenaryStarLvconfig(GetId()), starLv);
        if (data != null)
        {
            property.AddPros(data.GetMercenaryAddPro());
        }
        ResetCurrentPro();
    }

    public override void ResetCurrentPro()
    {
        currentPro = new BaseProperty(property);
    }

    /// <summary>
    /// The trial state 6 fixes the level to the given one and blocks star and level upgrades in
    /// CheckAdvanced and CheckUpdrage.
    /// </summary>
    public void SetTry(int rlv)
    {
        lv = rlv;
        eState = 6;
        UpdateProperty();
    }

    protected override void SavePro()
    {
        Singleton<BatNet>.Instance.SaveMercanars();
    }

    protected override bool CheckAllowUpgrad(int roleLv)
    {
        if (roleLv < GetMaxLv())
            return true;
        return false;
    }

    public MercenaryConfig GetConfig()
    {
        return GameDB.GetMercenaryConfig(gv);
    }

    public MercenarMode GetMercenarMode()
    {
        return mMode;
    }

    public void SetMercenarMode(MercenarMode m)
    {
        mMode = m;
        SavePro();
    }

    /// <summary>
    /// Raises the star only below MerMaxStar, then rebuilds properties and saves; at the cap it
    /// only shows a tip.
    /// </summary>
    public void AddStarLv()
    {
        if (CheckAllowUpdrageStar())
        {
            starLv++;
            UpdateProperty();
            SavePro();
        }
        else
        {
            TipTools.ShowTip("已经升到最高星级", 2f);
        }
    }

    public int GetStarLv()
    {
        return starLv;
    }

    public bool CheckAllowUpdrageStar()
    {
        if (starLv < GameDB.GetSettings().MerMaxStar)
            return true;
        return false;
    }

    public MercenarType GetMercanarType()
    {
        return (MercenarType) GetConfig().Rare;
    }

    public string GetDes()
    {
        return Singleton<TextTool>.Instance.LanguageForNGUI(GetConfig().Note);
    }

    public string GetName()
    {
        return Singleton<TextTool>.Instance.LanguageForNGUI(GetConfig().MonsterName);
    }

    public int GetLevupNeedGold()
    {
        return GetConfig().GetLevupNeedGold(GetLv(false));
    }

    /// <summary>
    /// Sums the gold for each level from the current level up to the target, exclusive, where the
    /// target defaults to the player's level. From level 5 to 8 it adds the costs at levels 5, 6
    /// and 7; a target at or below the current level gives 0.
    /// </summary>
    public int GetOneKeyLevupNeedGold(int lv = -1)
    {
        int needLv = lv == -1 ? Singleton<PlayerData>.Instance.selfData.GetLv() : lv;
        int result = 0;
        for (int i = GetLv(false); i < needLv; i++)
        {
            result += GetConfig().GetLevupNeedGold(i);
        }

        return result;
    }

    /// <summary>
    /// Finds how far gold plus diamonds (scaled by 2000) reach. Cumulative costs from the current
    /// level are added until they exceed that budget, and the level where that happens is returned;
    /// otherwise the player's level is returned. Costs of 100, 200 and 300 from level 5 with a
    /// budget of 250 return 6.
    /// </summary>
    public int GetAllGoldLv()
    {
        int lv = Singleton<PlayerData>.Instance.selfData.GetLv();

        long ngold = 0;
        long min = Singleton<PlayerData>.Instance.GetGold() + Singleton<PlayerData>.Instance.GetDaimond()*2000L;

        for (int i = GetLv(false); i < Singleton<PlayerData>.Instance.selfData.GetLv(); i++)
        {
            ngold += GetConfig().GetLevupNeedGold(i);
            if (ngold > min)
            {
                lv = i;
                break;
            }
        }

        return lv;
    }

    public int GetChips()
    {
        ItemInfo item = Singleton<PlayerData>.Instance.GetBag().GetMercenarChipById(GetConfig().ChipID);
        if (item == null)
            return 0;
        return item.GetNum();
    }

    public int GetChipID()
    {
        return GetConfig().ChipID;
    }

    public int GetRMB()
    {
        return GameConfig.GetDaimond(GetConfig().RBM);
    }

    public int GetlevupNeedChip()
    {
        return GetConfig().GetLevupNeedChip(starLv);
    }

    /// <summary>
    /// int.Parse throws if MerAI is not an integer.
    /// </summary>
    public int GetMerAI()
    {
        return int.Parse(GetConfig().MerAI);
    }

    /// <summary>
    /// True only when not in trial, below the star cap, open, and holding enough chips for the
    /// current star's cost.
    /// </summary>
    public bool CheckAdvanced()
    {
        if (eState == 6)
            return false;
        if (CheckAllowUpdrageStar() && IsOpen())
        {
            return GetChips() >= GetlevupNeedChip();
        }
        return false;
    }

    /// <summary>
    /// Level-ups require being open, below the max level and below the player's own level, and
    /// enough gold for the current level's cost.
    /// </summary>
    public bool CheckUpdrage()
    {
        if (eState == 6)
            return false;

        if (lv < GetMaxLv() && IsOpen() && lv < Singleton<PlayerData>.Instance.selfData.GetLv())
        {
            return Singleton<PlayerData>.Instance.GetGold() >= GetLevupNeedGold();
        }
        return false;
    }

    /// <summary>
    /// Chips are deducted before AddStarLv runs its own star-cap check.
    /// </summary>
    public bool UseChip()
    {
        if (GetChips() >= GetlevupNeedChip())
        {
            Singleton<PlayerData>.Instance.GetBag().UseMercenarChip(GetConfig().ChipID, GetlevupNeedChip());
            AddStarLv();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Built once: it keeps every state config whose LivingID equals this mercenary's id, and later
    /// calls reuse that list.
    /// </summary>
    public void InitStates()
    {
        if (states == null)
        {
            states = new List<StateConfig>();
            Dictionary<int, ConfigBase> config = GameDB.GetStateConfigs();
            foreach (ConfigBase b in config.Values)
            {
                if (((StateConfig)b).LivingID == GetId())
                {
                    states.Add((StateConfig)b);
                }
            }
        }
    }

    /// <summary>
    /// A state matches on both skill name and attack stage; no match gives null.
    /// </summary>
    public override StateConfig GetStateConfig(string skillName, ControllerBase.AttackStage stage)
    {
        foreach (StateConfig info in states)
        {
            if (info.GetStateName().CompareTo(skillName) == 0 && info.GetStage() == stage)
            {
                return info;
            }
        }
        return null;
    }

    public override float GetSkillAdd(string skillName)
    {
        MercenarSkillInfo skillInfo = GetSkill(skillName);
        if (skillInfo != null)
        {
            return skillInfo.GetAtkAdd();
        }
        return 1f;
    }

    /// <summary>
    /// Caches the last skill name and its config, so repeated calls for the same skill skip the
    /// lookup.
    /// </summary>
    public override ActiveSkillConfig GetASkillConfig(string skillName)
    {
        if (skillNameBack.CompareTo(skillName) != 0)
        {
            skillNameBack = skillName;
            aSkillConfigBack = GetSkill(skillName).GetConfig();
        }
        return aSkillConfigBack;
    }

    /// <summary>
    /// Config flags equal to 1 allow the reaction; any other value forbids it.
    /// </summary>
    public override bool isCanBlock()
    {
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
