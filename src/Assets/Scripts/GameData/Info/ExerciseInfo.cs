/*
 * Models one trainable exercise: level, quality tier, chip-based unlock and upgrade, and the timed
 * level-ups inherited from BaseInfo. The saved-data constructor restores state and counts time
 * spent offline. Level changes run ProcLevup, which re-checks the linked skills and reports a task
 * condition. UpdateProperty then rebuilds the buff stats scaled by quality. Chip spending goes
 * through the bag, and SavePro saves all exercises via BatNet.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class ExerciseInfo : BaseInfo {
	//1:白,2:绿,3:蓝,4:紫 
	private ObscuredInt quality = 0;
	private ObscuredInt compoundChipId;
  	/// <summary>
  	/// Chips needed to advance from quality 1, 2 and 3, indexed by quality-1.
  	/// </summary>
  	private ObscuredInt[] AdvancedNeedChip = new ObscuredInt[]{20, 50, 100};
	private nExerciseData eData;
	public ExerciseInfo(nExerciseData nd){
		eData = nd;
		gv = nd.id;
		lv = nd.lv;
		compoundChipId = nd.compoundChipId;
		eState = nd.eState;
		startLevTime = nd.startTime;
		quality = nd.quality;
		useTime = 0;
		// A paused exercise keeps its saved used time. A running one also adds the time passed
		// since it started, and its start time resets to now, so later counting starts from a
		// fresh point.
		switch((int)eState){
			case STOP:
				useTime = nd.usetime;
				break;
			case UPGRADING:
				useTime = nd.usetime + GameTimer.ComputeUseTime(nd.startTime);
				startLevTime = GameTimer.getTime();
				break;
		}

		UpdateProperty();
	}
	//离线，用于初始数据
	public ExerciseInfo(int id){
		gv = id;
	}
	public int GetUseTime(){
		return (int)useTime;
	}
	public int GetCompoundChipId(){
		return compoundChipId;
	}
	public int  GetItemId(){
		return new ItemInfo((int)compoundChipId).GetCompId();
	}
	protected override void SavePro()
	{
		Singleton<BatNet>.Instance.SaveExecises();
	}

	protected override void ProcLevup()
	{
		// Skill ids are read with 1-based indexes up to ListCount. Each linked skill re-checks
		// whether the new level opens it.
		for(int i=1;i<=GetConfig().SkillIDValue.ListCount();i++)
		{ 
			Debug.Log("thsi. skilll id   = "+i+" id ="+GetConfig().SkillIDValue.GetValue(i));
			Singleton<PlayerData>.Instance.selfData.GetSkill((int)GetConfig().SkillIDValue.GetValue(i)).CheckOpen(lv);
		}
		Singleton<PlayerData>.Instance.AddTaskCondition(5, 1);
	}
	public override void UpdateProperty(){
		// Level 0 or below, or having neither buff, gives an empty property. Otherwise buff 1 is
		// the base and buff 2 is added when present.
		if(lv <=0 || (GetConfig().GetBuuf1() == null &&GetConfig().GetBuuf2() == null))
		{ 
			property = new BaseProperty();
		}
		else
		{
			property = GetBuf1Pro();
			if(GetConfig().GetBuuf2() != null)
				property.AddPros(GetBuf2Pro());
		}
	}


	public override int GetMaxLv(){
		return GameConfig.EXE_MAX_LV;
	}
	public int GetLvMin()
	{
		return GetConfig().LvMin;
	}
	public int GetLvMax()
	{
		return GetConfig().LvMax;
	}
	public string GetNote()
	{
		return Singleton<TextTool>.Instance.LanguageForNGUI(GetConfig().Note);
	}
	protected override int GetLevupNeedTime(){
		// The configured time is divided by the player's exp multiplier using integer division:
		// 3600 with a multiplier of 2 gives 1800.
		return GetConfig().GetNeedTime(lv)/Singleton<PlayerData>.Instance.GetMultExp();
	}
	public int GetNeedChipCount(){
		return GetConfig().Chip;
	}
	protected override bool CheckAllowUpgrad(int roleLv){
		if(roleLv < GetConfig().LvMin)
			return false;
		return true;
	}
	public List<SkillInfo> GetSkills(){
		List<SkillInfo> skills = new List<SkillInfo>();

		for(int i=1;i<=GetConfig().SkillIDValue.ListCount();i++)
		{
			skills.Add(Singleton<PlayerData>.Instance.selfData.GetSkill((int)GetConfig().SkillIDValue.GetValue(i)));
		}
		
		return skills;
	}
	ExercisesConfig GetConfig(){
		return GameDB.GetExercisesConfig(gv);
	}

	BaseProperty GetBuf1Pro(){
		// quality must be at least 1, since it indexes EXE_RARE_ADDS at quality-1.
		return new BaseProperty(GetConfig().Buff1ID,GetConfig().Buf1Val(lv)*GameConfig.EXE_RARE_ADDS[quality-1]);
	}
	BaseProperty GetBuf2Pro(){
		return new BaseProperty(GetConfig().Buff2ID,GetConfig().Buf2Val(lv)*GameConfig.EXE_RARE_ADDS[quality-1]);
	}
	public void TimeReset(int timeDiff){
		// Adds the time only for exercises restored from saved data that are still upgrading.
		if(eData != null && eState == UPGRADING){
			useTime = useTime + timeDiff;
		}
	}
	public void SetStop()
	{
		startLevTime = GameTimer.getTime();
		eState = STOP;
	}
	public void SetOpen(){ 
		eState = OPEN;
		for(int i=1;i<=GetConfig().SkillIDValue.ListCount();i++)
		{
			Singleton<PlayerData>.Instance.selfData.GetSkill((int)GetConfig().SkillIDValue.GetValue(i)).CheckOpen((int)lv);
		}
	}
	public void SetQuality(){
		quality++;
	}
	public int GetQuality(){
		return quality;
	}
	public string GetName(){
		return Singleton<TextTool>.Instance.LanguageForNGUI(GetConfig().Name);
	}
	//是否可升品
	public bool AllowAdvanced(){
		// Closed exercises and those at quality 4 cannot advance. Otherwise the bag must hold the
		// chip count for the current tier: 20 at quality 1, 50 at 2 and 100 at 3.
		if(eState == CLOSE)
			return false;
		if(GetQuality() >= 4)
			return false;
		if(Singleton<PlayerData>.Instance.GetBag().GetExerciseChipCount(GetCompoundChipId()) >= AdvancedNeedChip[GetQuality()-1])
			return true;
		return false;
	}
	//用碎片升阶
	public void Advanced(){
		Singleton<PlayerData>.Instance.GetBag().UseExrChip(GetCompoundChipId(),AdvancedNeedChip[GetQuality()-1]);
		SetQuality();
		SavePro();
	}
	//升阶需要碎片数
	public int GetAdvancedNeedChip(){
		return AdvancedNeedChip[GetQuality()-1];
	}

	public bool AllowCompound(){
		if(Singleton<PlayerData>.Instance.GetBag().GetExerciseChipCount(GetCompoundChipId()) >= GetNeedChipCount())
			return true;
		return false;
	}
	/// <summary>
	/// Spends the unlock chips, opens the exercise and saves, without checking AllowCompound first.
	/// </summary>
	public void Compound(){
		Singleton<PlayerData>.Instance.GetBag().UseExrChip(GetCompoundChipId(), GetNeedChipCount());
		Open();
		SavePro();
	}
	//状态相关
	public string GetBufNot(){
		return GetConfig().GetBuffNote(lv,quality);
	} 
	public float GetRoleLevupSpeed(){
		return GetConfig().ExeSpeed;
	}

	public int TimeToDiamond(){
		 // Each started 180 units of remaining time costs DAIMOND_SCALE diamonds, rounded up. With
		 // a scale of 1, 360 costs 2 and 361 costs 3.
		 return Mathf.CeilToInt((float)GetRemainigTimes()/180.0f*GameConfig.DAIMOND_SCALE);
	}
	
}
