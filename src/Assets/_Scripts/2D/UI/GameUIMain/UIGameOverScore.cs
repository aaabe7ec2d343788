/*
 * Builds the level-cleared screen. Init spends the level's energy and updates task counters by
 * level type. It records the stars, unlocks the next level, grants gold, kills and reward items,
 * then saves. It also counts how many normal levels in a row from the first are starred
 * (merIndex). Next it shows either the result summary (ShowInit) or the mercenary-puzzle panel,
 * whose Close button grants the reward mercenary once merIndex is high enough and then shows the
 * summary. A rank query may upload the clear time, and a delayed guide button can jump to the
 * WorldMap scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIGameOverScore : ButtonInterface {
    #region Common

    public UILabel MaxHurtLabel;
    public UILabel MaxAtkCountsLabel;
    public UILabel GetGoldLabel;  
    public UILabel KillsCountsLabel;    
    public UILabel SurplusEnergyLabel;
    public GameObject WomanPlayerImg;
    public GameObject ManPlayerImg;   
    public UISprite ScoreStar;
    public Stars MyStars;

    public Transform Items;
    public UIGrid ItemsGrid;

    public Btn SureBtn;
    public Btn AgainBtn;
    public GameObject NextBtn;

    private LevelInfo info;

    #endregion

    #region 宝箱
    public BoxPanel SetBoxPanel;
    #endregion

    #region 三星噢
    public UILabel[] ThreeStarLabels;
    public GameObject[] ThreeStarRight;
    #endregion

    #region 佣兵碎片
    public GameObject GuideObject;
    public UIMerPuzzlePanel MerPuzzlePanel;
    #endregion

    #region Int

    private int star;
    private int maxHurt;
    private int maxAtk;
    private int killCounts;
    private float hp;
    private int merIndex;
    private int usetime;

    #endregion 

    #region Bool
    private bool isShow;
    #endregion

    public void Init(int star, int maxHurt, int maxAtk, int killCounts, float hp, int usetime)
    {
        this.star = star;
        this.maxHurt = maxHurt;
        this.maxAtk = maxAtk;
        this.killCounts = killCounts;
        this.hp = hp;
        this.usetime = usetime;

        //消耗体力
        info = Singleton<PlayerData>.Instance.GetlevelById(Singleton<GameManager>.Instance.LvlID);
        // Energy is spent on each Init call for the level identified by the game manager's LvlID.
        Singleton<PlayerData>.Instance.GetPowerInfo().UsePower(info.GetEnergy());
        if (info.GetLevelType() == LevelType.TEAM)
        {
            //任务
            NextBtn.gameObject.SetActive(false);
            // The team count is set at this offset index and read back from the same index. When
            // it reads zero, the Again button is hidden.
            Singleton<PlayerData>.Instance.SetTeamBatCount(info.GetMapID() - 201);
            if (Singleton<PlayerData>.Instance.GetTeamBatCount()[info.GetMapID() - 201] == 0)
            {
                AgainBtn.gameObject.SetActive(false);
            }
            Singleton<PlayerData>.Instance.AddTaskCondition(13, 1);
        }
        if (info.GetLevelType() == LevelType.NORMAL)
        {
            //任务
            Singleton<PlayerData>.Instance.AddTaskCondition(16, 1);
        }
        else if (info.GetLevelType() == LevelType.HARD)
        {
            // Only hard levels add to the rush count, before their task counter is raised.
            info.AddRushCount();
            //任务
            Singleton<PlayerData>.Instance.AddTaskCondition(17, 1);
        }

        // The HP value is cut to two decimals, e.g. 87.456 becomes 8745 and then 87.45, giving
        // "87.45%".
        SurplusEnergyLabel.text = (int)(hp * 100) / 100f + "%";
        // This must be read before SetStar overwrites the stored star. A level with no stars yet
        // counts as a first win.
        bool IsFirstWin = info.GetStar() == 0;
        info.SetStar(star);
        //开启下一个关卡
        Singleton<PlayerData>.Instance.OpenNextLevel(Singleton<GameManager>.Instance.LvlID, info.GetLevelType());
        // The level with the next id is looked up. If none exists, or the player's level is below
        // its requirement, flag stays false and the Next button is disabled and greyed.
        LevelInfo li = Singleton<PlayerData>.Instance.GetlevelById(Singleton<GameManager>.Instance.LvlID + 1);
        bool flag = false;
        if (li != null)
        {
            if (Singleton<PlayerData>.Instance.selfData.GetLv() >= li.NeedRoleLv())
            {
                flag = true;
            }
        }
        NextBtn.GetComponent<BoxCollider>().enabled = flag;
        GreyUIController.GetInstance().ChangeObjectsToGray(NextBtn, !flag, GreyUIController.AtlasName.GameScene);
        //添加奖励
        GetGoldLabel.text = info.GetGoldReward().ToString();
        Singleton<PlayerData>.Instance.AddGold(info.GetGoldReward());
        //跟新击杀数
        Singleton<PlayerData>.Instance.AddKillCount(killCounts);
        //删除子物体
        DelLevelRewardItems();
        //添加奖励物品
        List<ItemInfo> iil = info.GetGameAward();
        // DelLevelRewardItems has just removed the earlier items, so repeated Init calls show only
        // this level's awards.
        for (int i = 0; i < iil.Count; i++)
        {
            GameObject rewardItem = ResourceLoader.CreateCommonObj("LevelRewardItem", Items);
            rewardItem.SetActive(true);
            rewardItem.GetComponent<LevelRewardItem>().Init(iil[i]);
        }
        //保存
        Singleton<BatNet>.Instance.SavePlayerData();
        Singleton<BatNet>.Instance.SaveAllItem();
        //排列
        ItemsGrid.Reposition();

        #region 记录第几个碎片
        // Normal levels of maps 1 to 4 are joined in order into one list for the puzzle count.
        List<LevelInfo> allLevel = new List<LevelInfo>();
        for (int i = 1; i <= 4; i++)
        {
            List<LevelInfo> oneMapLevels = Singleton<PlayerData>.Instance.GetLevelByMap(i, LevelType.NORMAL);
            for (int j = 0; j < oneMapLevels.Count; j++)
            {
                allLevel.Add(oneMapLevels[j]);
            }
        }
        // merIndex counts starred levels from the start of the list and stops at the first
        // unstarred one. For example, stars 3, 2, 0, 1 give 2.
        merIndex = 0;
        for (int i = 0; i < allLevel.Count; i++)
        {
            if (allLevel[i].GetStar() > 0)
            {
                merIndex++;
            }
            else
            {
                break;
            }
        }

        #endregion

        // The puzzle panel is skipped once the puzzle flag is set, and for team and world levels.
        // Those cases go straight to the summary.
        if (Singleton<PlayerData>.Instance.GetMerPuzzle() || info.GetLevelType() == LevelType.TEAM || info.GetLevelType() == LevelType.WORLD)
        {
            ShowInit();
        }
        else
        {
            MerPuzzlePanel.gameObject.SetActive(true);
            MerPuzzlePanel.Init(merIndex, IsFirstWin);
        }

        //排行榜
        if (info.GetLevelType() == LevelType.NORMAL || info.GetLevelType() == LevelType.HARD)
        {
            // Only normal and hard levels query the rank, and GetRankRes handles the reply.
            Singleton<BatNet>.Instance.GetPassRank(GetRankRes, info.GetId());
        }
    }

    private void GetRankRes(ResponsePackage res)
    {
        LevelRankData data = res.GetResData<LevelRankData>();
        // When the reply's currNum is 0, the clear time is uploaded with the player's icon name.
        if (data.currNum == 0)
        {
            Singleton<BatNet>.Instance.UpPass(info.GetId(), "PlayerIcon" + Singleton<PlayerData>.Instance.GetPlayerIconID(), usetime);
        }
    }

    private void ShowInit()
    {
        GuideObject.SetActive(false);

        //评星
        MyStars.Init(star);
        // The star count picks the sprite, e.g. 2 gives "ScoreStar2". MakePixelPerfect then sizes
        // it to that sprite.
        ScoreStar.spriteName = "ScoreStar" + star;
        ScoreStar.MakePixelPerfect();

        bool isMan = Singleton<PlayerData>.Instance.selfData.IsMan();
        WomanPlayerImg.SetActive(!isMan);
        ManPlayerImg.SetActive(isMan);

        MaxHurtLabel.text = maxHurt.ToString();
        MaxAtkCountsLabel.text = maxAtk.ToString();
        KillsCountsLabel.text = killCounts.ToString();

        //是否有宝箱
        TreasureInfo ti = Singleton<PlayerData>.Instance.AddChestBox();
        // AddChestBox returning null means there is no chest to show, so the box panel stays
        // hidden.
        if (ti == null)
        {
            SetBoxPanel.gameObject.SetActive(false);
        }
        else
        {
            SetBoxPanel.gameObject.SetActive(true);
            SetBoxPanel.Init(ti);
        }

        //新手指引到充值界面的指引
        if (Singleton<GameManager>.Instance.LvlID >= 4)
        {
            // The recharge guide is considered only from LvlID 4 onward.
            OpenNoviceGuide();
        }
    }

    /// <summary>
    /// 设置按钮的碰撞触发
    /// </summary>
    /// <param name="bin"></param>
    public void SetBtnBin(GameObject bin)
    {
        SureBtn.bin = bin;
        AgainBtn.bin = bin;
    }

    /// <summary>
    /// 设置三星是否获得
    /// </summary>
    /// <param name="star1"></param>
    /// <param name="star2"></param>
    /// <param name="star3"></param>
    public void SetThreeStar(bool star1, bool star2, bool star3)
    {
        // Each flag picks the yes or no colour for its label and shows or hides its tick. Both
        // arrays need at least three entries.
        ThreeStarLabels[0].color = star1 ? Utils.ParseColorType(Utils.UIColorType.ThreeStarYes) : Utils.ParseColorType(Utils.UIColorType.ThreeStarNo);
        ThreeStarLabels[1].color = star2 ? Utils.ParseColorType(Utils.UIColorType.ThreeStarYes) : Utils.ParseColorType(Utils.UIColorType.ThreeStarNo);
        ThreeStarLabels[2].color = star3 ? Utils.ParseColorType(Utils.UIColorType.ThreeStarYes) : Utils.ParseColorType(Utils.UIColorType.ThreeStarNo);

        ThreeStarRight[0].SetActive(star1);
        ThreeStarRight[1].SetActive(star2);
        ThreeStarRight[2].SetActive(star3);
    }

    private void DelLevelRewardItems()
    {
        LevelRewardItem[] icons = Items.GetComponentsInChildren<LevelRewardItem>(true);
        foreach (LevelRewardItem item in icons)
        {
            // Destroy takes effect only at frame end, so the items are first moved out of Items
            // and deactivated. Otherwise the following ItemsGrid.Reposition would still lay them
            // out.
            item.transform.SetParent(gameObject.transform);
            item.gameObject.SetActive(false);
            Destroy(item.gameObject);
        }
    }

    public override void procTouchUp(GameObject n)
    {
        switch (n.name)
        {
            case "GuideObject":
                // Until ShowTip has run, by the 2-second Invoke or by a first tap, a tap only sets
                // isShow. A later tap loads the WorldMap scene.
                if (isShow)
                {
                    WorldMapView.SetNextPanel(Transition.ToOpenServiceAward);
                    UILoading.LoadingTo("WorldMap", 0);
                    Debug.Log("跳转到充值界面");
                }
                else
                {
                    ShowTip();
                }
                break;
            case "NextBtn":
                // LvlID is advanced before the scene reload, so the next load uses the following
                // level id.
                Singleton<GameManager>.Instance.LvlID++;
                UILoading.LoadingTo("GameScene2D", 0);
                break;
            case "Close":
                MerPuzzlePanel.gameObject.SetActive(false);
                // Reaching MER_PUZZLE_COUNT grants item 532 and sets the puzzle flag, then saves
                // it. Because of that flag, later Init calls skip the puzzle panel.
                if (merIndex >= GameConfig.MER_PUZZLE_COUNT)
                {
                    Debug.Log("获取到佣兵532");
                    ItemInfo item = new ItemInfo(532, 1, true);
                    Singleton<PlayerData>.Instance.GetBag().AddItem(item, true, false);
                    Singleton<PlayerData>.Instance.SetMerPuzzle(true);
                    Singleton<BatNet>.Instance.SaveMerPuzzle();
                }
                ShowInit();
                break;
                
        }
    }

    public void OpenNoviceGuide()
    {
        if (Singleton<PlayerData>.Instance.NeedGuide(GuideIndex.RechargeStore))
        {
            GuideObject.SetActive(true);
            // Invoke calls ShowTip by name after 2 seconds.
            Invoke("ShowTip",2f);
        }
    }

    private void ShowTip()
    {
        isShow = true;
    }
}
