/*
 * Shows one mercenary's details (skills, type, description and stats) and lets the player level it
 * with gold, level it several steps at once with gold plus diamonds, or raise its star with chips.
 * Init fills the fixed parts and then calls Refresh, which redraws costs, currency totals and
 * button states. procTouchUp routes every click by the clicked GameObject's name. The Upgrade and
 * Advanced panels open first, and their confirm buttons do the spending; isOneKey, set when the
 * Upgrade panel is opened, decides which spending path UpgradeOKBtn runs. While the novice guide
 * is on, isGuide makes the handlers move the highlight from upgrade to advance to back.
 */
using UnityEngine;

public class UIMercenaryDetail : ButtonInterface
{
    public UILabel MercenaryTypeLabel;//类型Label
    public GameObject[] TypeImages;//类型Image

    public UILabel GoldLabel;//单次升级标签
    public UILabel AdvancedLabel;//碎片标签
    public UISprite AdvancedSprite;//碎片Sprite
    public UILabel MercenaryNoteLabel;//佣兵简介标签
    public UILabel DiamondLabel;//单次升级钻石标签

    public UISprite[] SkillIcons;//技能图标
    public UILabel[] SkillLabels;//技能标签

    public UpgradeMercenary Upgrade;//升级界面
    public UpgradeMercenary Advanced;//升阶界面
    public GameObject MercenarySkillIntroduction;//技能介绍

    public RolePropertyUI proUI;
    public MercenaryIcon iconUI;
    public GameObject MercenaryNote;//佣兵简介

    public GameObject OneKeyUpgradeBtn;//一键升级

    public Transform UpgradeBtn;
    public Transform AdvancedBtn;
    public Transform BackBtn;

    public GameObject AddBtn;

    public UILabel AllGoldLabel;
    public UILabel AllDiamondLabel;
    public UIGrid SkillGrid;
    private System.Action backAction;
    /// <summary>
    /// The mercenary on display, set by Init and read by every handler, so Init must run before
    /// Refresh or any click.
    /// </summary>
    private MercenarInfo info;
    /// <summary>
    /// SureUpgrade and ShowUpgrade set this to true and UpgradeBtn sets it to false; UpgradeOKBtn
    /// reads it to choose between one paid level and OneKeyUpgrade.
    /// </summary>
    private bool isOneKey;
    /// <summary>
    /// Callback passed to Init, run on BackBtn after the panel is queued for destruction.
    /// </summary>
    private System.Action back;
    /// <summary>
    /// True only between OpenNoviceGuide finding the guide needed and EndNoviceGuide.
    /// </summary>
    private bool isGuide = false;
    /// <summary>
    /// Fills skills, description and type once, then Refresh draws the values that change, then the
    /// guide may start; last, the icon is marked as used if this mercenary is in the player's
    /// current slots.
    /// </summary>
    public void Init(MercenarInfo inf, System.Action bk)
    {
        back = bk;
        info = inf;
        // Expects SkillIcons to hold at least as many entries as there are skills. Icons beyond
        // the skill count keep their prefab state. The sprite depends on whether the skill's
        // GetNumb string contains "Skill".
        for (int i = 0; i < inf.GetSkills().Count; i++)
        {
            SkillIcons[i].transform.FindChild("Label").GetComponent<UILabel>().SetText(inf.GetSkills()[i].GetName());
            SkillIcons[i].spriteName = inf.GetSkills()[i].GetNumb().IndexOf("Skill") != -1 ? "MercenarySkillIcon" : "MercenaryAtkIcon";
            SkillIcons[i].gameObject.SetActive(true);
        }
        // Called after the icons are switched on so the grid lays them out in their new state.
        SkillGrid.Reposition();
        MercenaryNoteLabel.text = inf.GetDes();
        ChangeType(inf.GetMerAI());
        Refresh();
        OpenNoviceGuide();//开启新手教程
        MercenarInfo[] mers = Singleton<PlayerData>.Instance.selfData.GetCurrentMercenar();
        bool isUsed = false;
        for (int i = 0; i < mers.Length; i++)
        {
            // Empty slots are skipped; the first matching id ends the search.
            if (mers[i] == null) continue;
            if(mers[i].GetId() == inf.GetId()){
                isUsed = true;
                break;
            }
        }
        iconUI.SetIsUsed(isUsed);
    }
    /// <summary>
    /// Redraws everything that depends on level, star, chips or currencies; it runs at the end of
    /// Init and after each successful level or advance.
    /// </summary>
    private void Refresh()
    {

        DiamondLabel.text = info.GetOneKeyLevupNeedGold(-1).ToString();
        iconUI.Init(null,null, info,false);
        proUI.Init(info.GetProperty());
        GoldLabel.text = info.GetLevupNeedGold() + "";
        // At star 5 or higher the chip source button is hidden, and the advance button is greyed
        // with its collider off, so it can no longer be clicked.
        if (info.GetStarLv() >= 5)
        {
            AddBtn.SetActive(false);
            AdvancedLabel.SetText("已经进阶到满星");
            AdvancedBtn.GetComponent<BoxCollider>().enabled = false;
            GreyUIController.GetInstance().ChangeObjectsToGray(AdvancedBtn.gameObject, true, GreyUIController.AtlasName.WorldMap);
            
            
        }
        else
        {
            // NGUI colour tags: with 3 chips of 10 needed this yields "[FF0000]3[-]/10", so only
            // the owned count turns red.
            string NumColor = info.GetChips() >= info.GetlevupNeedChip() ? "[DEDA78]" : "[FF0000]";
            AdvancedLabel.text = NumColor + info.GetChips() + "[-]/" + info.GetlevupNeedChip();
        }
        // The float cast keeps the ratio fractional, e.g. 3/10 gives 0.3 rather than integer 0.
        AdvancedSprite.fillAmount = (float)info.GetChips() / info.GetlevupNeedChip();
        AllGoldLabel.text = Singleton<PlayerData>.Instance.GetGold() + "";
        AllDiamondLabel.text = Singleton<PlayerData>.Instance.GetDaimond() + "";
        WorldMapView.SetBattlePowerNum(Singleton<PlayerData>.Instance.GetSelfDataBattleNum());

        // A mercenary can't pass the player's level; once equal or higher, both level buttons are
        // greyed and made unclickable.
        bool upCanNotClick = info.GetLv(false) >= Singleton<PlayerData>.Instance.selfData.GetLv();
        GreyUIController.GetInstance().ChangeUISpriteToGray(UpgradeBtn.GetComponent<UISprite>(), upCanNotClick, GreyUIController.AtlasName.WorldMap);
        UpgradeBtn.GetComponent<BoxCollider>().enabled = !upCanNotClick;

        GreyUIController.GetInstance().ChangeUISpriteToGray(OneKeyUpgradeBtn.GetComponent<UISprite>(), upCanNotClick, GreyUIController.AtlasName.WorldMap);
        OneKeyUpgradeBtn.GetComponent<BoxCollider>().enabled = !upCanNotClick;

        // At max level both level buttons are hidden outright, on top of any greying above.
        UpgradeBtn.gameObject.SetActive(info.GetLv(false)<info.GetMaxLv());
        OneKeyUpgradeBtn.SetActive(info.GetLv(false) < info.GetMaxLv());
    }
    /// <summary>
    /// Dispatches on the clicked object's name; Type1 to Type3 are matched but do nothing.
    /// </summary>
    public override void procTouchUp(GameObject n)
    {
        switch (n.name)
        {
            case "BackBtn":
                // Unity's Destroy takes effect at the end of the frame, so guide cleanup and the
                // back callback still run here.
                GameObject.Destroy(this.gameObject);
                if(isGuide)
                {
                    EndNoviceGuide();
                }
                back();
                break;
            case "Type1":
            case "Type2":
            case "Type3":
                break;
            case "UpgradeBtn":
                if(isGuide)
                {
                    NoviceGuide.ClearHightLight();
                }
                // Opens the confirm panel for exactly one level; clearing isOneKey makes the
                // confirm take the single-level branch.
                Upgrade.gameObject.SetActive(true);

                Upgrade.Init(info, info.GetLv(false) + 1);
                isOneKey = false;
                break;
            case "OneKeyUpgradeBtn":
                // Below VIP 3 the handler returns with only a tip.
                if(Singleton<PlayerData>.Instance.GetVip()<3)
                {
                    TipTools.ShowTip("vip3开启！", 2);
                    return;
                }
                if (info.GetLv(false) >= Singleton<PlayerData>.Instance.selfData.GetLv())
                {
                    TipTools.ShowTip("佣兵等级不能超过人物等级！", 2);
                    break;
                }
                int gold = Singleton<PlayerData>.Instance.GetGold();
                int diamond = Singleton<PlayerData>.Instance.GetDaimond();
                int upOneNeedGold = info.GetOneKeyLevupNeedGold(info.GetAllGoldLv());
                // Diamonds to cover the gold shortfall: needing 5000 with 1000 gold gives
                // ceil(4000 / 2000 * DAIMOND_SCALE); when gold already covers it the result is
                // negative, so it is clamped to 0.
                int upNeedDiamond = Mathf.CeilToInt((upOneNeedGold - gold) / 2000f * GameConfig.DAIMOND_SCALE);
                if (upNeedDiamond < 0) upNeedDiamond = 0;
                string showcontexe = string.Empty;
                // State -1 offers the diamond store; 1 opens the Upgrade panel aimed at the
                // player's level; 2 and 3 ask first, and their Sure button goes through
                // SureUpgrade. Spending happens only later, in OneKeyUpgrade on UpgradeOKBtn.
                switch (GetOneKeyUpgradeState())
                {
                    case -1:
                        TipTools.ShowDailog("钻石不足，请充值钻石!", true, SureBuyDaimond, CancelBuy, null, true);
                        break;
                    case 1:
                        ShowUpgrade(Singleton<PlayerData>.Instance.selfData.GetLv());
                        break;
                    case 2:
                        showcontexe = "需要消耗{0}金币，\n";
                        // When gold is 0 its placeholder is dropped; string.Format ignores the
                        // unused argument.
                        showcontexe += gold == 0 ? string.Empty : "当前金币{1}，";
                        showcontexe += "消耗{2}钻石？";
                        TipTools.ShowDailog(string.Format(Singleton<TextTool>.Instance.LanguageForNGUI(showcontexe), upOneNeedGold, gold, upNeedDiamond), true, SureUpgrade, CancelUpgrade, null, true);
                        break;
                    case 3:
                        showcontexe = "需要";
                        showcontexe += gold == 0 ? string.Empty : "消耗{0}金币，";
                        showcontexe += diamond == 0 ? string.Empty : "消耗{1}钻石，";
                        showcontexe += "提升到{2}级？";
                        TipTools.ShowDailog(string.Format(Singleton<TextTool>.Instance.LanguageForNGUI(showcontexe), gold, diamond, info.GetAllGoldLv()), true, SureUpgrade, CancelUpgrade, null, true);
                        break;
                }
                break;
            case "UpgradeOKBtn":
                if (isGuide)
                {
                    NoviceGuide.ClearHightLight();
                    NoviceGuide.SetHightLight(AdvancedBtn, "点击进阶，消耗该佣兵碎片提升佣兵阶级", -1, true);
                }
                if (isOneKey)
                {
                    OneKeyUpgrade();
                }
                else
                {
                    // The else branch treats a false return from UseGold as too little gold, so
                    // level and task progress change only when gold was spent.
                    if (info.GetLv(false) < Singleton<PlayerData>.Instance.selfData.GetLv())
                    {
                        if (Singleton<PlayerData>.Instance.UseGold(info.GetLevupNeedGold()))
                        {
                            AudioTools.instance.GetAudioManager().PlaySE("MercenaryUpgrade", 0);
                            TipTools.ShowTip("升级成功", 2);
                            // One step of task condition 8 per level; OneKeyUpgrade adds the
                            // number of levels gained instead.
                            Singleton<PlayerData>.Instance.AddTaskCondition(8, 1);
                            info.AddLv();
                            Refresh();
                            Upgrade.gameObject.SetActive(false);
                        }
                        else
                        {
                            TipTools.ShowTip("金币不足", 2);
                        }
                    }
                    else if (info.GetLv(false) >= Singleton<PlayerData>.Instance.selfData.GetLv())
                    {
                        TipTools.ShowTip("佣兵等级不能超过人物等级！", 2);
                    }
                }
                break;
            case "AdvancedBtn":
                if(isGuide)
                {
                    NoviceGuide.ClearHightLight();
                }
                Advanced.gameObject.SetActive(true);
                Advanced.Init(info, info.GetStarLv() + 1);
                break;
            case "AdvancedOKBtn":
                if(isGuide)
                {
                    NoviceGuide.ClearHightLight();
                    NoviceGuide.SetHightLight(BackBtn, "返回上一级菜单", -1, true);
                }
                // UseChip returning true is the only case in which Refresh runs and the advance
                // panel closes.
                if (info.UseChip())
                {
                    AudioTools.instance.GetAudioManager().PlaySE("MercenaryUpgrade", 0);
                    TipTools.ShowTip("进阶成功", 2);
                    Refresh();
                    Advanced.gameObject.SetActive(false);
                }
                else
                {
                    TipTools.ShowTip("碎片不足", 2);
                }
                break;
            // Each skill button maps to a fixed skill index, 0 to 2.
            case "MercenarySkill1":
                MercenarySkillIntroduction.SetActive(true);
                MercenarySkillIntroduction.GetComponent<UIMercanarySkill>().Show(info.GetSkills()[0]);
                break;
            case "MercenarySkill2":
                MercenarySkillIntroduction.SetActive(true);
                MercenarySkillIntroduction.GetComponent<UIMercanarySkill>().Show(info.GetSkills()[1]);
                break;
            case "MercenarySkill3":
                MercenarySkillIntroduction.SetActive(true);
                MercenarySkillIntroduction.GetComponent<UIMercanarySkill>().Show(info.GetSkills()[2]);
                break;
            case "MercenarySkillIntroductionBG":
                MercenarySkillIntroduction.SetActive(false);
                break;

            // Closing a panel during the guide puts the highlight back on the button that opens
            // it.
            case "UpgradeClose":
                if(isGuide)
                {
                    NoviceGuide.ClearHightLight();
                    NoviceGuide.SetHightLight(UpgradeBtn, "点击升级，消耗金币提升佣兵等级", -1, true);
                }
                Upgrade.gameObject.SetActive(false);
                break;
            case "AdvancedClose":
                if(isGuide)
                {
                    NoviceGuide.ClearHightLight();
                    NoviceGuide.SetHightLight(AdvancedBtn, "点击进阶，消耗该佣兵碎片提升佣兵阶级", -1, true);
                }
                Advanced.gameObject.SetActive(false);
                break;
            case "MercenaryNoteIcon":
                MercenaryNote.SetActive(true);
                break;
            case "MercenaryNoteBG":
                MercenaryNote.SetActive(false);
                break;
            case "DiamondAddBtn"://直接购买钻石
                // Both currency shops get SetGoldLabel as a callback to redraw the totals.
                GameObject shop = ResourceLoader.CreateCommonObj("RechargeStorePanel", transform.parent);
                shop.GetComponent<UIRechargeStorePanel>().Init(SetGoldLabel, true);
                break;
            case "GoldAddBtn"://金币兑换钻石
                PrefabManager.instance.CreateObject("DiamondToGold", transform.parent).GetComponent<UIDiamondToGold>().Init(SetGoldLabel);
                Debug.Log("购买金币");
                break;
            case "AddBtn":
                PrefabManager.instance.CreateObject("ClipPathway", transform.parent).GetComponent<ClipPathway>().Init(info, null);
                break;
        }
    }

    /// <summary>
    /// Confirm of the state -1 dialog opens the same recharge store as DiamondAddBtn.
    /// </summary>
    private void SureBuyDaimond()
    {
        GameObject btn = ResourceLoader.CreateCommonObj("RechargeStorePanel", transform.parent);
        btn.GetComponent<UIRechargeStorePanel>().Init(SetGoldLabel, true);
    }
    private void CancelBuy()
    {

    }
    /// <summary>
    /// Redraws only the currency totals, not costs or button states.
    /// </summary>
    private void SetGoldLabel()
    {
        AllGoldLabel.text = Singleton<PlayerData>.Instance.GetGold() + "";
        AllDiamondLabel.text = Singleton<PlayerData>.Instance.GetDaimond() + "";
    }
    /// <summary>
    /// Aims the Upgrade panel at GetAllGoldLv and marks the next confirm as a one-key upgrade.
    /// </summary>
    private void SureUpgrade()
    {
        Upgrade.gameObject.SetActive(true);
        Upgrade.Init(info, info.GetAllGoldLv());
        isOneKey = true;
    }
    private void CancelUpgrade()
    {

    }
    /// <summary>
    /// Same as SureUpgrade but with the target level supplied; state 1 passes the player's level.
    /// </summary>
    private void ShowUpgrade(int lv)
    {
        Upgrade.gameObject.SetActive(true);
        Upgrade.Init(info, lv);
        isOneKey = true;
    }
    /// <summary>
    /// Recomputes the state at confirm time, so currency changes since the dialog count. State 1
    /// spends only the cost in gold. State 2 spends all gold plus the diamond shortfall. State 3
    /// spends all gold and all diamonds read at the start. Any other state spends nothing, yet the
    /// level is still set below.
    /// </summary>
    private void OneKeyUpgrade()
    {
        int diamond = Singleton<PlayerData>.Instance.GetDaimond();
        int gold = Singleton<PlayerData>.Instance.GetGold();
        int upOneNeedGold = info.GetOneKeyLevupNeedGold(info.GetAllGoldLv());
        int upNeedDiamond = Mathf.CeilToInt((upOneNeedGold - gold) / 2000f * GameConfig.DAIMOND_SCALE);
        if (upNeedDiamond < 0) upNeedDiamond = 0;
        // Captured before SetLv, so the task gain below is the difference: going from 10 to 15
        // adds 5.
        int Totallevel = info.GetAllGoldLv();

        switch (GetOneKeyUpgradeState())
        {
            case 1:
                Singleton<PlayerData>.Instance.UseGold(upOneNeedGold);
                Debug.Log("金币足够");
                break;
            case 2:
                if (gold > 0)
                {
                    Singleton<PlayerData>.Instance.UseGold(gold);
                }
                Singleton<PlayerData>.Instance.UseDaimond(upNeedDiamond);
                Debug.Log("金币不足够，但能用钻石升到和人物一样级别" + "Gold::" + gold + "Daimond::" + upNeedDiamond);
                break;
            case 3:
                if (gold > 0)
                {
                    Singleton<PlayerData>.Instance.UseGold(gold);
                }
                if (Singleton<PlayerData>.Instance.GetDaimond() > 0)
                {
                    Singleton<PlayerData>.Instance.UseDaimond(diamond);
                }
                Debug.Log("金币和钻石不足够，但能升到" + info.GetAllGoldLv() + "级别" + "Gold::" + gold + "Daimond::" + diamond);
                break;
            default:
                break;
        }
        AudioTools.instance.GetAudioManager().PlaySE("MercenaryUpgrade", 0);
        Singleton<PlayerData>.Instance.AddTaskCondition(8,Totallevel - info.GetLv(false));
        info.SetLv(Totallevel);
        Refresh();
        TipTools.ShowTip("一键升级成功", 2);
        Upgrade.gameObject.SetActive(false);
    }


    /// <summary>
    /// Returns -1 when the current level is already at or above GetAllGoldLv. Otherwise it returns
    /// 1 when gold alone covers the cost, 2 when diamonds strictly exceed the shortfall, and 3 in
    /// every other case. upNeedDiamond is not clamped here because state 1 is checked first.
    /// </summary>
    private int GetOneKeyUpgradeState()
    {
        int result = 0;
        int gold = Singleton<PlayerData>.Instance.GetGold();
        int diamond = Singleton<PlayerData>.Instance.GetDaimond();
        int upOneNeedGold = info.GetOneKeyLevupNeedGold(-1);

        int upNeedDiamond = Mathf.CeilToInt((upOneNeedGold - gold) / 2000f * GameConfig.DAIMOND_SCALE);
        Debug.Log("多少钻石:" + diamond + "    多少金币:" + gold);
        Debug.Log("需要多少钻石:" + upNeedDiamond + "    需要多少金币:" + upOneNeedGold);
        if (info.GetLv(false) >= info.GetAllGoldLv()) return -1;
        if (gold >= upOneNeedGold)
            result = 1;
        else if (diamond > upNeedDiamond)
            result = 2;
        else
            result = 3;
        return result;
    }
    /// <summary>
    /// The type index is one-based: 2 shows TypeImages[1], 0 or below falls back to the first
    /// image, and values past the array hide them all.
    /// </summary>
    private void ChangeType(int index)
    {
        index--;
        if (index < 0) index = 0;
        for (int i = 0; i < TypeImages.Length; i++)
        {
            TypeImages[i].SetActive(i == index);
        }
    }
    // 新手引导
    // 功能按钮
    public void OpenNoviceGuide()
    {
        if(Singleton<PlayerData>.Instance.NeedGuide(GuideIndex.MercenaryDetail))
        {
            isGuide = true;
            NoviceGuide.SetHightLight(UpgradeBtn, "点击升级，消耗金币提升佣兵等级", -1, true);
        }
    }
    // 新手引导
    // 关闭按钮
    public void EndNoviceGuide()
    {
        isGuide = false;
        NoviceGuide.ClearHightLight();
        NoviceGuide.NoviceGuideGameObject.SetActive(false);
        Singleton<PlayerData>.Instance.CloseGuide(GuideIndex.MercenaryDetail);
    }
}
