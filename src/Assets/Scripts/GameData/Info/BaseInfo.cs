/*
 * Holds the shared level, upgrade-timer, state and combat-stat logic for game objects such as
 * exercises and achievements. Subclasses fill in the virtual hooks for max level, upgrade time,
 * stat rebuild and saving. The base methods call these hooks in a fixed order: change the level,
 * then ProcLevup, UpdateProperty and SavePro. An upgrade runs from OPEN or STOP to UPGRADING via
 * StartUpgrade. UpdateRemainigTime counts it up to UPGRADE and raises the level, and SetComplate
 * returns it to OPEN. Combat helpers read and change currentPro, and some of them scale HP in PK
 * mode.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class BaseInfo {

	protected ObscuredInt gv;				//装备和训练的静态id
	protected ObscuredInt lv;				//等级
	protected ObscuredFloat useTime;		//已消耗升级时间
	protected ObscuredLong startLevTime;	//开始升级时间
	protected BaseProperty property;//天生属性
	protected BaseProperty currentPro;//当前属性
	/// <summary>
	/// Holds one of the state constants below; subclasses may also set other values, for example 8
	/// in achievements.
	/// </summary>
	protected ObscuredInt eState;			//状态

	public const int CLOSE = 0;//关闭
	public const int OPEN = 1;//开启
	public const int UPGRADE = 2;//升级完成
	public const int UPGRADING = 3;//升级中
	public const int ALLOWGET = 4;
	public const int ISGET = 5;
	public const int TRY = 6;//尝试
	public const int STOP = 7;//暂停
	public const int WAITOPEN = 8;

	public BaseInfo(){

	}
	
	public virtual void UpdateProperty(){

	}

	public virtual void ResetCurrentPro(){

	}

	public virtual int GetMaxLv(){
		return 0;
	}

	protected virtual int GetLevupNeedTime(){
		return 0;
	}

	protected virtual bool CheckAllowUpgrad(int roleLv){
		return true;
	}

	protected virtual void ProcLevup(){
	}

	protected virtual void SavePro(){
		
	}

	//补充
	protected virtual float AddLvTimeSteps(){
		return 1;
	}

	public int GetId(){
		return gv;
	}

	public void SetWaitOpen(){
		eState = WAITOPEN;
	}

	public bool IsWaitOpen(){
		if(eState == WAITOPEN)
			return true;
		return false;
	}

	public BaseProperty GetCurrentPro(){
		return currentPro;
	}

	public void AddPro(BaseProperty pro){
		property.AddPros(pro);
	}

	public BaseProperty GetProperty(){
		return property;
	}

	public long GetStartTime(){
		return startLevTime;
	}

	/// <summary>
	/// Only OPEN or STOP objects below the max level qualify; roleLv does not affect the result
	/// here.
	/// </summary>
	private bool AllowUpgrade(int roleLv){
		if(eState == OPEN || eState == STOP)
			if(!IsMaxLv() ){
				return true;
			}
		return false;
	}
	/// <summary>
	/// Clamps lv down to the max as a side effect, so a level above the max is corrected by this
	/// check.
	/// </summary>
	public bool IsMaxLv(){
		if(lv >=  GetMaxLv()){
			lv = GetMaxLv();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Records the start time and saves through SavePro, so the subclass can persist the UPGRADING
	/// state at once.
	/// </summary>
	public bool StartUpgrade(int roleLv){
		if(AllowUpgrade(roleLv)){
			startLevTime = GameTimer.getTime();
			Debug.Log("start leveup time ========== "+startLevTime);
			eState = UPGRADING;
			SavePro();
			return true;
		}

		return false;
	}

	public void UnLv(){
		lv --;
		UpdateProperty();
		Debug.Log("addlev = "+lv);
		SavePro();
	}
	/// <summary>
	/// Values above GetMaxLv are clamped before the level-up hook runs, so ProcLevup and
	/// UpdateProperty always see a valid level.
	/// </summary>
	public void SetLv(int _lv){
		lv = _lv;
		if(lv > GetMaxLv())
		{
			lv = GetMaxLv();
		}
		ProcLevup();
		UpdateProperty();
		SavePro();
	}
	public void AddLv(){
		lv ++;
		if(lv > GetMaxLv())
		{
			lv = GetMaxLv();
		}
		ProcLevup();

		UpdateProperty();
		SavePro();
	}

	/// <summary>
	/// Each call adds one time unit to useTime. When the total reaches GetLevupNeedTime, the
	/// counter resets, the state becomes UPGRADE and the level rises. SetComplate must then be
	/// called to return to OPEN.
	/// </summary>
	public virtual void UpdateRemainigTime(){
		if(eState == UPGRADING){
			useTime += 1f;
			if(useTime >= GetLevupNeedTime()){
				useTime = 0;
				eState = UPGRADE;
				AddLv();
			}
		}
	}

	public void SetComplate(){
		Debug.Log("setcompletate");
		eState = OPEN;
		startLevTime = 0;
		SavePro();
	}

	public bool UpgradeIsComplate(){
		if(eState == UPGRADE){
			return true;
		}
		return false;
	}

	public bool IsUpgrading(){
		if(eState == UPGRADING){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns false only for CLOSE and WAITOPEN, and IsOpen below gives the same result.
	/// </summary>
	public bool IsActive(){
		if(eState == TRY)
			return true;
		if(eState == CLOSE||eState==WAITOPEN)
			return false;
		return true;
	}

	public void Open(){
		eState = OPEN;
	}

	public bool AllowGet(){
		if(eState == ALLOWGET)
			return true;
		return false;
	}
	public bool IsOpen(){
		if(eState == CLOSE || eState == WAITOPEN){
			return false;
		}
		return true;
	}
	public void Close(){
		eState = CLOSE;
	}

	public int GetState(){
		return eState;
	}

	//等级显示
	public int GetLv(bool isRank = false){
		// A trial (TRY) object shows the player's own level unless a ranking view asks for the
		// stored level.
		if(eState == TRY && !isRank)
		{ 
			if(Singleton<PlayerData>.Instance.selfData != null)
			{
				return Singleton<PlayerData>.Instance.selfData.GetLv();
			}
		}
		return lv;
	}
	//剩余时间
	public int GetRemainigTimes(){
		// When no upgrade is running, it returns the full time for the next level. Otherwise it
		// returns that time minus the elapsed time, floored at 0.
		if(!IsUpgrading()){
			return GetLevupNeedTime();
		}
		if(GetLevupNeedTime() - (int)useTime <= 0){
			return 0;
		}
		return GetLevupNeedTime() - (int)useTime;
	}
	//剩余小时
	public string GetRemainingHour(){
		// Rounds seconds up to whole hours through integer division: 3600 gives 3599/3600+1 = 1,
		// while 3601 gives 2.
		return ((GetRemainigTimes() - 1)/60/60+1).ToString();
	}
	//升级百分比
	public void AddAtkMult(float f){
		currentPro.AddAtkMult(f);
	}
	public void AddDefMult(float f){
		currentPro.AddDefMult(f);
	}
	public void AddHpMult(float f){
		currentPro.AddHpMult(f);
	}
	public void AddMpMult(float f){
		currentPro.AddMpMult(f);
	}
	public virtual int GetHPInit(){
		// In PK games the maximum HP is multiplied by VRENA_HP_SCALE, and GetHPBack divides
		// regeneration by the same scale.
		if(Singleton<GameManager>.Instance.GameType == GameManager.EGameType.PK)
			return (int)(GetProperty().GetHp()*GameConfig.VRENA_HP_SCALE);
		else
			return GetProperty().GetHp();
	}
	public virtual int GetHPCurr(){
		return currentPro.GetHp();
	}
	public virtual int GetMPInit(){
		return GetProperty().GetMp();
	}
   	public int GetMPCurr(){
		return currentPro.GetMp();
	}
	public virtual float GetSpeedCurr(){  
		float speed = currentPro.GetSpeed();  
		return speed;
	}
	public float GetHPBack(){
		if(Singleton<GameManager>.Instance.GameType == GameManager.EGameType.PK)
			return currentPro.GetDefaultReHp()/GameConfig.VRENA_HP_SCALE;
		else
			return currentPro.GetDefaultReHp();
	}
	public float GetMPBack(){
		return currentPro.GetDefaultReMp();
	}
	public float GetVampireBack(){
		return currentPro.GetDefaultVampire();
	}

	public void SetArenaHPCurr(){
		// Scales the current HP to match the PK-scaled maximum from GetHPInit.
		currentPro.SetHp((int)(currentPro.GetHp() * GameConfig.VRENA_HP_SCALE));
	}
	public virtual void KillHp(int damage){
		int hp = currentPro.GetHp() - damage;
		if(hp<0)
			hp = 0;
		currentPro.SetHp(hp);
	}

	public void KillMp(int mp){
		int cmp = currentPro.GetMp() - mp;
		if(cmp<0)
			cmp = 0;
		currentPro.SetMp(cmp);
	}

	public void AddHp(int damage){ 
		int hp = currentPro.GetHp() + damage;
		// Healing is capped at GetHPInit, so in PK mode the cap is the scaled maximum.
		if(hp > GetHPInit())
			hp = GetHPInit();
		currentPro.SetHp(hp);
	}
	public void AddMp(int am){
		// Any gain below 1, including negative amounts, is raised to 1. The result is capped at
		// the unscaled MP maximum.
		if(am<1)
			am = 1;
		int cmp = currentPro.GetMp() + am;
		if(cmp > GetMPInit())
			cmp = GetMPInit();
		currentPro.SetMp(cmp);
	}

	//ATK等倍数加
	public  int GetATKCurr(){
		int atk = currentPro.GetAtk();
		float atkm = currentPro.GetAtkMult();
		// A multiplier at or below 0 acts as a reduction and a positive one as a direct factor.
		// With atk 100, -0.2 gives 100-20 = 80, 0 gives 100 and 1.5 gives 150. GetDEFCurr below
		// uses the same rule.
		if(atkm<=0)
		{
			return (int)(atk + atk * atkm);
		}
		else{ 
			return (int)(atk * atkm);
		}
	}

	public  int GetDEFCurr(){
		int def = currentPro.GetDef();
		float defm = currentPro.GetDefMult();
		if(defm <= 0)
		{
			return (int)(def + def * defm);
		}
		else
		{
			return 	(int)(def * defm);
		}

	}
	//计算伤害
	public float GetCritDamage(){
		return currentPro.GetCrit();
	}

	public bool isCrit(){
		float ran = Random.Range(0f,1f);
		if(ran<currentPro.GetCritOdds())
			return true;
		return false;
	}

	public bool isBlock(){
		float  ran = Random.Range(0f,1f);
		if(ran < currentPro.GetBlock())
		    return true;
		return false;
	}

	public float GetAccuracy(){
		return currentPro.GetAccuracy();
	}
	//只和闪避比较
	public bool isHit(float acc){ 
		// Random.Range on floats can return both 0 and 1, so a val above 1 always hits and a val
		// at or below 0 never does.
		float val = acc - currentPro.GetDodge();
		//暂时命中=准确 - 敏捷 ， 生物准确150 主角敏捷5 主角90%命中
		float ran = Random.Range(0f,1f);
		if(ran < val){
		  	return true;
		}
		  
		return false;
	}
	public  ControllerBase.TriggerState  GetSkillTrigger(string skillName)
	{  
		
		// The stun roll comes first. Only if it fails is the skill's own trigger state used, which
		// needs a subclass override of GetASkillConfig because the base one returns null.
		float val = currentPro.GetVertigo();
		
 		float ran = Random.Range(0f,1f);

		if(ran < val)
			return  ControllerBase.TriggerState.Vertigo;
		else
			return  GetASkillConfig(skillName).GetTriggerState();
	}
	//状态相关

	public virtual bool isCanBlock(){
		return true;
	}
	public virtual bool isCanVertigo(){
		return true;
	}
	public virtual bool isCanFly(){
		return true;
	}
	public virtual bool isCanDown(){
		return true;
	}
	public virtual bool isCanBack(){
		return true;
	}
	public virtual float GetMinRange(){
		return 2.5f;
	}
	public virtual float GetMaxRange(){
		return 3.2f;
	}
	public virtual float GetWeight(){
		return 1f;//调整了英雄的倍率
	}
	public virtual float GetZoom(){
		return 1;
	}
	public virtual float GetInterval(){
		return 1;
	}
	public virtual string GetAI(){
		return string.Empty;
	}
	public virtual string GetPortrait(){
		return string.Empty;
	}
	public virtual float GetBackResistance(){
		return 0;
	}
	public virtual float GetSkillAdd(string skillName){
		return 0;
	}
	public virtual float GetVertigoTime(string skillName){
		return GetASkillConfig(skillName).VertigoTime;
	}
	public virtual ActiveSkillConfig GetASkillConfig(string skillName){
		return null;
	}
	public virtual StateConfig GetStateConfig(string skillName,ControllerBase.AttackStage stage)
	{
		
		return null;
	}
}
