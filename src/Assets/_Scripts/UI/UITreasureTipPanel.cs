/*
 * Shows a treasure box's tip panel: its icon, name, reward-kind count, and either an unlock
 * countdown with a diamond cost or an open button. Init stores the box info and two callbacks, and
 * FixedUpdate then redraws the state on every physics step. Button touches are routed by object
 * name either to those callbacks or to a preview list. GetItemList builds that list from the chest
 * config table, filtered by the player's role and the box type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class UITreasureTipPanel : ButtonInterface
{
    public UILabel TimeLabel;
    public UILabel DiamondLabel;
    public UILabel NameLabel;
    public UILabel CountLabel;
    public UISprite TreasureIcon;
    public GameObject TimeState;
    public GameObject OpenState;
    public LuckDrawItemShow ItemShow;
    /// <summary>
    /// Set only by Init, and Refresh reads it on every FixedUpdate, so Init must run before the
    /// first physics step or Refresh throws a NullReferenceException.
    /// </summary>
    TreasureInfo info;
    Action openNow;
    Action cancel;
    /// <summary>
    /// Indexed by TreasureInfo.GetType(), with slot 0 empty, so box types 1 to 3 have names. Any
    /// other value throws IndexOutOfRangeException here and in boxNames.
    /// </summary>
    string[] treasureName = new string[]{string.Empty,"SilverBox","GoldBox","PurpleBox",};

    string[] boxNames = new string[]{string.Empty,"白银宝箱","黄金宝箱","神奇宝箱",};
    public void Init(TreasureInfo inf, Action OpenNow, Action Cancel)
    {
        ItemShow.gameObject.SetActive(false);
        info = inf;
        openNow = OpenNow;
        cancel = Cancel;
        // The count shown is the box type plus two, so type 1 shows 3 kinds and type 3 shows 5.
        CountLabel.SetText("可获得{0}种道具",inf.GetType() +2);
        TreasureIcon.spriteName = treasureName[info.GetType()];
        NameLabel.SetText(boxNames[info.GetType()]);
    }
    void FixedUpdate()
    {
        Refresh();
    }
    public void Refresh()
    {
        // Nothing changes for eReceive or an unknown state, so the last shown sub-panel stays
        // visible. eUnLock re-reads the cost and remaining time on each call, which is what makes
        // the countdown tick.
        switch (info.GetState())
        {
            case Treasure.TreasureState.eReceive:
                break;
            case Treasure.TreasureState.eUnLock:
                OpenState.SetActive(false);
                TimeState.SetActive(true);
                DiamondLabel.SetText("花费{0}钻石立即打开宝箱", info.TimeToDiamond().ToString());
                TimeLabel.text = Utils.GetTimeString(info.GetRemainigTimes());
                break;
            case Treasure.TreasureState.eUnOpen:
                OpenState.SetActive(true);
                TimeState.SetActive(false);
                break;
            default:
                break;
        }
    }
    public override void procTouchUp(GameObject n)
    {
        // Touches are matched by GameObject name, so these strings must equal the object names in
        // the prefab. Callbacks left null are skipped.
        switch (n.name)
        {
            case "Close":
                if (cancel != null)
                {
                    cancel();
                }
                break;
            case "LookBtn":
                ItemShow.gameObject.SetActive(true);
                ItemShow.Init(GetItemList());
                break;
            case "OpenBtn":
                if (openNow != null)
                {
                    openNow();
                }
                break;
            case "ItemShowBG":
                ItemShow.gameObject.SetActive(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Collects the chest ids the player can get from this box type, then turns them into ItemInfo
    /// groups. There are four groups: equipment, mercenaries, exercise items and plain items from
    /// the ITEMS table. Each group is sorted by rarity, highest first, and the groups are appended
    /// in that order. Ids that fall into none of the four groups are dropped.
    /// </summary>
    List<ItemInfo> GetItemList()
    {
        List<ItemInfo> mylist = new List<ItemInfo>();
        List<int> ls = new List<int>();
        int roleId = Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetRoleId();
        int sex = Singleton<PlayerData>.Instance.GetRoleIdForJson(roleId);
        for (int i = 0; i < GameDB.GetChestConfigs().Count; i++)
        {
            // An entry with man 0 is kept for every player; any other entry is kept only when man
            // equals the value GetRoleIdForJson returns for the player's role id.
            if (GameDB.GetChestConfigs()[i].man == 0 || GameDB.GetChestConfigs()[i].man == sex)
            {
                // Each box type reads its own column: type 1 keeps ids with a nonzero CompId1,
                // type 2 CompId2 and type 3 CompId3. Any other type keeps nothing and returns an
                // empty list.
                switch (info.GetType())
                {
                    case 1:
                        if (GameDB.GetChestConfigs()[i].CompId1 != 0)
                        {
                            ls.Add(GameDB.GetChestConfigs()[i]._id);
                        }
                        break;
                    case 2:
                        if (GameDB.GetChestConfigs()[i].CompId2 != 0)
                        {
                            ls.Add(GameDB.GetChestConfigs()[i]._id);
                        }
                        break;
                    case 3:
                        if (GameDB.GetChestConfigs()[i].CompId3 != 0)
                        {
                            ls.Add(GameDB.GetChestConfigs()[i]._id);
                        }
                        break;
                    default:
                        break;
                }

            }
        }
        ItemInfo inf;
        //装备
        List<ItemInfo> templs = new List<ItemInfo>();
        for (int i = 0; i < ls.Count; i++)
        {
            // Every group pass builds a fresh ItemInfo per id with count 0, so the same id can be
            // checked against each of the four kinds.
            inf = new ItemInfo(ls[i], 0, false);
            if (inf.GetItemType() == ItemType.EQUIP)
            {
                templs.Add(inf);
            }     
        }
        templs.Sort((ItemInfo x, ItemInfo y) => {
            return y.GetRare().CompareTo(x.GetRare());
        });
        List<ItemInfo> mercenarls = new List<ItemInfo>();
        for (int i = 0; i < ls.Count; i++)
        {
            inf = new ItemInfo(ls[i], 0, false);
            if (inf.GetItemType() == ItemType.MERCENARY)
            {
                mercenarls.Add(inf);
            }
        }
        mercenarls.Sort((ItemInfo x, ItemInfo y) => {
            return y.GetRare().CompareTo(x.GetRare());
        });
        List<ItemInfo> weaponl = new List<ItemInfo>();
        for (int i = 0; i < ls.Count; i++)
        {
            inf = new ItemInfo(ls[i], 0, false);
            if (inf.GetItemType() == ItemType.EXERCISE)
            {
                weaponl.Add(inf);
            }
        }
        weaponl.Sort((ItemInfo x, ItemInfo y) => {
            return y.GetRare().CompareTo(x.GetRare());
        });
        List<ItemInfo> itemInfo = new List<ItemInfo>();
        for (int i = 0; i < ls.Count; i++)
        {
            inf = new ItemInfo(ls[i],0, false);
            if (inf.GetTableIndex() == ItemTabelIndex.ITEMS)
            {
                itemInfo.Add(inf);
            }
        }
        // List.Sort is not stable, so items of equal rarity may come out in any order.
        itemInfo.Sort((ItemInfo x, ItemInfo y) => { return y.GetRare().CompareTo(x.GetRare()); });

        for (int i = 0; i < templs.Count; i++)
        {
            mylist.Add(templs[i]);
        }
        for (int i = 0; i < mercenarls.Count; i++)
        {
            mylist.Add(mercenarls[i]);
        }
        for (int i = 0; i < weaponl.Count; i++)
        {
            mylist.Add(weaponl[i]);
        }
        for (int i = 0; i < itemInfo.Count; i++)
        {
            mylist.Add(itemInfo[i]);
        }

        return mylist;
    }
}
