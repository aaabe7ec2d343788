/*
 * Shows a VIP privileges page. Init picks the male or female outfit preview from player data,
 * stores the callbacks and sets the browsed level (showLevel) to the player's VIP level, at least
 * 1. It then calls Refresh, which draws the player's real progress toward the next level and
 * rebuilds the perk list from the GameDB VIP config row for showLevel. Touch handlers step
 * showLevel within 1..MAXVIP and redraw, open a recharge store that is handed Refresh, or run the
 * back callback. Init must run first, since it assigns PlayerEquCtrl.
 */
using UnityEngine;
using System;
public class UIVIPPanel : ButtonInterface
{

    public GameObject addVipBorder;
    public UILabel VIP1;
    public UILabel VIP2;
    public UILabel TitleLabel;
    public UISprite ProgressBar;
    public GameObject LeftArrow;
    public GameObject RightArrow;
    public UILabel VIPLevelLabel;
    public UIGrid desGrid;
    public GameObject[] Items;
    public ChangeEquController PlayerGrilEquCtrl;
    public ChangeEquController PlayerManEquCtrl;
    /// <summary>
    /// Chosen in Init and used by Refresh for addType 5 suit previews, so it stays null until Init
    /// has run.
    /// </summary>
    ChangeEquController PlayerEquCtrl;

    public UILabel Item1Label;
    public UILabel Item3Label;
    public UISprite Item1Icon;
    public UISprite Item1BG;
    public UISprite Item1Light;

    int level;
    /// <summary>
    /// The VIP level being browsed, separate from the player's real level; Init and the arrow
    /// handlers keep it within 1..MAXVIP.
    /// </summary>
    int showLevel;

    Action backAction;
    Action buyAction;

    public void Init(Action back, Action buac)
    {
        PlayerGrilEquCtrl.gameObject.SetActive(false);
        PlayerManEquCtrl.gameObject.SetActive(false);

        // Both previews were hidden above, so only the one matching the player's gender ends up
        // active.
        if (Singleton<PlayerData>.Instance.selfData.IsMan())
        {
            PlayerEquCtrl = PlayerManEquCtrl;
        }
        else
        {
            PlayerEquCtrl = PlayerGrilEquCtrl;
        }

        PlayerEquCtrl.gameObject.SetActive(true);

        buyAction = buac;
        backAction = back;
       
        showLevel = Singleton<PlayerData>.Instance.GetVip();
        // There is no page for VIP 0, so a player at level 0 starts browsing at level 1.
        if (showLevel == 0)
        {
            showLevel = 1;
        }
        ProgressBar.fillAmount = 0;
        Refresh();
    }

    public void Refresh()
    {
        RightArrow.SetActive(true);
        LeftArrow.SetActive(true);
        if (showLevel <= 1)
        {
            LeftArrow.SetActive(false);
        }

        // The bar fills as 1 minus GetVipProgress, so a progress value of 0.25 draws it
        // three-quarters full; the max-level branch below forces it full.
        ProgressBar.fillAmount = 1 - Singleton<PlayerData>.Instance.GetVipProgress();

        // The header uses the player's real VIP level, not showLevel, so it does not change while
        // the arrows are used.
        if (Singleton<PlayerData>.Instance.GetVip() >= GameConfig.MAXVIP)
        {
            VIP1.text = GameConfig.MAXVIP.ToString();
            VIP2.text = "Max";
            TitleLabel.SetText("您VIP已经到达满级！");
            ProgressBar.fillAmount = 1;
        }
        else
        {
            VIP1.text = Singleton<PlayerData>.Instance.GetVip().ToString();
            VIP2.text = (Singleton<PlayerData>.Instance.GetVip() + 1).ToString();
            // GetVipExp fills the placeholder as the number of diamonds still needed.
            TitleLabel.SetText("再充值{0}个钻石可升级", Singleton<PlayerData>.Instance.GetVipExp());
        }
        if (showLevel >= GameConfig.MAXVIP)
        {
            RightArrow.SetActive(false);
        }
        VIPLevelLabel.SetText("VIP {0}   特权", showLevel);
        // Each child is detached before Destroy because Destroy only takes effect at the end of
        // the frame; without the detach, childCount would never drop, the loop would not end and
        // Reposition would still lay out the old labels.
        while (desGrid.transform.childCount > 0)
        {
            GameObject g = desGrid.transform.GetChild(0).gameObject;
            g.transform.parent = null;
            GameObject.Destroy(g);
        }
        // Slot 0 shows an item icon, slot 1 a text perk and slot 2 the suit preview; all are
        // hidden here and at most one is shown again below.
        for (int i = 0; i < Items.Length; i++)
        {
            Items[i].SetActive(false);
        }
        // A config string of "0" means that row has no entry for this perk slot.
        if (GameDB.GetVipConfig(showLevel).str1 != "0")
        {
            if (GameDB.GetVipConfig(showLevel).addType == 4)
            {
                Item1Label.SetText(GameDB.GetVipConfig(showLevel).str1);
                Items[0].SetActive(true);
                ItemInfo inf = new ItemInfo(GameDB.GetVipConfig(showLevel).addId);
                Item1Icon.spriteName = inf.GetItemIconName();
                Item1BG.spriteName = inf.GetEquipRareBG();
                Item1Light.gameObject.SetActive(false);
                // Items of rarity above 1 get a glow sprite one step lower, e.g. rarity 3 uses
                // "EquipBGLight2".
                if (inf.GetRealRareLv() > 1)
                {
                    Item1Light.gameObject.SetActive(true);
                    Item1Light.spriteName = "EquipBGLight" + (inf.GetRealRareLv() - 1);
                }
            }
            else if (GameDB.GetVipConfig(showLevel).addType == 5)
            {
                Items[2].SetActive(true);
                PlayerEquCtrl.ChangeSuit(GameDB.GetVipConfig(showLevel).addId);
                Item3Label.SetText(GameDB.GetVipConfig(showLevel).str1);
            }
            else
            {
                // Any addType other than 4 or 5 becomes a plain text label in the grid.
                GameObject gg = PrefabManager.instance.CreateObject("VIPLabelPrefab", desGrid.transform).gameObject;
                gg.GetComponent<UILabel>().SetText(GameDB.GetVipConfig(showLevel).str1);
                Items[1].SetActive(true);
            }
        }
        // From here on, each string is a format template filled with its paired config number,
        // such as addCount2 or goldTree.
        if (GameDB.GetVipConfig(showLevel).str2 != "0")
        {
            GameObject gg = PrefabManager.instance.CreateObject("VIPLabelPrefab", desGrid.transform).gameObject;
            gg.GetComponent<UILabel>().SetText(GameDB.GetVipConfig(showLevel).str2, GameDB.GetVipConfig(showLevel).addCount2);
        }
        if (GameDB.GetVipConfig(showLevel).str3 != "0")
        {
            GameObject gg = PrefabManager.instance.CreateObject("VIPLabelPrefab", desGrid.transform).gameObject;
            gg.GetComponent<UILabel>().SetText(GameDB.GetVipConfig(showLevel).str3, GameDB.GetVipConfig(showLevel).goldTree);
        }
        if (GameDB.GetVipConfig(showLevel).str4 != "0")
        {
            GameObject gg = PrefabManager.instance.CreateObject("VIPLabelPrefab", desGrid.transform).gameObject;
            gg.GetComponent<UILabel>().SetText(GameDB.GetVipConfig(showLevel).str4, GameDB.GetVipConfig(showLevel).buyPower);
        }
        if (GameDB.GetVipConfig(showLevel).str5 != "0")
        {
            GameObject gg = PrefabManager.instance.CreateObject("VIPLabelPrefab", desGrid.transform).gameObject;
            gg.GetComponent<UILabel>().SetText(GameDB.GetVipConfig(showLevel).str5, GameDB.GetVipConfig(showLevel).ticketCount);
        }
        if (GameDB.GetVipConfig(showLevel).str6 != "0")
        {
            GameObject gg = PrefabManager.instance.CreateObject("VIPLabelPrefab", desGrid.transform).gameObject;
            gg.GetComponent<UILabel>().SetText(GameDB.GetVipConfig(showLevel).str6);
        }
        // Lays out the labels created above so they do not overlap.
        desGrid.Reposition();
    }
    /// <summary>
    /// Chooses the action by the name of the touched object.
    /// </summary>
    public override void procTouchUp(GameObject n)
    {
        switch (n.name)
        {
            case "BackBtn":
                {
                    if (backAction != null)
                    {
                        backAction();
                    }
                }
                break;
            case "RechargeBtn":
                {
                    GameObject g = ResourceLoader.CreateCommonObj("RechargeStorePanel", this.transform.parent);
                    // Refresh is passed to the store so it can redraw this panel, for example
                    // after a recharge.
                    g.GetComponent<UIRechargeStorePanel>().Init(Refresh, true);
                    break;
                }
            case "LeftArrow":
                {
                    // The left arrow is hidden at level 1, and this clamp also keeps showLevel at
                    // 1 or more.
                    showLevel--;
                    if (showLevel < 1)
                    {
                        showLevel = 1;
                    }
                    Refresh();
                    break;
                }
            case "RightArrow":
                {
                    showLevel++;
                    // The right arrow is hidden at MAXVIP, and this clamp also keeps showLevel
                    // from going past it.
                    if (showLevel > GameConfig.MAXVIP)
                    {
                        showLevel = GameConfig.MAXVIP;
                    }
                    Refresh();
                    break;
                }

            default:
                break;
        }
    }
}
