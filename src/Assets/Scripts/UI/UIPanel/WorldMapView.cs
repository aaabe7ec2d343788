// 世界地图界面（WorldMap 预制体的根）：显示玩家的名字、称号、金币、钻石、体力、VIP 和战力，各功能按钮（未到开放等级时显示开放提示）与红点、宝箱栏、走马灯位置；
// 按钮打开对应的面板状态，其他场景用 SetNextPanel 指定回到地图后要打开的面板；地图上的新手引导会高亮该去点的按钮。
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each entry in btns ties a GameObject name to the panel it opens. Awake uses that name to find
/// the button, Refresh greys it out or shows its red point, StartGuide highlights it, and
/// procTouchUp opens its panel. The static instance lets other scenes and panels reach the live map
/// through the static methods at the end.
/// </summary>
public class WorldMapView : ButtonInterface
{
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public UILabel GoldLabel;
    public UILabel DiamondLabel;
    public UILabel EnergyLabel;
    public UILabel VipLabel;
    public UISprite PlayerIcon;
    // 战力数字（面板里战力变化时滚动显示）
    public BattleNumPanel BattleNum;
    // 走马灯挂在这里
    public Transform BroadcastRoot;
    // 地图上的宝箱栏
    public UITreasurePanel TreasurePanel;
    /// <summary>
    /// OpenPanel collapses this chat panel before it opens any other panel.
    /// </summary>
    public UIChatPanel ChatPanel;

    /// <summary> 地图正在用高亮按钮做新手引导；关闭任一引导（PlayerData.CloseGuide）时清掉，之后可以开始下一个引导 </summary>
    public static bool IsGuide = false;

    // 回到地图后要打开的面板
    private static Transition nextPanel = Transition.None;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy. The static accessors do nothing, or return null,
    /// while no map is alive.
    /// </summary>
    private static WorldMapView instance;

    // 引导高亮时佣兵按钮的动画要排到遮罩之上
    private const int GUIDE_ORDER = 1000;

    /// <summary>
    /// obj, point, tipLabel and spineBtn start null and are filled in Awake only when a child with
    /// this name exists. Refresh, StartGuide and procTouchUp all match or skip entries by that name
    /// and obj.
    /// </summary>
    private class MapBtn
    {
        public string name;
        public Transition transition;
        // 对应的新手引导，开放等级为 OpenConfig 的第 (引导+1) 行；-1 为一直开放、没有引导
        public int guide;
        // 红点，-1 为没有
        public int redPoint;
        public string guideTip;
        public GameObject obj;
        public GameObject point;
        public WorldMapIconTipLabel tipLabel;
        public WorldMapSpineBtn spineBtn;

        /// <summary>
        /// The tip text is given only for buttons that have a guide; the others leave it null.
        /// </summary>
        public MapBtn(string n, Transition t, int g, int r, string tip = null)
        {
            name = n;
            transition = t;
            guide = g;
            redPoint = r;
            guideTip = tip;
        }
    }

    /// <summary>
    /// Order matters: StartGuide highlights the first entry whose guide is due, and procTouchUp
    /// acts on the first entry whose name matches. Entries with guide -1 are never locked. Two
    /// names can share a transition, such as EnergyBtn and EnergyAddBtn.
    /// </summary>
    private List<MapBtn> btns = new List<MapBtn>
    {
        new MapBtn("BattleBtn", Transition.ToBattlePanel, (int)GuideIndex.Battle, (int)RedPointIndex.Battle, "点击战斗，开始闯关冒险！"),
        new MapBtn("PlayerBtn", Transition.ToPlayerPanel, (int)GuideIndex.PlayerGuide, (int)RedPointIndex.Player, "点击角色，提升人物等级"),
        new MapBtn("MercenaryBtn", Transition.ToMercenaryPanel, (int)GuideIndex.Mercenary, (int)RedPointIndex.Mercenary, "点击佣兵酒馆，让佣兵上阵助战"),
        new MapBtn("ExercisesBtn", Transition.ToExercises, (int)GuideIndex.Exercises, (int)RedPointIndex.Exercises, "点击秘籍，修炼秘籍"),
        new MapBtn("SkillsBtn", Transition.ToSkillsPanel, (int)GuideIndex.Skills, (int)RedPointIndex.Skills, "点击技能，学习和升级技能"),
        new MapBtn("EquipBtn", Transition.ToEquipPanel, (int)GuideIndex.Equip, (int)RedPointIndex.Equip, "点击装备，穿戴和强化装备"),
        new MapBtn("ShopBtn", Transition.ToShopPanel, (int)GuideIndex.Shop, (int)RedPointIndex.Shop, "点击商店，购买道具"),
        new MapBtn("FightingSpiritBtn", Transition.ToFightingSpirit, (int)GuideIndex.FightingSpirit, (int)RedPointIndex.FightingSpirit, "点击斗诀，提升战魂属性"),
        new MapBtn("InternalForceBtn", Transition.ToInternalForce, (int)GuideIndex.InternalForce, (int)RedPointIndex.InternalForce, "点击心法，修炼内力"),
        new MapBtn("TaskBtn", Transition.ToTaskPanel, (int)GuideIndex.Task, (int)RedPointIndex.Task, "点击任务，完成任务领取奖励"),
        new MapBtn("InstanceZonesBtn", Transition.ToInstanceZones, (int)GuideIndex.Raids, (int)RedPointIndex.Raids, "点击活动副本，挑战副本获得材料"),
        new MapBtn("AchievementBtn", Transition.ToGameAchievement, (int)GuideIndex.AchievementBtn, (int)RedPointIndex.Achievement, "点击成就，领取成就奖励"),
        new MapBtn("ArenaBtn", Transition.ToArenaPanel, (int)GuideIndex.Arena, (int)RedPointIndex.Arena, "点击竞技场，挑战其他玩家"),
        new MapBtn("WorldBossBtn", Transition.ToWorldBossPanel, (int)GuideIndex.WorldBOSS, (int)RedPointIndex.WorldBoss, "点击世界BOSS，和大家一起挑战BOSS"),
        new MapBtn("LuckDrawBtn", Transition.ToLuckDraw, (int)GuideIndex.LuckDraw, (int)RedPointIndex.LuckDraw, "点击抽卡，获得装备和佣兵"),
        new MapBtn("MercenaryShopBtn", Transition.ToMercenaryShop, (int)GuideIndex.MercenaryShop, (int)RedPointIndex.MercenaryShop, "点击佣兵商店，购买佣兵"),
        new MapBtn("ForgeBtn", Transition.ToForgePanel, -1, -1),
        new MapBtn("VIPBtn", Transition.ToVIPPanel, -1, -1),
        new MapBtn("EnergyBtn", Transition.ToEnergyPanel, -1, -1),
        new MapBtn("EnergyAddBtn", Transition.ToEnergyPanel, -1, -1),
        new MapBtn("SettingBtn", Transition.ToSettingPanel, -1, (int)RedPointIndex.Setting),
        new MapBtn("EmailBtn", Transition.ToEmailPanel, -1, (int)RedPointIndex.Email),
        new MapBtn("RechargeBtn", Transition.ToPechargeStorePanel, -1, (int)RedPointIndex.PechargeStore),
        new MapBtn("DiamondAddBtn", Transition.ToPechargeStorePanel, -1, -1),
        new MapBtn("SignRewardBtn", Transition.ToSignRewardPanel, -1, (int)RedPointIndex.SignReward),
        new MapBtn("OpenServiceAwardBtn", Transition.ToOpenServiceAward, -1, (int)RedPointIndex.OpenService),
        new MapBtn("RankBtn", Transition.ToRankPanel, -1, -1),
        new MapBtn("FruitLuckDrawBtn", Transition.ToFruitLuckDraw, -1, -1),
    };

    /// <summary>
    /// Set by Show and called by OpenPanel without a null check, so Show has to run before Start
    /// opens a requested panel or a button is pressed.
    /// </summary>
    private Action<Transition> changeState;
    private Transform uiRoot;
    /// <summary>
    /// The seven-day button is kept outside btns because it opens a popup under uiRoot instead of
    /// changing state, and its visibility depends on the sign-in count.
    /// </summary>
    private GameObject sevenDayBtn;
    private GameObject sevenDayPoint;
    private GameObject sevenDayPanel;
    // 正在引导高亮的按钮
    private MapBtn guideBtn;
    // 状态机建好、地图开始运行后才开始引导
    private bool started;

    /// <summary>
    /// The lookup runs here, before any guide can move a button into the guide layer, so every
    /// MapBtn holds its object from the start.
    /// </summary>
    void Awake()
    {
        instance = this;
        IsGuide = false;
        uiRoot = transform.Find("UI Root");
        // 按钮按名字找好（引导高亮时按钮会被暂时挪到引导层）
        Dictionary<string, Transform> all = new Dictionary<string, Transform>();
        // The true argument includes inactive children, and the search covers this object itself
        // as well.
        foreach (Transform t in GetComponentsInChildren<Transform>(true))
        {
            // When names repeat, the first Transform found in traversal order wins and later ones
            // are ignored.
            if (!all.ContainsKey(t.name))
            {
                all.Add(t.name, t);
            }
        }
        foreach (MapBtn b in btns)
        {
            Transform t;
            if (all.TryGetValue(b.name, out t))
            {
                b.obj = t.gameObject;
                // A button without a RedPoint child gets a null point, and Refresh then skips its
                // red point.
                Transform point = t.Find("RedPoint");
                b.point = point != null ? point.gameObject : null;
                b.tipLabel = t.GetComponentInChildren<WorldMapIconTipLabel>(true);
                b.spineBtn = t.GetComponent<WorldMapSpineBtn>();
            }
        }
        Transform seven;
        if (all.TryGetValue("SevenDayBtn", out seven))
        {
            sevenDayBtn = seven.gameObject;
            Transform point = seven.Find("RedPoint");
            sevenDayPoint = point != null ? point.gameObject : null;
        }
        // 战力滚动结束后收起战力数字
        EventDelegate.Add(BattleNum.TN.onFinished, BattleNum.EndBack);

        // The guide layer is created once and persists across map loads; later visits only reset
        // its root scale.
        if (NoviceGuide.NoviceGuideGameObject == null)
        {
            NoviceGuide.Init();
        }
        else
        {
            NoviceGuide.SetRootScale();
        }
    }

    void OnDestroy()
    {
        // ClearGuide sets guideBtn to null, so the object is captured first and destroyed
        // afterwards.
        if (guideBtn != null)
        {
            // 高亮的按钮在引导层（不随场景销毁）里，放回来一起销毁
            GameObject btn = guideBtn.obj;
            ClearGuide();
            Destroy(btn);
        }
        // A newer map may already have replaced instance; only clear it if it still points here.
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// 显示地图，changeState 用来打开面板状态
    /// </summary>
    public void Show(Action<Transition> changeState)
    {
        this.changeState = changeState;
        BattleNum.Init(Singleton<PlayerData>.Instance.GetSelfDataBattleNum());
        BattleNum.NumObject.SetActive(false);
        TreasurePanel.Init();
        Refresh();
    }

    /// <summary>
    /// Unity runs this after Awake and before the first Update. Example: another scene calls
    /// SetNextPanel(ToEquipPanel) and loads the map; here the equip panel opens and nextPanel
    /// returns to None. ToWorldMap is treated like None.
    /// </summary>
    void Start()
    {
        // 状态机建好后，打开其他场景指定的面板
        Transition next = nextPanel;
        nextPanel = Transition.None;
        started = true;
        if (next == Transition.ToOpenBox)
        {
            // 开宝箱引导由宝箱栏做，做完前地图上不开始别的引导
            IsGuide = true;
            TreasurePanel.OpenBoxNoviceGuide();
        }
        else if (next != Transition.None && next != Transition.ToWorldMap)
        {
            OpenPanel(next);
        }
        else
        {
            // started is now true, so this Refresh can begin a pending guide if the state machine
            // is on WorldMap.
            Refresh();
        }
    }

    void Update()
    {
        // 被踢回开始界面时（维护、在其他设备登录）玩家数据已清空，场景还在切换中
        if (Singleton<PlayerData>.Instance.selfData == null)
        {
            return;
        }
        RefreshLabels();
    }

    /// <summary>
    /// 刷新玩家信息、按钮开放状态、红点，在地图上时开始需要的新手引导
    /// </summary>
    public void Refresh()
    {
        RefreshLabels();
        int lv = Singleton<PlayerData>.Instance.selfData.GetLv();
        foreach (MapBtn b in btns)
        {
            if (b.obj == null)
            {
                continue;
            }
            bool locked = b.guide >= 0 && lv < GetOpenLv(b);
            if (b.tipLabel != null)
            {
                b.tipLabel.gameObject.SetActive(locked);
                if (locked)
                {
                    b.tipLabel.OpenLv = GetOpenLv(b);
                    b.tipLabel.SetTipLabel(GetOpenTip(b));
                }
            }
            GreyUIController.GetInstance().ChangeObjectsToGray(b.obj, locked, GreyUIController.AtlasName.WorldMap);
            if (b.point != null)
            {
                b.point.SetActive(!locked && b.redPoint >= 0 && CheckRedPoint((RedPointIndex)b.redPoint));
            }
        }
        if (sevenDayBtn != null)
        {
            // The button disappears once seven days have been claimed. Its red point shows while
            // GetSevenIsShow is false.
            sevenDayBtn.SetActive(Singleton<PlayerData>.Instance.GetSevenCount() < 7);
            if (sevenDayPoint != null)
            {
                sevenDayPoint.SetActive(!Singleton<PlayerData>.Instance.GetSevenIsShow());
            }
        }
        // Guides start only once Start has run and no panel state is on top of the map.
        if (started && FSM.GetCrtID == FSMStateID.WorldMap)
        {
            StartGuide();
        }
    }

    private void RefreshLabels()
    {
        PlayerData pd = Singleton<PlayerData>.Instance;
        NameLabel.text = pd.GetNickName();
        // The level label shows the role title for the level, not the number.
        LevelLabel.text = GameDB.GetRoleTitle(pd.selfData.GetLv());
        GoldLabel.text = pd.GetGold().ToString();
        DiamondLabel.text = pd.GetDaimond().ToString();
        // Shown as current over maximum, for example "35/120".
        EnergyLabel.text = pd.GetPowerInfo().GetPower() + "/" + pd.GetPowerInfo().GetMaxPower();
        VipLabel.text = pd.GetVip().ToString();
        PlayerIcon.spriteName = "PlayerIcon" + pd.GetPlayerIconID();
    }

    private int GetOpenLv(MapBtn b)
    {
        return GameDB.GetOpenConfig(b.guide + 1).Lv;
    }

    private string GetOpenTip(MapBtn b)
    {
        // The localized "{0}开启" pattern is filled with the role title of the opening level.
        return string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("{0}开启"), GameDB.GetRoleTitle(GetOpenLv(b)));
    }

    /// <summary>
    /// Only the cases listed here can return true. Any other index, such as Arena, WorldBoss or
    /// Setting, falls to default and its red point stays hidden.
    /// </summary>
    private bool CheckRedPoint(RedPointIndex index)
    {
        PlayerData pd = Singleton<PlayerData>.Instance;
        switch (index)
        {
            case RedPointIndex.Player:
                RoleInfo role = pd.selfData.GetRoleInfo();
                // No red point at the maximum level. Below it, the point shows while the role is
                // waiting to open or its upgrade has completed.
                return pd.selfData.GetLv() < GameConfig.ROLE_MAX_LV && (role.IsWaitOpen() || role.UpgradeIsComplate());
            case RedPointIndex.Equip:
                return pd.HasUpgradeRareEquip() || pd.HasStrengthEquip();
            case RedPointIndex.Exercises:
                return pd.HasAdvExecise() || pd.HasUpgradeExecise();
            case RedPointIndex.Skills:
                return pd.CheckSkillRed();
            case RedPointIndex.Mercenary:
                return pd.HasAdvMercenary() || pd.HasUpgradeMercenary();
            case RedPointIndex.Task:
                // Any claimable task box lights the point before the tasks themselves are checked.
                for (int i = 0; i < pd.GetTaskBoxState().Length; i++)
                {
                    if (pd.CheckAllowGetTaskBox(i))
                    {
                        return true;
                    }
                }
                return pd.CheckTask();
            case RedPointIndex.Achievement:
                foreach (AchieveInfo a in pd.GetAllAchieve())
                {
                    if (a.AllowGet())
                    {
                        return true;
                    }
                }
                return false;
            case RedPointIndex.SignReward:
                return pd.GetSignInfo().AllowGetSignReward();
            case RedPointIndex.Email:
                return pd.HasNewEmail();
            case RedPointIndex.MercenaryShop:
                return pd.GetMerShop().needShowRed;
            case RedPointIndex.Shop:
                return pd.showRereshShopRedPoint;
            case RedPointIndex.LuckDraw:
                return pd.GetLuckDraw().CheckAllowShowRed();
            case RedPointIndex.Battle:
                return pd.CheckShowLevelRed();
            case RedPointIndex.OpenService:
                return pd.GetOpenServiceRed();
            default:
                return false;
        }
    }

    private void StartGuide()
    {
        // Only one guide runs at a time, and none runs before NoviceGuide has built its layer.
        if (IsGuide || guideBtn != null || NoviceGuide.NoviceGuideGameObject == null)
        {
            return;
        }
        int lv = Singleton<PlayerData>.Instance.selfData.GetLv();
        foreach (MapBtn b in btns)
        {
            // Skips entries with no object, no guide, a level below the opening level, or a guide
            // PlayerData no longer needs. The first remaining entry in btns order is the one
            // highlighted.
            if (b.obj == null || b.guide < 0 || lv < GetOpenLv(b) || !Singleton<PlayerData>.Instance.NeedGuide((GuideIndex)b.guide))
            {
                continue;
            }
            guideBtn = b;
            IsGuide = true;
            if (b.spineBtn != null)
            {
                // Raises the button's animation above the guide mask so it stays visible while
                // highlighted.
                b.spineBtn.Init(GUIDE_ORDER);
            }
            NoviceGuide.SetHightLight(b.obj.transform, Singleton<TextTool>.Instance.LanguageForNGUI(b.guideTip), -1, true);
            return;
        }
    }

    private void ClearGuide()
    {
        // Requires guideBtn to be set. The button goes back from the guide layer, the layer is
        // hidden, and clearing IsGuide lets the next Refresh start another guide.
        NoviceGuide.ClearHightLight(guideBtn.obj.transform);
        NoviceGuide.NoviceGuideGameObject.SetActive(false);
        if (guideBtn.spineBtn != null)
        {
            guideBtn.spineBtn.Reset();
        }
        guideBtn = null;
        IsGuide = false;
    }

    private void OpenPanel(Transition t)
    {
        if (ChatPanel.Arrow.localScale.x == -1)
        {
            // 聊天框开着时收起
            ChatPanel.HidePanel();
        }
        changeState(t);
    }

    public override void procTouchUp(GameObject n)
    {
        // Any touch-up on the map ends the current highlight, even one that the state check below
        // then ignores.
        if (guideBtn != null)
        {
            ClearGuide();
        }
        if (FSM.GetCrtID != FSMStateID.WorldMap)
        {
            // 面板开着时地图上的按钮不响应
            return;
        }
        switch (n.name)
        {
            case "GoldAddBtn":
                // Refresh is passed as the callback so the gold and diamond labels and the red
                // points update after the exchange.
                PrefabManager.instance.CreateObject("DiamondToGold", uiRoot).GetComponent<UIDiamondToGold>().Init(Refresh);
                return;
            case "SevenDayBtn":
                sevenDayPanel = PrefabManager.instance.CreateObject("SevenDaySignPanel", uiRoot);
                sevenDayPanel.GetComponent<UISevenDaySignPanel>().Init(CloseSevenDay);
                return;
        }
        foreach (MapBtn b in btns)
        {
            if (b.name != n.name)
            {
                continue;
            }
            // A locked button shows its opening-level tip for 2 seconds instead of opening its
            // panel.
            if (b.guide >= 0 && Singleton<PlayerData>.Instance.selfData.GetLv() < GetOpenLv(b))
            {
                TipTools.ShowTip(GetOpenTip(b), 2f);
                return;
            }
            OpenPanel(b.transition);
            return;
        }
    }

    /// <summary>
    /// Callback from the seven-day panel. The Refresh updates the button's visibility and red point
    /// after the player claims a reward.
    /// </summary>
    private void CloseSevenDay()
    {
        Destroy(sevenDayPanel);
        sevenDayPanel = null;
        Refresh();
    }

    /// <summary>
    /// 指定下次进入地图时要打开的面板（ToOpenBox 为开宝箱引导，None 为不打开）
    /// </summary>
    public static void SetNextPanel(Transition t)
    {
        nextPanel = t;
    }

    /// <summary>
    /// 面板打开时显示当前战力
    /// </summary>
    public static void InitBattlePowerNum(int num)
    {
        // Does nothing when no map is alive.
        if (instance != null)
        {
            instance.BattleNum.Init(num);
        }
    }

    /// <summary>
    /// 战力变化时滚动到新的战力
    /// </summary>
    public static void SetBattlePowerNum(int num)
    {
        if (instance != null)
        {
            instance.BattleNum.SetNum(num);
        }
    }

    /// <summary>
    /// 走马灯挂的位置，不在地图上时为 null
    /// </summary>
    public static Transform GetBrodcastTransform()
    {
        // Callers receive null while no map scene is loaded and must check before attaching.
        if (instance == null)
        {
            return null;
        }
        return instance.BroadcastRoot;
    }
}
