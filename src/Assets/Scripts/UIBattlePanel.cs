/*
 * Drives the battle chapter screen: choosing a chapter, then a level, then starting, sweeping or
 * resetting that level. Init sets up the avatar, the map buttons and the chapter arrow. Init2, or
 * Init with a level id, also turns the level id stored in GameManager into a map index and a
 * difficulty, then calls ShowMap. procTouchUp handles taps by GameObject name: level taps call
 * ShowLevel, which stores StartGameInfo, and the challenge, sweep, reset, rank and reward cases
 * all act on that stored level. mapIndex is 1-based, while ShowMap takes a 0-based index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIBattlePanel : ButtonInterface
{
	public Transform Map1Btn;
	/**关卡显示最大个数*/
	private int LevelIndex = 10, HardLevelIndex = 2;
	/**重置关卡进入次数消耗钻石数组*/
	private int[] ResetMapCountDaimond = new int[]{20, 50, 50, 100, 100, 200, 200, 400};
	//关卡
	public Transform Level1;
	public Transform ChallengesBtn;
	public Transform ChangeSkillBtn;
	public Transform ChangeSkillObject;

	public GameObject[] MapBtns;
	public GameObject[] Maps;
	public GameObject MapShows;
	public GameObject MapLevelBtns;

	public UISprite BattleHardLevelBtn;
	public UISprite BattleLevelBtn;

	public Transform PlayerMan;
	public Transform PlayerGril;
	public Transform BattleLevelArrow;
	public Transform BattleArrow;
	public UILabel DiamondLabel;
	public UILabel GoldLabel;

	/// <summary>
	/// ShowMap checks this again and turns it off when hard mode is not open for the shown map.
	/// </summary>
	private bool isHard = false;
	/// <summary>
	/// Set only by ShowLevel; the sweep, challenge, reset, rank and reward cases dereference it, so
	/// a level must be selected before those buttons are used.
	/// </summary>
	private LevelInfo StartGameInfo;
	/**地图索引*/
	private int mapIndex;
	/**返回Action*/
	private Action backAction;
	/**地图名称列表*/
	private List<string> mapNames;
	/**重置次数*/
	private int BuyCount;
	/**当前关卡*/
	private LevelInfo currentLevel;

	public GameObject mopup;
	public UILevelRankList LevelRankList;

	/// <summary>
	/// Set only by the Init overload that takes a level id. It skips the battle music, makes
	/// BackBtn destroy this panel instead of calling backAction, and makes the level-details back
	/// button also call backAction.
	/// </summary>
	private bool isClipTo = false;
	Transform currentPlayer;

	private bool isGuide;
	private bool isSkillGuide;

	/**用户关卡选择*/
	public void Init(int mapId,int levId,Action cb)
	{
		// Must be set before Init2, because Init reads it to decide whether to play the music.
		isClipTo = true;
		Singleton<GameManager>.Instance.LvlID = levId;
		Init2(cb);
		ShowLevel(Singleton<PlayerData>.Instance.GetlevelById(levId), null);
	
	
	}

	public void Init(Action back)
	{
		// Both avatars are hidden first, so only the one matching the player's gender is shown.
		ChangeSkillObject.gameObject.SetActive(false);
		PlayerMan.gameObject.SetActive(false);
		PlayerGril.gameObject.SetActive(false);
		if(Singleton<PlayerData>.Instance.selfData.IsMan())
		{
			currentPlayer =	PlayerMan;
		}
		else
		{
			currentPlayer =	PlayerGril;
		}
		currentPlayer.gameObject.SetActive(true);

		if( !isClipTo )
		{
			AudioTools.instance.GetAudioManager().PlaySE("Battle",0f);
		}
		mapNames = GameDB.GetMapNames();
		MapLevelBtns.SetActive(false);
		for (int i = 0, length = MapBtns.Length; i < length; i++)
		{
			// Map ids start at 1, so button i gets the first level of map i + 1.
			MapBtns[i].GetComponent<BattleMapBtn>().Init(Singleton<PlayerData>.Instance.GetFirstLevelByMap(i + 1));
		}
		OpenNoviceGuide();
		backAction = back;
		SetGoldLabel();


		SetBattleArrow();
	}

	private void SetBattleArrow()
	{
		// Walks the maps in order and stops at the first one whose first normal level is inactive
		// or needs a higher role level. If maps 1 to 3 pass and map 4 fails, index is 2 and the
		// arrow sits on MapBtns[2]. If map 1 fails, index stays 0.
		int index = 0;
		for (int i = 0; i < GameConfig.MAP_COUNT; i++ )
		{
            LevelInfo ins = Singleton<PlayerData>.Instance.GetLevelByMap(i + 1, LevelType.NORMAL)[0];
			if (ins.IsActive() && Singleton<PlayerData>.Instance.selfData.GetLv() >= ins.NeedRoleLv())
			{
				index = i;
			}
			else { break; }
		}
		BattleArrow.gameObject.SetActive(true);
		BattleArrow.SetParent(MapBtns[index].transform,false);
		BattleArrow.localPosition = new Vector3(0 , 20);
	}

	public void Init2(Action back)
	{
		FSM.GetCrtID = FSMStateID.BattlePanel;
		Init(back);
		// The fallback below steps back exactly one id from the stored level id.
		LevelInfo info = new LevelInfo(Singleton<GameManager>.Instance.LvlID);
		/**如果点击未激活的关卡，会自动选择当前比选中关卡小一级的关卡，*/
		if (Singleton<PlayerData>.Instance.GetlevelById(Singleton<GameManager>.Instance.LvlID).GetState() == 0 || info.NeedRoleLv() > Singleton<PlayerData>.Instance.selfData.GetLv() )
		{
			Singleton<GameManager>.Instance.LvlID -= 1;
			info = new LevelInfo(Singleton<GameManager>.Instance.LvlID);
		}
		mapIndex = info.GetMapID();
		Debug.Log("LEVEID = " + Singleton<GameManager>.Instance.LvlID);
		// Ids above 1000 are treated as hard levels, whose map ids are 100 higher than the normal
		// ones. If hard mode is not open for that map, the id is moved back into the normal range.
		if (Singleton<GameManager>.Instance.LvlID > 1000)
		{
			mapIndex = mapIndex - 100;
			if( Singleton<PlayerData>.Instance.CheckMapIsOpenHard(mapIndex))
			{
				isHard = true;
			}
			else
			{
				isHard = false;
				Singleton<GameManager>.Instance.LvlID -= 1000;
			}
		}
		// The clamp keeps Maps[mapIndex - 1] and mapNames[mapIndex - 1] in range.
		if (mapIndex > GameConfig.MAP_COUNT)
		{
			mapIndex = GameConfig.MAP_COUNT;
		}
		ShowMap(mapIndex - 1);
	}

	private void ShowLevel(LevelInfo inf, Transform tf)
	{
		// Restores every boss icon first, so that SetPlayManPos can hide only the one under the
		// avatar.
		Maps[mapIndex - 1].GetComponent<UIBattlePanelMap>().SetBossIcon();
		StartGameInfo = inf;
		// Clearing the stored id makes the next ShowMap place the avatar from map progress instead
		// of from a given level.
		Singleton<GameManager>.Instance.LvlID = 0;
		int id = (StartGameInfo.GetMapID() - 1) * 10 + StartGameInfo.GetLevelID();
		if( isHard )
		{
			id = (StartGameInfo.GetMapID() - 101) * 10 + StartGameInfo.GetLevelID();
		}
		int index = isHard ? HardLevelIndex : LevelIndex;
		if (!StartGameInfo.IsActive())
		{
			TipTools.ShowTip("无法挑战，请挑战当前关卡。", 1f);
		}
		else
		{
			// Shows the level arrow while the level whose id is the map id times ten is not yet
			// open; for map 3 that is level 30.
			BattleLevelArrow.gameObject.SetActive( !Singleton<PlayerData>.Instance.GetlevelById(inf.GetMapID() * 10).IsOpen());
			if( tf != null){
				SetPlayManPos(tf);
		}

			MapShows.SetActive(true);
			MapShows.GetComponent<MapShow>().Init(StartGameInfo);
			OpenSkillNoviceGuide();
		}
	}

	/**刷新钻石和金币显示*/
	private void SetGoldLabel()
	{
		DiamondLabel.text = Singleton<PlayerData>.Instance.GetDaimond().ToString();
		GoldLabel.text = Singleton<PlayerData>.Instance.GetGold().ToString();
	}

	/**按钮响应*/
	public override void procTouchUp(GameObject n)
	{
		switch (n.name)
		{
			case "DiamondAddBtn":
				GameObject obj = ResourceLoader.CreateCommonObj("RechargeStorePanel",base.transform.parent);
				obj.GetComponent<UIRechargeStorePanel>().Init(SetGoldLabel,true);
				break;
			case "GoldAddBtn":
				PrefabManager.instance.CreateObject("DiamondToGold",base.transform.parent).GetComponent<UIDiamondToGold>().Init(SetGoldLabel);
				Debug.Log("购买金币");
				break;
			case "Map1":
			case "Map2":
			case "Map3":
			case "Map4":
			case "Map5":
            case "Map6":
            case "Map7":
            case "Map8":
            case "Map9":
				// "Map3" yields 3, so ShowMap(2) runs. mapIndex is updated even when the map is
				// closed.
				mapIndex = int.Parse(n.name.Substring(3));
				if( MapBtns[mapIndex - 1].GetComponent<BattleMapBtn>().MapIsOpen() )
				{
					ShowMap(mapIndex - 1);
				}
				else{
					TipTools.ShowTip("关卡未开启",1f);
				}
				break;
			case "Level1":
			case "Level2":
			case "Level3":
			case "Level4":
			case "Level5":
			case "Level6":
			case "Level7":
			case "Level8":
			case "Level9":
			case "Level10":
				{
					if (isGuide) 
					{
						// During the guide, the highlight moves from the level buttons to the
						// challenge button.
						NoviceGuide.ClearHightLight();
						NoviceGuide.SetHightLight(ChallengesBtn, "开始挑战吧！", -1, true);
					}
					ShowLevel(n.GetComponent<BattleMapBtn>().GetInfo(), n.transform);
				}
				break;
			case "BackBtn":
				AudioTools.instance.GetAudioManager().StopSE("Battle");
				if( isClipTo ){
					Destroy(gameObject);
				}
				else if (backAction != null)
				{
					backAction();
				}
				break;
			case "ThreeStarsBtn":
				// The checks run in order: VIP, three stars, power, then remaining count. A sweep
				// ticket is used only after all of them pass, and the details view is swapped for
				// the sweep view only when UseMopup succeeds.
				if( !Singleton<PlayerData>.Instance.MopUp() )
				{
					TipTools.ShowTip("升级VIP，开启扫荡功能。",1f);
					return;
				}
				if (StartGameInfo.GetStar() < 3)
				{
					TipTools.ShowTip("必须获得三星才能扫荡", 1f);
					return;
				}
				if (Singleton<PlayerData>.Instance.GetPowerInfo().GetPower() < StartGameInfo.GetEnergy())
				{
					TipTools.ShowTip("体力不足。", 1f);
					return;
				}
				if (StartGameInfo.GetRemaingRushCount() <= 0)
				{
					TipTools.ShowTip("已达到今日最搞挑战次数", 1f);
					return;
				}
				if (Singleton<PlayerData>.Instance.UseMopup(1))
				{
					MapShows.SetActive(false);
					mopup.SetActive(true);
					mopup.GetComponent<MopupUI>().Init(StartGameInfo, MopupBack);
				}
				else
				{
					TipTools.ShowTip("扫荡券不足", 2f);
				}
				Debug.Log("三星扫荡");
				break;
			case "SkillChange":
				{	//首次打开技能换装界面引导
					if (isSkillGuide)
					{
						ChangeSkillObject.gameObject.SetActive(true);
						NoviceGuide.ClearHightLight();
						NoviceGuide.SetHightLight(ChangeSkillObject, "手动拖拽已有技能到装备栏即可上阵新技能", 5, true);
					}
					PrefabManager.instance.CreateObject("ArenaSkillPanel", transform).GetComponent<UIArenaSkillPanel>().Init(Singleton<PlayerData>.Instance.GetBattleUsedSkillList(), ChangeSkillBackAction);
				}
				break;
			case "ChangeSkillObject":
				ChangeSkillObject.gameObject.SetActive(false);
				NoviceGuide.ClearHightLight();
				NoviceGuide.NoviceGuideGameObject.SetActive(false);
				break;
			case "ChallengesBtn":	//挑战按钮
				// The level id is stored before power and count are checked, so it stays set even
				// when no load happens.
				Singleton<GameManager>.Instance.SetLvlID(StartGameInfo.GetId());
				if (isGuide) EndNoviceGuide();
				if (Singleton<PlayerData>.Instance.GetPowerInfo().GetPower() < StartGameInfo.GetEnergy())
				{
					TipTools.ShowTip("体力不足。", 1f);
				}
				else if (StartGameInfo.GetRemaingRushCount() <= 0)
				{
					TipTools.ShowTip("已达到今日最搞挑战次数", 1f);
				}
				else
				{
					UILoading.LoadingTo("GameScene2D", 0, null);
				}
				break;
			case "BuyCountsBtn":
				BuyCount = StartGameInfo.GetRefreshCount();
				// Allows a reset while the refresh count does not exceed the VIP level; VIP 2
				// allows resets at counts 0, 1 and 2.
				if ((BuyCount) > Singleton<PlayerData>.Instance.GetVip())
				{
					TipTools.ShowTip("刷新次数不足，购买VIP提升次数", 1f);
				}
				else
				{
					int index = BuyCount >= (ResetMapCountDaimond.Length - 1) ? (ResetMapCountDaimond.Length - 1) : BuyCount;
					TipTools.ShowDailog(string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("重置关卡进入次数需要花费{0}钻石，\n是否继续？(今日已重置{1}次)"), GameConfig.GetDaimond(ResetMapCountDaimond[index]),BuyCount), true, BuyCountsSure, BuyCountsNo, null,true);
				}
				break;
			case "MapShowsBackBtn":	//关卡详情返回
				if (isClipTo)
				{
					if (backAction != null) backAction();
				}
				SetGoldLabel();
				MapShows.SetActive(false);
				break;
			case "BattleHardLevelBtn":	//精英关按钮
				if( Singleton<PlayerData>.Instance.CheckMapIsOpenHard(mapIndex)  )
				{
					// The "BtnBG2" sprite marks the selected tab, so a second tap on the hard tab
					// does nothing.
					if( BattleHardLevelBtn.spriteName == "BtnBG2") return;
					isHard = true;
					BattleHardLevelBtn.spriteName = "BtnBG2";
					BattleLevelBtn.spriteName = "EquipBtn";
					ShowMap(mapIndex - 1);
				}
				else{
					TipTools.ShowTip("通关普通关后才能挑战精英关！",1f);
				}
				break;
			case "BattleLevelBtn":	//普通关按钮
				// A hard tab showing "EquipBtn" means normal mode is already selected.
				if( BattleHardLevelBtn.spriteName == "EquipBtn") return;
				isHard = false;
				BattleHardLevelBtn.spriteName = "EquipBtn";
				BattleLevelBtn.spriteName = "BtnBG2";
				ShowMap(mapIndex - 1);
				break;
			case "RankBtn":
				ShowLoading.Soon();
				// The request is asynchronous; GetRankRes clears the loading indicator and shows
				// the list.
				Singleton<BatNet>.Instance.GetPassRank(GetRankRes,StartGameInfo.GetId());
				break;
			case "CloseLevelRank" :
				LevelRankList.gameObject.SetActive(false);
				break;
			case "ReceiveBtn":
				// Marks the reward as received and adds the diamonds locally, then saves both the
				// levels and the player data.
				Singleton<PlayerData>.Instance.GetlevelById(StartGameInfo.GetId()).SetIsReceive(1);
				Singleton<PlayerData>.Instance.AddDaimond(LevelRankList.GetDiamond());
				Singleton<BatNet>.Instance.SaveLevels();
				Singleton<BatNet>.Instance.SavePlayerData();
				LevelRankList.ReceiveBtn.SetActive(false);
				break;
		}
	}

	void GetRankRes(ResponsePackage res)
	{
		ShowLoading.Reset();
		TipTools.DisMaskLoading();
		LevelRankData data = res.GetResData<LevelRankData>();
		LevelRankList.gameObject.SetActive(true);
		// The receive button is enabled only when the level's reward has not been claimed.
		LevelRankList.Init(data,StartGameInfo.GetIsReceive() == 0);
	}

	/// <summary>
	/// Runs when the sweep view closes, rebuilding the details so that the new counts show.
	/// </summary>
	void MopupBack()
	{
		MapShows.SetActive(true);
		MapShows.GetComponent<MapShow>().Init(StartGameInfo);
	}

	/// <summary>
	/// 显示游戏关卡地图
	/// </summary>
	/// <param name="index">地图索引</param>
	private void ShowMap(int index)
	{
		BattleArrow.gameObject.SetActive(false);

		//判断是否已经开启了精英关卡
		if( isHard )
		{
			// Hard mode stays on only if the map being shown, id index + 1, has its hard levels
			// open.
			isHard = Singleton<PlayerData>.Instance.CheckMapIsOpenHard(index + 1);
		}
		for (int i = 0; i < Maps.Length; i++)
		{
			Maps[i].SetActive(i == index);
		}
		if(isHard)
		{
			Debug.Log ("idnex ============== " + index);
			BattleHardLevelBtn.spriteName = "BtnBG2";
			BattleLevelBtn.spriteName = "EquipBtn";
			// Hard levels are looked up with map id index + 101.
			Maps[index].GetComponent<UIBattlePanelMap>().Init(Singleton<PlayerData>.Instance.GetLevelByMap(index + 101, LevelType.HARD), HideMap, isHard);		
		}
		else{
			BattleHardLevelBtn.spriteName = "EquipBtn";
			BattleLevelBtn.spriteName = "BtnBG2";
			Maps[index].GetComponent<UIBattlePanelMap>().Init(Singleton<PlayerData>.Instance.GetLevelByMap(index + 1, LevelType.NORMAL), HideMap, isHard);
		}
		if (isGuide) 
		{
			NoviceGuide.ClearHightLight();
			NoviceGuide.SetHightLight(Level1, "选择关卡副本", -1, true);
		}
		
		/**修改该章节标题为该章节名*/
		Maps[index].GetComponent<UIBattlePanelMap>().TitleLabel.SetText(mapNames[mapIndex-1]);
		UIBattlePanelMap theMap = Maps[index].GetComponent<UIBattlePanelMap>();
		// With no stored level id, placement follows progress. If level 1 is locked, both markers
		// are hidden. If only level 2 is locked, the arrow goes on level 1. If level 10 has stars,
		// the avatar goes on level 10. Otherwise, with levels 1 to 4 active, LastOpen is 3, the
		// arrow goes on Levels[3] and the avatar on Levels[2].
		if( Singleton<GameManager>.Instance.LvlID == 0 )
		{
			if( !theMap.Levels[0].GetInfo().IsActive() ) 
			{
				currentPlayer.gameObject.SetActive(false);
				BattleLevelArrow.gameObject.SetActive(false);
			}
			else if( !theMap.Levels[1].GetInfo().IsActive() )
			{
				currentPlayer.gameObject.SetActive(false);
				SetArrowPos(theMap.Levels[0].transform);
			}
			else if( theMap.Levels[9].GetInfo().GetStar() != 0 )
			{
				BattleLevelArrow.gameObject.SetActive(false);
				SetPlayManPos(theMap.Levels[9].transform);
			}
			else{
				SetArrowPos(theMap.Levels[theMap.LastOpen()].transform);
				SetPlayManPos(theMap.Levels[theMap.LastOpen() - 1].transform);
			}
		}
		else
		{
			LevelInfo info = new LevelInfo( Singleton<GameManager>.Instance.LvlID );
			BattleLevelArrow.gameObject.SetActive(false);
			// The arrow is shown only when the given level is not the last in its map. The avatar
			// goes on that level, and the stored id is then cleared.
			if( info.GetLevelID() < GameConfig.MAP_LEVEL_COUNT )
			{
				BattleLevelArrow.gameObject.SetActive(true);
				SetArrowPos(theMap.Levels[theMap.LastOpen()].transform);
			}
			SetPlayManPos(theMap.Levels[info.GetLevelID() - 1].transform);
			Singleton<GameManager>.Instance.LvlID = 0;
		}
		MapLevelBtns.SetActive(true);
	
	}

	//购买关卡进入次数
	private void BuyCountsSure()
	{
		// Uses the same clamp as the confirmation dialog, so the price charged matches the price
		// shown.
		int index = BuyCount >= (ResetMapCountDaimond.Length - 1) ? (ResetMapCountDaimond.Length - 1) : BuyCount;
		if (Singleton<PlayerData>.Instance.UseDaimond(GameConfig.GetDaimond(ResetMapCountDaimond[index])))
		{
			TipTools.ShowTip("关卡挑战次数重置成功!", 2f);
			// After paying, the refresh count goes up and the rush count is reset, so the next
			// reset is priced from the next table entry.
			StartGameInfo.AddRefreshCount();
			StartGameInfo.ResetRushCount();
			MapShows.GetComponent<MapShow>().Init(StartGameInfo);
		}
		else
		{
			TipTools.ShowDailog("钻石不足，请充值钻石!",true,SureBuyDaimond,CancelBuy,null,true);
		}
	}
	private void SureBuyDaimond()
	{
		GameObject obj = ResourceLoader.CreateCommonObj("RechargeStorePanel",transform.parent);
		obj.GetComponent<UIRechargeStorePanel>().Init(SetGoldLabel,true);
	}
	private void CancelBuy()
	{
	}

	private void BuyCountsNo()
	{
		Debug.Log("购买取消");
	}

	private void SetArrowPos(Transform tf)
	{
		// Reparents the arrow and zeroes its local position so it sits on the given level button.
		BattleLevelArrow.gameObject.SetActive(true);
		BattleLevelArrow.transform.parent = tf;
		BattleLevelArrow.transform.localPosition = Vector3.zero;

	}

	private void SetPlayManPos(Transform tf)
	{
		currentPlayer.gameObject.SetActive(true);
	
		currentPlayer.parent = tf;
		currentPlayer.transform.localPosition = Vector3.zero;
		// Hides the boss icon under the avatar, and hides the arrow when it shares the avatar's
		// button.
		tf.GetComponent<BattleMapBtn>().SetBossIcon(false);

		if(BattleLevelArrow.gameObject.activeSelf)
		{
			if(BattleLevelArrow.parent == currentPlayer.parent)
			{
				BattleLevelArrow.gameObject.SetActive(false);
			}
			else
			{
				BattleLevelArrow.gameObject.SetActive(true);
			}
		}

	}

	private void ChangeSkillBackAction(List<int> list)
	{
		// The ids are joined only for the log, so [3, 12] prints "312".
		string skillId = string.Empty;
		for (int i = 0; i < list.Count; i++)
		{
			skillId += list[i].ToString();
		}
		Singleton<PlayerData>.Instance.SetBattleUsedSkillList(list);
		Debug.Log("挑战关卡使用SkillID：" + skillId);
		if (isSkillGuide)
		{
			EndSkillNoviceGuide();
		}
	}

	private void HideMap()
	{
		BattleArrow.gameObject.SetActive(true);

		MapLevelBtns.SetActive(false);
	}

	public void OpenNoviceGuide()
	{
		if (Singleton<PlayerData>.Instance.NeedGuide(GuideIndex.Battle))
		{
			isGuide = true;
			// Guide step one: highlight the first map. Tapping a map and then a level moves the
			// highlight on, and ChallengesBtn ends it.
			NoviceGuide.SetHightLight(Map1Btn  ,"选择章节副本", -1, true);
		}
	}

	public void EndNoviceGuide()
	{
		isGuide = false;
		NoviceGuide.ClearHightLight();
		NoviceGuide.NoviceGuideGameObject.SetActive(false);
		Singleton<PlayerData>.Instance.CloseGuide(GuideIndex.Battle);
	}

	public void OpenSkillNoviceGuide()
	{
		if (Singleton<PlayerData>.Instance.NeedGuide(GuideIndex.BattleSkill))
		{
			List<int> list = Singleton<PlayerData>.Instance.GetBattleUsedSkillList();
			// Counts the non-zero skill slots. With more than two, the entry at cnt - 1 of the
			// returned list is set to 0: [5, 7, 9, 0] becomes [5, 7, 0, 0].
			int cnt = 0;
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != 0)
				{
					cnt++;
				}
			}
			if (cnt > 2)
			{
				list[cnt - 1] = 0;
				isSkillGuide = true;
				NoviceGuide.SetHightLight(ChangeSkillBtn, "点击进入技能装备界面", -1, true);
			}
		}
	}

	public void EndSkillNoviceGuide()
	{
		isSkillGuide = false;
		NoviceGuide.ClearHightLight();
		NoviceGuide.NoviceGuideGameObject.SetActive(false);
		Singleton<PlayerData>.Instance.CloseGuide(GuideIndex.BattleSkill);
	}
}
