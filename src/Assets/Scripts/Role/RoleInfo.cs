/*
 * Represents the player character: its level, the training timer that drives level-ups, its
 * properties, and the skill and state lookups used in combat. The role level config is keyed by
 * level, with 100 added for GameConfig.WOMAN_PLAYER. Training runs in state 3, counting useTime up
 * to a need time derived from the current exercise and the experience multiplier, then switches to
 * state 8. The level-up itself is requested from the server by SetAddLv, retried once on failure,
 * and applied from the reply. setRoleData must run before properties, attack configs or states are
 * used, and both constructors call it.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class RoleInfo : BaseInfo
{
    private ExerciseInfo currentExer;

    private int roleId;

    private RoleData rd;

    /// <summary>
    /// Caller's callback for a successful server level-up, and whether the one allowed retry has
    /// been used.
    /// </summary>
    private Action lvBack;

    private bool lvRetried;

    private List<RoleASkillConfig> atkConfigList;

    private List<StateConfig> states;

    private string skillNameBack = string.Empty;

    private ActiveSkillConfig aSkillConfigBack;

    public RoleInfo(int rid, int _lv, int _rtime, int state )
    {
        rd = Singleton<PlayerData>.Instance.selfData;
        roleId = rid;
        lv = _lv;
        currentExer = null;
        useTime = _rtime;
        eState = state;
        setRoleData(Singleton<PlayerData>.Instance.selfData);
    }

    /// <summary>
    /// Elapsed training time is recomputed from the saved start time only when the saved state is
    /// training (3).
    /// </summary>
    public RoleInfo(nRoleDate nd)
    {
        rd = Singleton<PlayerData>.Instance.selfData;
        roleId = nd.id;
        lv = nd.lv;
        startLevTime = nd.startLevTime;
        eState = nd.eState;
        if (eState == 3)
        {
            useTime = GameTimer.ComputeUseTime(nd.startLevTime);
        }
        setRoleData(Singleton<PlayerData>.Instance.selfData);
    }

    /// <summary>
    /// Clears the training time and sets state 2.
    /// </summary>
    public void SetOneKeyPractice()
    {
        useTime = 0;
        eState = 2;
    }

    /// <summary>
    /// Resets the retry flag so each request gets exactly one retry.
    /// </summary>
    public void SetAddLv(Action addLvBack)
    {
        lvBack = addLvBack;
        lvRetried = false;
        Singleton<BatNet>.Instance.UpLv(UpLvBack);
    }

    /// <summary>
    /// On "onUpLv" the server's level is applied, state becomes 2, the native proxy is told when it
    /// is an AGameProxy, and the callback runs. Any other reply triggers one more request; a second
    /// failure ends silently without calling the callback.
    /// </summary>
    private void UpLvBack(ResponsePackage rp)
    {
        if (rp.eventname == "onUpLv")
        {
            eState = 2;
            UpLvData resData = rp.GetResData<UpLvData>();
            SetLv(resData.lv);
            if (AudioTools.instance.GetNativeProxy() is AGameProxy)
            {
                AGameProxy proxy = (AGameProxy)AudioTools.instance.GetNativeProxy();
                proxy.OutInGame("2");
            }
            lvBack();
            return;
        }
        if (!lvRetried)
        {
            lvRetried = true;
            Singleton<BatNet>.Instance.UpLv(UpLvBack);
        }
        return;
    }

    /// <summary>
    /// Adds offline time only while training and while the player's level does not exceed the
    /// current exercise's level cap.
    /// </summary>
    public void ResetTime(int timeDiff)
    {
        if (eState == 3 && Singleton<PlayerData>.Instance.selfData.GetLv() <= Singleton<PlayerData>.Instance.selfData.GetCurrentExeciseInfo().GetLvMax() )
        {
            useTime += timeDiff;
        }
    }

    /// <summary>
    /// Each call adds one unit of training time. On reaching the need time the counter resets and
    /// the state moves to 8, and no time accrues above the exercise's level cap.
    /// </summary>
    public override void UpdateRemainigTime()
    {
        if (eState == 3)
        {
            if (Singleton<PlayerData>.Instance.selfData.GetLv() > Singleton<PlayerData>.Instance.selfData.GetCurrentExeciseInfo().GetLvMax())
                return;
            useTime++;
            if ((int)useTime >= GetLevupNeedTime())
            {
                useTime = 0;
                eState = 8;
            }
        }
    }

    /// <summary>
    /// The stopUpdateRolePro flag keeps the current combat properties from being rebuilt from role
    /// data.
    /// </summary>
    public override void UpdateProperty()
    {
        int tlv = lv;
        if (roleId == GameConfig.WOMAN_PLAYER)
            tlv += 100;
        property = new BaseProperty(GameDB.GetRoleCofig(tlv));
        if(!Singleton<PlayerData>.Instance.stopUpdateRolePro)
        currentPro = new BaseProperty(rd);
    }

    /// <summary>
    /// Every tenth level broadcasts the player's nickname and new title before the player data is
    /// saved.
    /// </summary>
    protected override void ProcLevup()
    {
        if (lv % 10 == 0)
        {
            Singleton<BatNet>.Instance.SendBorderCast(string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("恭喜玩家{0}进阶为{1}"), Singleton<PlayerData>.Instance.GetNickName(),Singleton<PlayerData>.Instance.selfData.LevelToTitle(lv)));
        }
        Singleton<BatNet>.Instance.SavePlayerData();
    }

    public override void ResetCurrentPro()
    {
        currentPro = new BaseProperty(rd);
    }

    public override int GetMaxLv()
    {
        return GameConfig.ROLE_MAX_LV;
    }

    protected override void SavePro()
    {
    }

    protected override int GetLevupNeedTime()
    {
        return GetCurrentLevupNeedTime();
    }

    protected override bool CheckAllowUpgrad(int roleLv)
    {
        if (roleLv >= GameConfig.ROLE_MAX_LV)
            return false;
        return true;
    }

    public BaseProperty GetNextProperty()
    {
        int tlv = GetLv(false) + 1;
        if (roleId == GameConfig.WOMAN_PLAYER)
            tlv += 100;

        return new BaseProperty(GameDB.GetRoleCofig(tlv));
    }

    public BaseProperty GetPreProperty()
    {
        int tlv = GetLv(false) - 1;
        if (roleId == GameConfig.WOMAN_PLAYER)
            tlv += 100;
        return new BaseProperty(GameDB.GetRoleCofig(tlv));
    }

    private RoleLevelConfig GetConfig()
    {
        int tlv = lv;
        if (roleId == GameConfig.WOMAN_PLAYER)
            tlv += 100;
        return GameDB.GetRoleCofig(tlv);
    }

    public int GetRoleId()
    {
        return roleId;
    }

    /// <summary>
    /// Divides the config time by the exercise's speed, then by the experience multiplier, using
    /// integer division. Example: 600 at speed 2 gives 300, and a multiplier of 2 gives 150.
    /// currentExer must be set first.
    /// </summary>
    public int GetCurrentLevupNeedTime()
    {
        int time = GetConfig().LvUpTime;
        time = (int) (time/currentExer.GetRoleLevupSpeed());
        time /= Singleton<PlayerData>.Instance.GetMultExp();
		return time;
    }

    /// <summary>
    /// Equals chp / mhp as a fraction; for example, 30 of 120 gives 0.25.
    /// </summary>
    public float GetTimeScale(int chp, int mhp)
    {
        float scale = (chp / (mhp / 100f)) / 100f;
        return scale;
    }

    /// <summary>
    /// Keeps training progress proportional when the exercise changes. Progress of 30 of 120 (0.25)
    /// becomes 50 if the new need time is 200. The old need time is read before currentExer is
    /// replaced.
    /// </summary>
    public void UpdateExerciseInfo(ExerciseInfo inf)
    {
        float scale = GetTimeScale((int)useTime, GetCurrentLevupNeedTime());
        currentExer = inf;
        useTime = (int)(GetCurrentLevupNeedTime() * scale);
        SavePro();
    }

    /// <summary>
    /// Charges GameConfig.DAIMOND_SCALE per 180 units of remaining time, rounded up; with a scale
    /// of 1, 360 remaining costs 2.
    /// </summary>
    public int TimeToDiamond()
    {
        return Mathf.CeilToInt((GetRemainigTimes() / 180f) * GameConfig.DAIMOND_SCALE);
    }

    public ExerciseInfo GetExerciseInfo()
    {
        return currentExer;
    }

    public void setRoleData(RoleData data)
    {
        rd = data;
        UpdateProperty();
        InitAtkConfigList();
        InitStates();
    }

    public void InitCurrentExrecises(ExerciseInfo einfo)
    {
        currentExer = einfo;
    }

    /// <summary>
    /// Built once from the role's skill configs, keeping only normal attacks for this role id.
    /// </summary>
    private void InitAtkConfigList()
    {
        if (atkConfigList == null)
        {
            atkConfigList = new List<RoleASkillConfig>();
            Dictionary<int, ConfigBase> config = GameDB.GetRoleASkillConfigs();
            foreach (ConfigBase b in config.Values)
            {
                if (((RoleASkillConfig)b).LivingID == GetRoleId() && ((RoleASkillConfig)b).isATK())
                {
                    atkConfigList.Add((RoleASkillConfig)b);
                }
            }
        }
    }

    public void InitStates()
    {
        if (states == null)
        {
            states = new List<StateConfig>();
            Dictionary<int, ConfigBase> config = GameDB.GetStateConfigs();
            foreach (ConfigBase b in config.Values)
            {
                if (((StateConfig)b).LivingID == GetRoleId())
                {
                    states.Add((StateConfig)b);
                }
            }
        }
    }

    /// <summary>
    /// PK games start with max HP scaled by VRENA_HP_SCALE.
    /// </summary>
    public override int GetHPInit()
    {
        if (Singleton<GameManager>.Instance.GameType == GameManager.EGameType.PK)
        {
            return (int)(rd.GetMaxHp() * GameConfig.VRENA_HP_SCALE);
        }
        return rd.GetMaxHp();
    }

    public override int GetMPInit()
    {
        return rd.GetMaxMp();
    }

    /// <summary>
    /// The man player's Skill3 multiplies its base time by 1 plus the skill's first parameter, and
    /// then the property bonus is added. Example: 1.0 with parameter 0.5 and bonus 0.2 gives 1.7.
    /// </summary>
    public override float GetVertigoTime(string skillName)
    {
        float skillExtTime = GetASkillConfig(skillName).VertigoTime;
        if (GetRoleId() == GameConfig.MAN_PLAYER && skillName == ActiveSkillConfig.Skill3)
        {
            skillExtTime *= 1 + rd.GetSkillByActiveName(skillName).GetActiveSkillParam1();
        }
        skillExtTime += currentPro.GetVertigoTime();
        return skillExtTime;
    }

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

    /// <summary>
    /// Names containing "Attack" are checked first against attack configs, then names containing
    /// "Skill" against learned skills. Anything unmatched logs an error and returns a multiplier of
    /// 1.
    /// </summary>
    public override float GetSkillAdd(string skillName)
    {
        if (skillName.Contains("Attack"))
        {
            foreach (RoleASkillConfig info in atkConfigList)
            {
                if (info.SkillNumb.CompareTo(skillName) == 0)
                {
                    return info.ATKBase;
                }
            }
            Debug.LogError("skill name is error!!   " + skillName);
            return 1f;
        }
        else if (skillName.Contains("Skill"))
        {
            SkillInfo sInfo = rd.GetSkillByActiveName(skillName);
            if (sInfo != null)
            {
                return sInfo.GetActiveSkillAtk();
            }
            Debug.LogError("skill name is error!!   " + skillName);
            return 1f;
        }
        else
        {
            Debug.LogError("skill name is error!!   " + skillName);
            return 1f;
        }
    }

    /// <summary>
    /// Caches the last name. For attacks the last matching config wins, and if none matches the
    /// previous cached config stays. Unknown names log an error and use the first attack config.
    /// </summary>
    public override ActiveSkillConfig GetASkillConfig(string skillName)
    {
        if (skillNameBack.CompareTo(skillName) != 0)
        {
            skillNameBack = skillName;
            if (skillName.Contains("Attack"))
            {
                foreach (RoleASkillConfig info in atkConfigList)
                {
                    if (info.SkillNumb.CompareTo(skillName) == 0)
                    {
                        aSkillConfigBack = info;
                    }
                }
            }
            else if (skillName.Contains("Skill"))
            {
                aSkillConfigBack = rd.GetSkillByActiveName(skillName).GetRoleAskillConfig();
            }
            else
            {
                Debug.LogError("skill name is error!!   " + skillName);
                aSkillConfigBack = atkConfigList[0];
            }
        }
        return aSkillConfigBack;
    }

    public override string GetPortrait()
    {
        if (GetRoleId() == GameConfig.MAN_PLAYER)
            return "PlayerMan";
        else
            return "PlayerGirl";
    }

    /// <summary>
    /// Compresses speeds above 8 toward 20: with x = (s - 8) / 8 the result is 8 + 12x / (1 + x). A
    /// speed of 16 gives 14, and 24 gives 16.
    /// </summary>
    public override float GetSpeedCurr()
    {
        float scale = currentPro.GetSpeed();
        scale = 8 + (scale - 8) / 8 / (1 + (scale - 8) / 8) * 12;
        return scale;
    }
}
