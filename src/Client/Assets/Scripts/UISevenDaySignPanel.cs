/*
 * Seven-day sign-in panel. Init builds one item per day and positions the scroll bar by the number
 * of days already claimed. Pressing a ReceiveBtn inside an item adds that item's rewards to the
 * bag, advances the count and saves it to the server, then redraws the item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UISevenDaySignPanel : ButtonInterface
{
    public UIGrid Items;
    public UIScrollBar ScrollBar;

    Action backAction;

    public void Init(Action back)
    {
        this.backAction = back;

        // Days are numbered 1 to 7, and each item also gets this panel's GameObject.
        for (int i = 0; i < 7; i++)
        {
            GameObject obj = PrefabManager.instance.CreateObject("SevenDaySignItem", this.Items.transform);
            SevenDaySignItem tmp = obj.GetComponent<SevenDaySignItem>();
            tmp.Init(i + 1, this.gameObject);
        }
        // Dividing by 7F keeps the fraction: 3 claimed days gives about 0.43, where integer
        // division would give 0.
        ScrollBar.value = Singleton<PlayerData>.Instance.GetSevenCount() / 7F;

        this.Items.Reposition();
    }
    public override void procTouchUp(GameObject n)
    {
        switch (n.name)
        {
            case "BackBtn":
                if (this.backAction != null)
                {
                    this.backAction();
                }
                break;
            case "ReceiveBtn":
                // The button sits directly under its day item, so its parent holds the
                // SevenDaySignItem.
                SevenDaySignItem item = n.transform.parent.GetComponent<SevenDaySignItem>();
                List<ItemInfo> infos = item.GetItemList();
                for (int i = 0; i < infos.Count; i++)
                {
                    Singleton<PlayerData>.Instance.GetBag().AddItem(infos[i], true);
                }
                // Local data is updated before SaveSevenCount so that the saved value includes
                // this claim.
                Singleton<PlayerData>.Instance.SetSevenCount();
                Singleton<PlayerData>.Instance.SetSevenIsShow(true);
                Singleton<BatNet>.Instance.SaveSevenCount();

                item.Refresh();
                break;
        }



    }
}
