// 七天大礼的一天：第几天、当天的奖励（SevenConfig），以及领取按钮（ReceiveBtn）/已领取标记。每天只能领下一天的奖励。
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Init builds the reward icons once. Refresh can run again at any time to follow PlayerData's
/// seven-day count and its claimed-today flag.
/// </summary>
public class SevenDaySignItem : MonoBehaviour
{
    public UILabel DayLabel;
    public Transform Items;
    public UIGrid ItemsGrid;
    public Btn ReceiveBtn;
    public GameObject IsDone;

    int day;
    List<ItemInfo> itemList;

    public void Init(int day, GameObject bin)
    {
        this.day = day;
        // Presses on ReceiveBtn are forwarded to the ButtonInterface on bin, so the owning panel
        // handles claiming.
        this.ReceiveBtn.bin = bin;
        this.DayLabel.SetText("第{0}天", day);

        SevenConfig config = GameDB.GetSevenConfig(day);
        this.itemList = new List<ItemInfo>();
        // Three reward slots are read. A slot with id 0 is empty and skipped, so a day shows
        // between zero and three items.
        AddReward(config.ID1, config.Number1);
        AddReward(config.ID2, config.Number2);
        AddReward(config.ID3, config.Number3);

        for (int i = 0; i < this.itemList.Count; i++)
        {
            GameObject obj = PrefabManager.instance.CreateObject("LevelRewardItem", this.Items);
            obj.SetActive(true);
            obj.GetComponent<LevelRewardItem>().Init(this.itemList[i]);
            obj.GetComponent<LevelRewardItem>().HideStars();
        }
        this.ItemsGrid.Reposition();
        this.Refresh();
    }

    void AddReward(int id, int num)
    {
        if (id == 0)
        {
            return;
        }
        if (id == GameConfig.DAIMOND_ITEMID)
        {
            // The diamond amount in the config goes through GameConfig.GetDaimond before it is
            // shown.
            num = GameConfig.GetDaimond(num);
        }
        ItemInfo info = new ItemInfo(id, num, true);
        if (info.GetItemType() == ItemType.EQUIP || info.GetItemType() == ItemType.EQUIP_CHIP)
        {
            // When selfData.IsMan() is false, equipment and equipment chips are replaced by the
            // item whose id is 78 higher.
            if (!Singleton<PlayerData>.Instance.selfData.IsMan())
            {
                info = new ItemInfo(id + 78, num, true);
            }
        }
        this.itemList.Add(info);
    }

    public List<ItemInfo> GetItemList()
    {
        return this.itemList;
    }

    /// <summary>
    /// 已领取的天数之内显示已领取；今天还没领过时，下一天可以领取
    /// </summary>
    public void Refresh()
    {
        // Example: the count is 2 and today has not been claimed. Days 1 and 2 show as done, day 3
        // shows the button, and later days show nothing. Once today is claimed, day 3 loses its
        // button too.
        int count = Singleton<PlayerData>.Instance.GetSevenCount();
        bool isDone = this.day <= count;
        bool allowGet = this.day == count + 1 && !Singleton<PlayerData>.Instance.GetSevenIsShow();
        this.IsDone.SetActive(isDone);
        this.ReceiveBtn.gameObject.SetActive(allowGet);
    }
}
