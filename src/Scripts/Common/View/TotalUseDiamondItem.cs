/*
 * One milestone row for total diamonds spent. Init takes a 0-based index, loads BuyConfig index +
 * 1 and draws the two reward icons. Refresh picks one of three state objects from the player's buy
 * state at that index and from the spent count measured against config.Number3. Touching an item
 * icon shows a detail view for that reward.
 */
using UnityEngine;

public class TotalUseDiamondItem : ButtonInterface
{
    public UILabel CountLabel;

    public UILabel ProCountLabel;


    public UISprite Icon1;
    public UISprite Icon2;

    public UILabel Num1;
    public UILabel Num2;

    public GameObject State1; //未完成
    public GameObject State2; //可领取
    public GameObject State3; //已领取

    public Btn ReceiveBtn;

    int count;

    BuyConfig config;

    int index;
    public void Init(int index, int count, GameObject bin)
    {
        this.count = count;
        // Config ids are 1-based, so row 0 reads config 1; config and index must be set before
        // Refresh reads them.
        config = GameDB.GetBuyConfig(index + 1);
        this.index = index;
        Refresh();
        ReceiveBtn.bin = bin;
        CountLabel.SetText("{0}颗", config.Number3);
        ItemInfo info = new ItemInfo(config.ID1);
        if (info.GetItemType() == ItemType.EQUIP_CHIP || info.GetItemType() == ItemType.EQUIP)
        {
            if (!Singleton<PlayerData>.Instance.selfData.IsMan())
            {
                // For equipment or equipment chips, the shown reward switches to config.ID1 + 78
                // when IsMan() returns false.
                info = new ItemInfo(config.ID1 + 78);
            }
        }
        Icon1.spriteName = info.GetItemIconName();
        Num1.color = Color.white;
        Num1.text = info.GetColorName();
        info = new ItemInfo(config.ID2);
        if (info.GetItemType() == ItemType.EQUIP_CHIP || info.GetItemType() == ItemType.EQUIP)
        {
            if (!Singleton<PlayerData>.Instance.selfData.IsMan())
            {
                info = new ItemInfo(config.ID2 + 78);
            }
        }
        Icon2.spriteName = info.GetItemIconName();
        Num2.text = config.Number2.ToString();
    }

    public void Refresh()
    {
        // The three states exclude each other: all are cleared, then exactly one is turned on.
        State1.SetActive(false);
        State2.SetActive(false);
        State3.SetActive(false);
        if (Singleton<PlayerData>.Instance.GetBuyState()[index] == 0)
        {
            // Progress is capped at the threshold: count 350 with Number3 300 shows "300/300" and
            // the claimable state, while count 120 shows "120/300" and the unfinished state.
            if (count >= config.Number3)
            {
                State2.SetActive(true);
                ProCountLabel.text = config.Number3 + "/" + config.Number3;
            }
            else
            {
                State1.SetActive(true);
                ProCountLabel.text = count + "/" + config.Number3;
            }
        }
        else
        {
            // A nonzero buy state means the reward is claimed, shown as full progress.
            ProCountLabel.text = config.Number3 + "/" + config.Number3;
            State3.SetActive(true);
        }
    }

    public override void procTouchUp(GameObject n)
    {
        switch (n.name)
        {
            case "Item1":
                ItemInfo info = new ItemInfo(config.ID1);
                ShowItem(info);
                break;
            case "Item2":
                info = new ItemInfo(config.ID2);
                ShowItem(info);
                break;
        }
    }

    /// <summary>
    /// Equipment shows its own view, a chip shows the equipment from GetCompId, and mercenaries and
    /// their chips show a mercenary view built from GetParam; any other item shows its note as a
    /// 2-second tip.
    /// </summary>
    private void ShowItem(ItemInfo info)
    {
        if (info.GetItemType() == ItemType.EQUIP)
        {
            TipTools.ShowEquipItemShow(info);
        }
        else if (info.GetItemType() == ItemType.EQUIP_CHIP)
        {
            ItemInfo equip = new ItemInfo(info.GetCompId());
            TipTools.ShowEquipItemShow(equip);
        }
        else if (info.GetItemType() == ItemType.MERCENARY || info.GetItemType() == ItemType.MERCENARY_CHIP)
        {
            MercenarInfo merce = new MercenarInfo(info.GetParam());
            TipTools.ShowMercenaryItemShow(merce);
        }
        else
        {
            TipTools.ShowTip(info.GetNote(), 2.0f);
        }
    }

    public BuyConfig GetBuyConfig()
    {
        return config;
    }
}
