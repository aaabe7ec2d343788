/*
 * Fills one sign-in reward cell from an ItemInfo and a day id, and keeps both so callers can read
 * them back or mark the cell claimed later. Init must run before the getters or SetIsDone, since
 * Init is what assigns the stored info and id.
 */
using UnityEngine;

public class SignRewardItem : MonoBehaviour
{
    public UISprite Icon;
    public UILabel NameLabel;
    public Btn ItemBtn;
    public UILabel NumLabel;
    public GameObject Num;
    public GameObject IsDone;
    public UISprite Light;
    public GameObject ChipIcon;
    public UISprite RareSprite;
    public UILabel DayLabel;

    private ItemInfo info;
    private int id;

    public void Init(ItemInfo inf, GameObject bin,int id)
    {
        info = inf;
        // The count badge appears only for amounts above 1, and the currency branch below hides it
        // again whatever the amount.
        Num.SetActive(info.GetNum() > 1);
        if (info.GetId() == GameConfig.GOLD_ITEMID || info.GetId() == GameConfig.DAIMOND_ITEMID || info.GetId() == GameConfig.FIGHT_ITEMID)
        {
            Num.SetActive(false);
            NameLabel.text = info.GetNum() + info.GetName();
        }
        else
        {
            NameLabel.color = Color.white;
            NameLabel.text = info.GetColorName();
            NumLabel.text = info.GetNum().ToString();
        }
        Icon.spriteName = info.GetItemIconName();
        ChipIcon.SetActive( info.GetTableIndex() == ItemTabelIndex.CHIPS);
        // Days before the player's current sign index show as done: with index 3, ids 0 to 2 get
        // the IsDone marker and id 3 does not.
        if(id < Singleton<PlayerData>.Instance.GetSignInfo().GetCurrentSignIndex())
        {
            IsDone.SetActive(true);
        }
        else
        {
            IsDone.SetActive(false);
        }
        ItemBtn.bin = bin;
        this.id = id;
        
        Light.gameObject.SetActive(false);
        if (info.GetRealRareLv() > 1)
        {
            Light.gameObject.SetActive(true);
            // Rare level 2 gives "EquipBGLight1" and level 3 gives "EquipBGLight2"; level 1 or
            // below keeps the light hidden.
            Light.spriteName = "EquipBGLight" + (info.GetRealRareLv() - 1);
        }
        RareSprite.spriteName = info.GetEquipRareBG();
        DayLabel.SetText("第{0}天",id);
    }

    public ItemInfo GetItemInfo()
    {
        return info;
    }
    /// <summary>
    /// Only swaps the stored info; nothing on screen is redrawn.
    /// </summary>
    public void ResetItemInfo(ItemInfo ninfo)
    {
        info = ninfo;
    }

    public void SetIsDone(bool isDone)
    {
        IsDone.SetActive(isDone);
    }
    public int GetID()
    {
        return id;
    }
}
