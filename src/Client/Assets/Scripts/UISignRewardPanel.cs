/*
 * Sign-in reward panel. Init lays out one item per entry in the sign reward list and moves a
 * highlight onto the current day's item. Touching that item while its reward can be claimed claims
 * it, marks it done and shows the reward through EquipCompose. Touching any other item shows that
 * reward's details instead. The highlight is visible only while the current reward can be claimed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UISignRewardPanel : ButtonInterface
{
    public Transform SignRewardItemLight;

    public Transform SignRewardItem;

    public UIGrid SignRewardItemGrid;

    /// <summary>
    /// Created items by 0-based position; SetLight uses this array to find the item for a day.
    /// </summary>
    GameObject[] Items;

    Action backAction;

    /// <summary>
    /// Rewards waiting to be shown by ShowGetItem; filled when a reward is claimed.
    /// </summary>
    List<ItemInfo> items;

    EquipCompose compose;

    public void Init(Action back)
    {
        this.backAction = back;


        List<ItemInfo> lis = Singleton<PlayerData>.Instance.GetSignInfo().GetRewardList();
        Items = new GameObject[lis.Count];
        for (int i = 0; i < lis.Count; i++)
        {
            GameObject obj = PrefabManager.instance.CreateObject("SignRewardItem", this.SignRewardItem);
            // Item ids are 1-based (i + 1) so they can be compared with the current sign index.
            obj.GetComponent<SignRewardItem>().Init(lis[i], this.gameObject, i + 1);
            obj.SetActive(true);
            obj.name = "item";

            Items[i] = obj;
        }
        this.SignRewardItemGrid.Reposition();

        // The current sign index is 1-based, so index 3 highlights Items[2].
        SetLight(Singleton<PlayerData>.Instance.GetSignInfo().GetCurrentSignIndex() - 1);
    }

    public void SetLight(int id)
    {
        if (Singleton<PlayerData>.Instance.GetSignInfo().AllowGetSignReward())
        {
            this.SignRewardItemLight.gameObject.SetActive(true);
        }
        else
        {
            this.SignRewardItemLight.gameObject.SetActive(false);
        }
        Debug.Log("items.count ] " + Items.Length + " id === " + id);
        // Reparented with worldPositionStays false and then zeroed, so the highlight sits at the
        // item's origin.
        this.SignRewardItemLight.SetParent(Items[id].transform, false);
        this.SignRewardItemLight.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Shows queued rewards one at a time. Each EquipCompose gets ShowGetItem as its callback, so
    /// finishing one display pops the next, and the same display object is reused. When the queue
    /// is empty the display is dismissed.
    /// </summary>
    public void ShowGetItem()
    {
        if (items.Count > 0)
        {
            ItemInfo item = items[0];
            items.RemoveAt(0);
            if (compose == null)
            {
               compose = PrefabManager.instance.CreateObject("EquipCompose", transform).GetComponent<EquipCompose>();
            }
            compose.Init(item, ShowGetItem);
        }
        else
        {
            if (compose != null)
            {
                compose.Dis();
            }
        }
    }
    public override void procTouchUp(GameObject n)
    {
        switch (n.name)
        {
            case "item":
                bool tmp = true;
                // A touch claims only when the item's id matches the current sign index and the
                // reward can still be claimed; otherwise tmp stays true and the details are shown.
                if (n.GetComponent<SignRewardItem>().GetID() == Singleton<PlayerData>.Instance.GetSignInfo().GetCurrentSignIndex() && Singleton<PlayerData>.Instance.GetSignInfo().AllowGetSignReward())
                {
                    Singleton<PlayerData>.Instance.GetSignInfo().GetSignReward(n.GetComponent<SignRewardItem>());
                    this.SignRewardItemLight.gameObject.SetActive(false);
                    n.GetComponent<SignRewardItem>().SetIsDone(true);

                    items = new List<ItemInfo>();
                    items.Add(n.GetComponent<SignRewardItem>().GetItemInfo());
                    ShowGetItem();

                    tmp = false;
                }

                if (tmp)
                {
                    ItemInfo item = n.GetComponent<SignRewardItem>().GetItemInfo();
                    if (item.GetItemType() == ItemType.EQUIP)
                    {
                        TipTools.ShowEquipItemShow(item);
                    }
                    else if (item.GetItemType() == ItemType.EQUIP_CHIP)
                    {
                        // A chip shows the equipment it composes into, looked up by GetCompId.
                        ItemInfo showItem = new ItemInfo(item.GetCompId());
                        TipTools.ShowEquipItemShow(showItem);
                    }
                    else if (item.GetItemType() == ItemType.MERCENARY || item.GetItemType() == ItemType.MERCENARY_CHIP)
                    {
                        TipTools.ShowMercenaryItemShow(new MercenarInfo(item.GetParam()));
                    }
                    else
                    {
                        TipTools.ShowTip(item.GetNote(), 2F);
                    }
                }


                break;

            case "BackBtn":
                if (this.backAction != null)
                {
                    this.backAction();
                }
                break;


        }
    }
}
