/*
 * A chest slot that drives the chest-opening flow. Refresh draws one of four looks from info:
 * empty, not opened (state 5), opening (state 3) or ready (state 2). Touching a not-opened chest
 * starts its unlock, but if another chest is already unlocking a dialog offers to open this one
 * for diamonds. An opening chest offers an immediate open, through a tip panel or, during the
 * open-box guide, for free. A ready chest creates the TreasureOpen view, whose callback removes
 * the chest from player data and clears the slot.
 */
using DG.Tweening;
using UnityEngine;

public class TreasureItem : ButtonInterface
{
    public UISprite TreasureIcon;
    public UISprite TreasureBG;
    public TweenPosition TreasureTP; //朝上朝下的动画
    public GameObject NoTreasure;
    public GameObject Treasure;
    public GameObject NotOpen;
    public GameObject Opening;
    public GameObject Open;

    public UILabel NeedTimeLabel;
    public UILabel TimeLabel;

    public UILabel DiamondLabel;

    public UILabel NameLabel;

    /// <summary>
    /// Null means the slot is empty; Init sets it, and it is cleared once the open view reports
    /// back.
    /// </summary>
    private TreasureInfo info;
    private Transform parent;
    /// <summary>
    /// Invoked after a paid open so the owner can redraw the diamond count; may be null.
    /// </summary>
    private System.Action RefreshDiamond;

    /// <summary>
    /// Created under parent the first time it is needed, then reused by showing and hiding it.
    /// </summary>
    private UITreasureTipPanel treasureTip;
    private string[] treasureName = new string[]
    {
        string.Empty,
        "SilverBox",
        "GoldBox",
        "PurpleBox",
    };
    /// <summary>
    /// Indexed by chest type in Refresh: types 1 to 3 pick a name and type 0 picks the empty entry.
    /// </summary>
    private string[] boxNames = new string[]
    {
        string.Empty, 
        "白银宝箱",
        "黄金宝箱",
        "神奇宝箱",
    };

    /// <summary>
    /// Blocks a second TreasureOpen while one is in progress; ShowBoxItemBack resets it.
    /// </summary>
    private bool isShowBoxItem = false;
    /// <summary>
    /// True while the open-box guide runs for this slot; set by OpenBoxNoviceGuide or by touching
    /// an opening chest, and cleared once the chest has been shown.
    /// </summary>
    private bool isGuide = false;
    public void Init(TreasureInfo inf, Transform tf, System.Action refreshDiamond)
    {
        parent = tf;
        info = inf;
        RefreshDiamond = refreshDiamond;
        Refresh();
    }

    public override void procTouchUp(GameObject n)
    {
        if (info != null)
        {
            switch (info.GetState())
            {
                case 5:
                    Debug.Log("proctourcup......................");
                    // Only one chest unlocks at a time; the dialog's confirm goes to OpenNow,
                    // which charges TimeToDiamond.
                    if (Singleton<PlayerData>.Instance.HasUpgradeChestBox())
                    {
                        TipTools.ShowDailog(string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("另一个解锁正在进行! 花费{0}钻石立即打开宝箱"), info.TimeToDiamond()), true,
                            new System.Action(OpenNow), new System.Action(Cancel));
                        break;
                    }
                    // Any old highlight is cleared before the guide may set one on this slot; the
                    // unlock then starts and the slot redraws as opening.
                    NoviceGuide.ClearHightLight();
                    OpenBoxNoviceGuide();
                    info.StartOpen();
                    Refresh();
                    break;
                case 2:
                    ShowBoxItem();
                    break;
                case 3:
                    if (!isGuide)
                    {
                        // Only queried while not already guiding, so a guide started from state 5
                        // carries over here.
                        isGuide = Singleton<PlayerData>.Instance.NeedGuide(GuideIndex.OpenBox);
                    }
                    if (isGuide)
                    {
                        NoviceGuide.ClearHightLight();
                        // In the guide, the dialog gets OpenNow as its only callback, and OpenNow
                        // skips the charge while isGuide holds.
                        TipTools.ShowDailog(Singleton<TextTool>.Instance.LanguageForNGUI("消耗钻石可立刻解锁，本次解锁免费。"), true,
                            null, null, new System.Action(OpenNow));
                    }
                    else
                    {
                        if (treasureTip == null)
                        {
                            treasureTip = PrefabManager.instance.CreateObject("TreasureTipPanel", parent).GetComponent<UITreasureTipPanel>();
                        }
                        treasureTip.gameObject.SetActive(true);
                        treasureTip.Init(info, new System.Action(OpenNow), new System.Action(Cancel));
                    }

                    break;
                default:
                    break;
            }
        }
    }

    private void ShowBoxItem()
    {
        if (isShowBoxItem) return;
        isShowBoxItem = true;
        AudioTools.instance.GetAudioManager().PlaySE("OpenChest", 0.0f);
        GameObject obj = PrefabManager.instance.CreateObject("TreasureOpen", parent);
        obj.GetComponent<TreasureOpen>().Init(info, new System.Action(ShowBoxItemBack));
    }
    private void ShowBoxItemBack()
    {
        // The chest is removed using info before info is cleared, and Refresh then draws the empty
        // slot.
        Singleton<PlayerData>.Instance.RemoveChestBox(info);
        info = null;
        Refresh();
        isShowBoxItem = false;
        if (isGuide)
        {
            isGuide = false;
            // Ending the guide here also sets the world map's next panel with no transition.
            WorldMapView.SetNextPanel(Transition.None);
        }
    }

    private void OpenNow()
    {
        if (isGuide)
        {
            EndNoviceGuide();
            ShowBoxItem();
        }
        else
        {
            // If UseDaimond returns false, the chest stays as it is and a dialog offers to open
            // the recharge store.
            if (Singleton<PlayerData>.Instance.UseDaimond(info.TimeToDiamond()))
            {
                if (treasureTip != null)
                {
                    treasureTip.gameObject.SetActive(false);
                }
                ShowBoxItem();
                if (RefreshDiamond != null)
                {
                    RefreshDiamond();
                }
            }
            else
            {
                TipTools.ShowDailog("钻石不足，请充值钻石!", true, new System.Action(SureBuyDaimond), new System.Action(CancelBuy));
            }
        }
    }

    void SureBuyDaimond()
    {
        // The recharge panel is created two levels above this slot.
        GameObject RechargeObj = ResourceLoader.CreateCommonObj("RechargeStorePanel", transform.parent.parent);
        RechargeObj.GetComponent<UIRechargeStorePanel>().Init();
    }

    void CancelBuy()
    {

    }

    private void Cancel()
    {
        if (isGuide)
        {
            EndNoviceGuide();
        }
        if (treasureTip != null)
        {
            treasureTip.gameObject.SetActive(false);
        }
    }

    public void Refresh()
    {
        if (info == null)
        {
            TreasureBG.spriteName = "TreasureBG1";
            TreasureBG.MakePixelPerfect();
            TreasureTP.enabled = false;
            TreasureIcon.spriteName = string.Empty;
            NotOpen.SetActive(false);
            Opening.SetActive(false);
            Open.SetActive(false);
            NoTreasure.SetActive(true);
        }
        else
        {
            NoTreasure.SetActive(false);
            switch (info.GetType())
            {
                case 1:
                    TreasureIcon.spriteName = "SilverBox";
                    break;
                case 2:
                    TreasureIcon.spriteName = "GoldBox";
                    break;
                case 3:
                    TreasureIcon.spriteName = "PurpleBox";
                    break;
                default:
                    break;
            }

            // The name is set before the type 0 check, so type 0 shows the empty name, then logs
            // an error and draws no state visuals.
            NameLabel.SetText(boxNames[info.GetType()]);

            // The bounce tween and the ready background are reset here and turned back on only for
            // state 2.
            TreasureTP.enabled = false;
            TreasureBG.spriteName = "TreasureBG1";
            TreasureBG.MakePixelPerfect();
            if (info.GetType() == 0)
            {
                Debug.LogError("chest box type is error  the type = 0");
                return;
            }
            switch (info.GetState())
            {
                case 5:
                    NotOpen.SetActive(true);
                    Opening.SetActive(false);
                    Open.SetActive(false);
                    NeedTimeLabel.SetText("{0}小时", info.GetOpenNeedHours());
                    break;
                case 3:
                    NotOpen.SetActive(false);
                    Opening.SetActive(true);
                    Open.SetActive(false);
                    // The diamond cost and remaining time are read at Refresh time and change on
                    // screen only when Refresh runs again.
                    DiamondLabel.text = info.TimeToDiamond() + string.Empty;
                    TimeLabel.text = Utils.GetTimeString(info.GetRemainigTimes());
                    break;
                case 2:
                    NotOpen.SetActive(false);
                    Opening.SetActive(false);
                    Open.SetActive(true);
                    TreasureTP.enabled = true;
                    TreasureBG.spriteName = "TreasureBG2";
                    TreasureBG.MakePixelPerfect();
                    break;
                default:
                    break;
            }
        }
    }
    public TreasureInfo GetInfo()
    {
        return info;
    }
    public void PlayJump()
    {
        if (TreasureIcon == null)
        {
            return;
        }
        // DOTween punch on the icon's scale: -0.2 on x and 0.25 on y, over 1 second with vibrato 4
        // and elasticity 0.1.
        TreasureIcon.transform.DOPunchScale(new Vector3(-0.2f, 0.25f, 0), 1f, 4, 0.1f);
    }
    public void OpenBoxNoviceGuide()
    {
        if(Singleton<PlayerData>.Instance.NeedGuide(GuideIndex.OpenBox))
        {
            isGuide = true;
            NoviceGuide.SetHightLight(transform, "消耗钻石可立刻解锁，本次解锁免费。");
        }
    }
    public void EndNoviceGuide()
    {
        NoviceGuide.ClearHightLight();
        NoviceGuide.NoviceGuideGameObject.SetActive(false);
        Singleton<PlayerData>.Instance.CloseGuide(GuideIndex.OpenBox);
    }
}
