/*
 * Opens a treasure chest and shows its rewards one at a time. Init sets the title and Spine
 * animation for the chest type, builds weighted reward tables from the chest config filtered by
 * the player's role, then draws the rewards into a queue and shows the first. Each drawn item is
 * added to the bag, and all items are saved once after drawing. Each press of TreasureOpenBtn
 * shows the next item. When the queue is empty, the panel destroys itself and runs the callback.
 * InitBoxWeigth must run before CreateItem, because DrawOne reads its tables.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 开宝箱
/// </summary>
public class TreasureOpen : ButtonInterface
{
    public SkeletonAnimation Anim;
    public Transform Items;
    public UIGrid ItemGrid;
    public UILabel TitleLabel;

    private TreasureInfo info;
    private Queue<ItemInfo> items;

    /// <summary>
    /// Indexed directly by chest type, so index 0 is unused and types 1 to 3 pick the later
    /// entries.
    /// </summary>
    private string[] titles = new string[] {
        string.Empty,
        "白银宝箱",
        "黄金宝箱",
        "神奇宝箱"
    };

    /// <summary>
    /// Indexed by chest type like titles; Init appends "2" to the chosen name before playing it.
    /// </summary>
    private string[] animNames = new string[] {
        string.Empty,
        "baiyin",
        "huang",
        "big"
    };
    private GameObject currentItem;
    private System.Action callBack;


    public void Init(TreasureInfo inf, System.Action ac)
    {
        callBack = ac;
        info = inf;
        TitleLabel.SetText(titles[inf.GetType()]);
        // When this one-shot animation finishes, AnimationEnd hides Anim.
        SkeletonAnimationController.SetEnd(Anim, AnimationEnd, 0, animNames[inf.GetType()] + "2", false);

        // The weight tables are rebuilt on every Init, so they follow the role the player has at
        // the moment the chest opens.
        InitBoxWeigth();
        CreateItem(inf.GetType());

        ShowItems();
    }

    /// <summary>
    /// 创建物品
    /// </summary>
    /// <param name="type">只传箱子类型</param>
    private void CreateItem(int type)
    {
        items = new Queue<ItemInfo>();
        // A chest of type t yields t + 2 items: 3 for type 1 and 5 for type 3.
        for (int i = 0, n = type + 2; i < n; i++)
        {
            items.Enqueue(DrawOne(type));
        }
        // Saves once, after every drawn item has already been added to the bag by DrawOne.
        Singleton<BatNet>.Instance.SaveAllItem();
    }

    /// <summary>
    /// Slot k (0 to 2) serves chest type k + 1 and uses column CompId(k+1) as the weight.
    /// chestWeight[k] holds running totals aligned with chestList[k], and totalWeight[k] holds the
    /// final sum.
    /// </summary>
    List<ChestConfig>[] chestList;
    List<int>[] chestWeight;
    int[] totalWeight;

    void InitBoxWeigth()
    {
        chestList = new List<ChestConfig>[GameConfig.MAX_CHESTBOX];
        chestWeight = new List<int>[GameConfig.MAX_CHESTBOX];
        for (int i = 0; i < chestList.Length; i++)
        {
            chestList[i] = new List<ChestConfig>();
            chestWeight[i] = new List<int>();
        }

        totalWeight = new int[GameConfig.MAX_CHESTBOX];

        int roleid = Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetRoleId();
        int sex = Singleton<PlayerData>.Instance.GetRoleIdForJson(roleid);

        for (int i = 0; i < GameDB.GetChestConfigs().Count; i++)
        {
            // A man value of 0 makes a config eligible for every role; any other value must equal
            // the value GetRoleIdForJson returns for the current role.
            if (GameDB.GetChestConfigs()[i].man == 0 || GameDB.GetChestConfigs()[i].man == sex)
            {
                if (GameDB.GetChestConfigs()[i].CompId1 != 0)
                {
                    // With weights 10, 20 and 30, the running totals stored are 10, 30 and 60, and
                    // totalWeight ends at 60.
                    totalWeight[0] += GameDB.GetChestConfigs()[i].CompId1;
                    chestList[0].Add(GameDB.GetChestConfigs()[i]);
                    chestWeight[0].Add(totalWeight[0]);
                }

                if (GameDB.GetChestConfigs()[i].CompId2 != 0)
                {
                    totalWeight[1] += GameDB.GetChestConfigs()[i].CompId2;
                    chestList[1].Add(GameDB.GetChestConfigs()[i]);
                    chestWeight[1].Add(totalWeight[1]);
                }

                if (GameDB.GetChestConfigs()[i].CompId3 != 0)
                {
                    totalWeight[2] += GameDB.GetChestConfigs()[i].CompId3;
                    chestList[2].Add(GameDB.GetChestConfigs()[i]);
                    chestWeight[2].Add(totalWeight[2]);
                }
            }
        }
    }

    /// <summary>
    /// 抽一个装备
    /// </summary>
    /// <returns>item.</returns>
    /// <param name="type">箱子类型</param>
    private ItemInfo DrawOne(int type)
    {
        #region 根据概率随机得到装备ID
        // The integer overload of Range excludes its maximum, so randResult lies in 0 to total - 1
        // and never equals the last running total.
        int randResult = UnityEngine.Random.Range(0, totalWeight[type - 1]);
        List<ChestConfig> listId = chestList[type - 1];
        int resultIndex = -1;

        for (int i = 0; i < listId.Count; i++)
        {
            int weight = chestWeight[type - 1][i];
            // A roll equal to entry i's running total is the first value of entry i + 1's range.
            // With totals 10, 30 and 60, a roll of 10 selects index 1.
            if (randResult == weight)
            {
                resultIndex = i + 1;
                break;
            }
        }

        if (resultIndex == -1)
        {
            for (int i = 0; i < listId.Count; i++)
            {
                int weight = chestWeight[type - 1][i];
                // Otherwise the first running total above the roll wins. With totals 10, 30 and
                // 60, rolls 0 to 9 pick index 0 and rolls 30 to 59 pick index 2.
                if (weight > randResult)
                {
                    resultIndex = i;
                    break;
                }
            }

            // Falls back to the first entry if no total exceeds the roll.
            if (resultIndex < 0)
            {
                resultIndex = 0;
            }
        }
        #endregion

        int itemid = 0;
        int itemcount = 0;

        itemid = listId[resultIndex]._id;

        switch (type)
        {
            case 1:
                // Gives a count from 0 to Param1 inclusive. With Param1 = 3, the roll is 0, 1, 2
                // or 3.
                itemcount = UnityEngine.Random.Range(0, listId[resultIndex].Param1 + 1);
                break;
            case 2:
                itemcount = UnityEngine.Random.Range(0, listId[resultIndex].Param1 + 1);
                break;
            case 3:
                itemcount = UnityEngine.Random.Range(0, listId[resultIndex].Param1 + 1);
                break;
        }

        // A roll of 0 is raised to 1, so every drawn item has at least one unit and a count of 1
        // is the most likely.
        if (itemcount < 1)
        {
            itemcount = 1;
        }

        ItemInfo item = new ItemInfo(itemid, 1, itemcount, listId[resultIndex].Rare);
        // The object returned by the bag replaces the one built here, and that returned object is
        // what the panel queues and displays.
        item = Singleton<PlayerData>.Instance.GetBag().AddItem(item, false, false);

        return item;
    }

    /// <summary>
    /// 动画播放结束
    /// </summary>
    /// <param name="state">State.</param>
    /// <param name="trackIndex">Track index.</param>
    void AnimationEnd(Spine.AnimationState state, int trackIndex)
    {
        // Hides the chest animation once it finishes, leaving the item display visible.
        Anim.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示物品
    /// </summary>
    private void ShowItems()
    {
        // Only one item object exists at a time; the previous one is destroyed before the next is
        // created.
        if (currentItem != null)
            Destroy(currentItem);
        currentItem = PrefabManager.instance.CreateObject("TreasureEquipItem", Items);
        // The queue must not be empty here; procTouchUp only calls this when items remain.
        ItemInfo item = items.Dequeue();
        currentItem.GetComponent<TreasureEquipItem>().Init(item);
    }

    /// <summary>
    /// 触摸弹起
    /// </summary>
    /// <param name="n">N.</param>
    public override void procTouchUp(GameObject n)
    {
        if (n.name == "TreasureOpenBtn")
        {
            // Once the last item has been shown, the next press closes the panel. The callback
            // runs after Destroy is requested, and Unity defers the actual removal to the end of
            // the frame.
            if (items.Count == 0)
            {
                Destroy(gameObject);
                callBack();
            }
            else
            {
                ShowItems();
            }
        }
    }
}
