/*
 * Fighting-spirit screen: the player spends a resource to practise. Each practice advances a
 * temporary level, shown as points and lights, that eventually yields a level and spendable
 * points. Those points are spread over eight attribute items. A reset is free the first time and
 * costs diamonds afterward. Every successful change goes through Refresh, which rebuilds the
 * attribute texts, resource bar and level label from info. During the guide, isGuide moves the
 * highlight from practice to the HP item to the back button.
 */
using System;
using UnityEngine;

public class UIFightingSpirit : ButtonInterface
{
    public UILabel LevelLabel;
    public UILabel FightingSpiritLabel;
    public UILabel FSCountLabel;
    public UISprite FSCountSprite;
    public FightingSpiritItem[] Items;
    public UILabel AttributeLabel;
    public UILabel AttributeAddLabel;

    public GameObject[] FSPoints;
    public GameObject CountLight;
    public UISprite[] FSLights;

    public Transform BackBtn;
    public Transform HPBtn;
    public Transform PracticeBtn;

    public GameObject TipPanel;

    private Action backAction;
    private FightInfo info;
    private bool isGuide = false;

    public void Init(Action back,FightInfo inf)
    {
        WorldMapView.InitBattlePowerNum(Singleton<PlayerData>.Instance.GetSelfDataBattleNum());
        // Safe before info is assigned, since the guide check only reads PlayerData.
        OpenNoviceGuide();
        backAction = back;
        info = inf;
        // Both calls read info, so they must follow the assignment above.
        SetFSPoint();
        Refresh();
    }

    public override void procTouchUp(GameObject n)
    {
        switch (n.name)
        {
            case "BackBtn":
                if (isGuide)
                {
                    EndNoviceGuide();
                }
                if (backAction != null)
                {
                    backAction();
                }
                break;
            //重置===============
            case "ResetBtn":
                Debug.Log("重置");
                // The confirm callback is ResetFSLevel, and the message depends on whether the
                // free first reset has been used.
                TipTools.ShowDailog(info.IsFirst() ? "是否将战魂加点重置?\n第一次免费！" : string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("是否花费{0}钻石将战魂加点重置?"), GameConfig.GetDaimond(GameConfig.FIGHT_RESET_PRICE)), true, ResetFSLevel, null, null, true);
                break;
            //修炼==================
            case "PracticeBtn":
                // AddSourceLv reports success. In the guide, practice stays highlighted until
                // points are available, then the highlight moves to the HP item.
                if (info.AddSourceLv())
                {
                    if (isGuide)
                    {
                        if (info.GetRemaingPoint() <= 0)
                        {
                            NoviceGuide.ClearHightLight();
                            NoviceGuide.SetHightLight(PracticeBtn, "点击修炼", 3, true);
                        }
                        else
                        {                            
                            NoviceGuide.ClearHightLight();
                            NoviceGuide.SetHightLight(HPBtn, "可在八项属性生命，法力，攻击，\n防御，暴击，命中，闪避，\n持续时间中自由在分配战魂点数，\n点击图标消耗战魂点数提升等级");
                            
                        }
                    }
                    SetFSPoint();
                    Refresh();
                }
                else
                {
                    // On failure, reaching FIGHT_MAX_LV is told apart from simply lacking
                    // resource.
                    if (info.GetLv(false) >= GameConfig.FIGHT_MAX_LV)
                    {
                        TipTools.ShowTip("已达到修炼上限！", 2f);
                    }
                    else
                    {
                        TipTools.ShowTip("战魂不足...", 2f);
                    }
                }
                break;
            //属性===================
            case "Item1":
            case "Item2":
            case "Item3":
            case "Item4":
            case "Item5":
            case "Item6":
            case "Item7":
            case "Item8":
                // "Item" is four characters long, so for example "Item3" parses to 3 and selects
                // index 2.
                SetFSLevel(int.Parse(n.name.Substring(4)) - 1);
                break;
            //提示====
            case "TipSureBtn":
                TipPanel.SetActive(false);
                if (isGuide)
                {                    
                    NoviceGuide.SetHightLight(PracticeBtn, "点击修炼，消耗战魂，连续修炼4次，\n提升一级并获得战魂点数", 3, true);                    
                }
                break;
                //说明
            case "FSExplainBtn":
                TipPanel.SetActive(true);
                break;
            case "AddBtn":
                Debug.Log("获取途径");
                GameObject clipObj = PrefabManager.instance.CreateObject("ClipPathway", transform.parent);
                ClipPathway clip = clipObj.GetComponent<ClipPathway>();
                clip.Init(new ItemInfo(GameConfig.FIGHT_ITEMID),Refresh);
                break;
        }
    }
    /// <summary>
    /// The free path refreshes before SetFirst marks the free reset as used. The paid path resets
    /// only if UseDaimond succeeds, otherwise it offers to recharge. Player data is saved on every
    /// path, including the failed one.
    /// </summary>
    void ResetFSLevel()
    {
        if (info.IsFirst())
        {
            info.Reset();
            Refresh();
            info.SetFirst();
        }
        else
        {
            if (Singleton<PlayerData>.Instance.UseDaimond(GameConfig.GetDaimond(GameConfig.FIGHT_RESET_PRICE)))
            {
                info.Reset();
                Refresh();
            }
            else
            {
                TipTools.ShowDailog("钻石不足，请充值钻石!", true, SureBuyDaimond, CancelBuy, null,true);
            }
        }
        Singleton<BatNet>.Instance.SavePlayerData();
    }
    void SureBuyDaimond()
    {
        GameObject modeObj = ResourceLoader.CreateCommonObj("RechargeStorePanel", transform.parent);
        modeObj.GetComponent<UIRechargeStorePanel>().Init(null,true);
    }
    void CancelBuy()
    { 
        
    }

    /// <summary>
    /// Any attempt, successful or not, moves the guide highlight to the back button. On failure, an
    /// attribute at FIGHT_POINT_MAX_LV is told apart from lacking points.
    /// </summary>
    void SetFSLevel(int index)
    {
        if (isGuide)
        {
            NoviceGuide.ClearHightLight();
            NoviceGuide.SetHightLight(BackBtn, "退出");
        }
        if (info.SetPros(index))
        {
            Refresh();
        }
        else
        {
            if (info.GetPros()[index] >= GameConfig.FIGHT_POINT_MAX_LV)
            {
                TipTools.ShowTip("此属性已经达到修炼上限！", 2f);
            }
            else
            {
                TipTools.ShowTip("修炼次数不足！", 2f);
            }
        }
    }

    /// <summary>
    /// With temporary level t, points and lights 0 to t-1 are shown. Lights below t-1 are red and
    /// the newest is white. For example, t = 3 gives lights 0 and 1 red, light 2 white, and
    /// CountLight shown.
    /// </summary>
    void SetFSPoint()
    {
        for (int i = 0; i < FSPoints.Length; i++)
        {
            FSPoints[i].SetActive((i < info.GetTempLv()) ? true : false);
        }
        for (int i = 0; i < FSLights.Length; i++)
        {
            FSLights[i].color = Color.white;
            FSLights[i].gameObject.SetActive((i < info.GetTempLv()) ? true : false);
            if (i < info.GetTempLv() - 1)
            {
                FSLights[i].color = new Color(0.733333333f, 0f, 0f);
            }
        }
        CountLight.SetActive(info.GetTempLv() == 3);
    }

    public void Refresh()
    {
        string attRStr = string.Empty;
        string attAddStr = string.Empty;
        // GetPros must have at least as many entries as Items.
        for (int i = 0; i < Items.Length; i++)
        {
            Items[i].SetLevel(info.GetPros()[i]);
        }
        // Config ids run 1 to 8 while the pros array runs 0 to 7, hence i + 1.
        for (int i = 0; i < 8; i++)
        {
            // AttID 0 is shown with an S suffix. PRE-type attributes are multiplied by 100 and
            // shown as percentages, e.g. 0.05 as 5%. Other types are shown as plain numbers.
            if (info.GetConfig(i + 1).AttID == 0)
            {
                attRStr = attRStr + Singleton<TextTool>.Instance.LanguageForNGUI(info.GetConfig(i + 1).Name) + ":    " + info.GetConfig(i + 1).InitNum + "S\n";
                attAddStr = attAddStr + "+" + (info.GetConfig(i + 1).EverLevel * info.GetPros()[i]).ToString() + "S\n";
            }
            else
            {
                if (GameDB.GetAttributeConfig(info.GetConfig(i + 1).AttID).Type == "PRE")
                {
                    attRStr = attRStr + Singleton<TextTool>.Instance.LanguageForNGUI(info.GetConfig(i + 1).Name) + ":    " + info.GetConfig(i + 1).InitNum * 100 + "%\n";
                    attAddStr = attAddStr + "+" + info.GetConfig(i + 1).EverLevel * info.GetPros()[i] * 100 + "%\n";
                }
                else
                {
                    attRStr = attRStr + Singleton<TextTool>.Instance.LanguageForNGUI(info.GetConfig(i + 1).Name) + ":    " + info.GetConfig(i + 1).InitNum + "\n";
                    attAddStr = attAddStr + "+" + info.GetConfig(i + 1).EverLevel * info.GetPros()[i] + "\n";
                }
            }
        }
        AttributeLabel.text = attRStr;
        AttributeAddLabel.text = attAddStr;
        // The count shows in the first colour when the resource covers the next level, else in
        // red. The bar fills by the same ratio.
        string color = (Singleton<PlayerData>.Instance.GetFightSource() >= info.GetLevupNeddSource()) ? "[DEDA78]" : "[FF0000]";
        FSCountLabel.text = color + Singleton<PlayerData>.Instance.GetFightSource() + "[-]/" + info.GetLevupNeddSource();
        FSCountSprite.fillAmount = (float)Singleton<PlayerData>.Instance.GetFightSource() / info.GetLevupNeddSource();
        LevelLabel.SetText("第{0}级", info.GetLv(false));
        FightingSpiritLabel.text = info.GetRemaingPoint().ToString();

        WorldMapView.SetBattlePowerNum(Singleton<PlayerData>.Instance.GetSelfDataBattleNum());
    }    

    public void OpenNoviceGuide()
    {
        if (Singleton<PlayerData>.Instance.NeedGuide(GuideIndex.FightingSpirit))
        {
            isGuide = true;
            TipPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Also clears isGuide, so later touches skip the guide steps.
    /// </summary>
    public void EndNoviceGuide()
    {
        isGuide = false;
        NoviceGuide.ClearHightLight();
        NoviceGuide.NoviceGuideGameObject.SetActive(false);
        Singleton<PlayerData>.Instance.CloseGuide(GuideIndex.FightingSpirit);
    }
}
