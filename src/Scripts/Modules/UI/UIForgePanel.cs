/*
 * Forge screen with a strengthen tab (BtnIndex 0) and an advance tab (1). Six slot buttons fill a
 * grid of the player's equipment for that slot. Tapping an item opens ForgePanel and remembers it,
 * and ForgeBtn makes it the selected item. The selected item drives the right-hand side, refilled
 * by SetForgeEquipment with one to three entries for the active tab. Old grid children are
 * detached before being destroyed so the grids reposition without them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class UIForgePanel : ButtonInterface
{

    public UISprite[] EquipmentBtns;

    public UISprite[] ForgeBtns;

    public GameObject Advanced;
    public GameObject Strengthen;

    public GameObject ForgePanel;
    public UILabel LevelLabel;
    public UILabel NextLevelLabel;
    public UILabel StarLabel;
    public UILabel NextStarLabel;

    public Stars MyStars;
    public Stars NextMyStars;

    public Transform AdvancedItems;
    public Transform StrengthenItems;
    public UIGrid AdvancedGrid;
    public UIGrid StrengthenGrid;
    public Transform ItemList;
    public UIScrollView ItemListScrollView;
    public UIGrid ItemListGrid;
    public GameObject AttributePanel;
    public GameObject AttributeLabel;
    public UILabel MoneyLabel;
    public UILabel SuccessLabel;
    public UISprite AdvancdIcon;
    public GameObject PromptLabel;
    public GameObject StrengthenPrompt;
    public GameObject StrengthenEquipment;

    private GameObject[] BagItems;
    /// <summary>
    /// Stays -1 until Init.
    /// </summary>
    private int BtnIndex = -1; //0 装备强化 1 装备进阶
    /// <summary>
    /// equipmentItem is the last tapped item; selectEquipmentItem is the one confirmed with
    /// ForgeBtn.
    /// </summary>
    private EquipmentItem equipmentItem;
    private EquipmentItem selectEquipmentItem;
    private Action backAction;

    /// <summary>
    /// Opens on the strengthen tab with the weapon slot listed.
    /// </summary>
    public void Init(Action back)
    {
        backAction = back;
        AttributePanel.SetActive(false);
        AttributeLabel.SetActive(true);
        ForgeBtns[0].spriteName = "skillsBtn";
        ForgeBtns[1].spriteName = "noimage";
        BtnIndex = 0;
        ChangeForge(0);
        ChangeEquipment(0);
    }

    public override void procTouchUp(GameObject n)
    {
        switch (n.name)
        {
            case "BackBtn":
                if (backAction != null)
                {
                    backAction();
                }
                break;
            case "ForgeBtn1":
                ForgeBtns[0].spriteName = "skillsBtn";
                ForgeBtns[1].spriteName = "noimage";
                ChangeForge(0);
                break;
            case "ForgeBtn2":
                ForgeBtns[1].spriteName = "skillsBtn";
                ForgeBtns[0].spriteName = "noimage";
                ChangeForge(1);
                break;
            case "WeaponBtn":
                ChangeEquipment(0);
                break;
            case "HatsBtn":
                ChangeEquipment(1);
                break;
            case "ClothesBtn":
                ChangeEquipment(2);
                break;
            case "ShoesBtn":
                ChangeEquipment(3);
                break;
            case "NecklaceBtn":
                ChangeEquipment(4);
                break;
            case "RingBtn":
                ChangeEquipment(5);
                break;
            // ChangeEquipment names every equipment item "item", so any tap on one lands here.
            case "item":
                equipmentItem = n.GetComponent<EquipmentItem>();
                ForgePanel.SetActive(true);
                break;
            // Without a new tap, the previous selection is kept, and the side panel is rebuilt
            // either way.
            case "ForgeBtn":
                if (equipmentItem != null)
                {
                    selectEquipmentItem = equipmentItem;
                }
                SetForgeEquipment();
                break;
            case "CloseBtn":
                ForgePanel.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Only EQUIP-type items whose equip position matches the slot index are listed.
    /// </summary>
    void ChangeEquipment(int index)
    {
        ItemInfo[] items = Singleton<PlayerData>.Instance.selfData.GetEquipByTypes(index, Singleton<PlayerData>.Instance.selfData.UseFashion());
        List<ItemInfo> infos = new List<ItemInfo>();
        foreach (var item in items)
        {
            if (item.GetItemType() == ItemType.EQUIP && item.GetEquipPos() == index)
            {
                infos.Add(item);
            }
        }

        ChangeEquipmentBtns(index);

        // GetComponentsInChildren includes ItemList itself, hence the name check. Children are
        // moved out first because Destroy only takes effect at frame end.
        Transform[] trans = ItemList.GetComponentsInChildren<Transform>(true);
        foreach (var tran in trans)
        {
            if (tran.name != "ItemList")
            {
                tran.SetParent(transform);
                GameObject.Destroy(tran.gameObject);
            }
        }
        // Resets the scroll to the start.
        ItemListScrollView.SetDragAmount(0, 0, false);

        if (BagItems != null)
        {
            for (int i = 0; i < BagItems.Length; i++)
            {
                BagItems[i].SetActive(false);
                BagItems[i].transform.SetParent(transform);
                GameObject.Destroy(BagItems[i]);
            }
        }
        int length = infos.Count;
        // Cells are rounded up to a multiple of 5 with at least 25. For example, 7 items gives 25
        // cells and 27 gives 30. Items fill the first cells and the rest stay empty.
        int count = Mathf.CeilToInt(length / 5f) * 5;
        if (count < 25)
            count = 25;
        BagItems = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            GameObject bagItem = PrefabManager.instance.CreateObject("BagItem", ItemList);
            bagItem.SetActive(true);
            BagItems[i] = bagItem;
        }
        for (int i = 0; i < length; i++)
        {
            GameObject item = PrefabManager.instance.CreateObject("EquipmentItem", BagItems[i].transform);
            item.SetActive(true);
            EquipmentItem itemScript = item.GetComponent<EquipmentItem>();
            itemScript.Init(infos[i], i);
            itemScript.GetComponent<Btn>().bin = gameObject;
            itemScript.name = "item";
        }
        ItemListGrid.Reposition();
    }

    void ChangeEquipmentBtns(int index)
    {
        for (int j = 0; j < EquipmentBtns.Length; j++)
        {
            EquipmentBtns[j].spriteName = "noimage";
            if (j == index)
            {
                EquipmentBtns[j].spriteName = "skillsBtn";
            }
        }
    }

    /// <summary>
    /// The advance tab shows star labels and the strengthen tab shows level labels. With nothing
    /// selected, the side reverts to its prompt state; otherwise it is rebuilt for the new tab.
    /// </summary>
    void ChangeForge(int i)
    {
        BtnIndex = i;
        bool isAdvanced = (i == 1);
        Advanced.SetActive(isAdvanced);
        Advanced.SetActive(isAdvanced);
        StarLabel.gameObject.SetActive(isAdvanced);
        NextStarLabel.gameObject.SetActive(isAdvanced);

        Strengthen.SetActive(!isAdvanced);
        Strengthen.SetActive(!isAdvanced);
        LevelLabel.gameObject.SetActive(!isAdvanced);
        NextLevelLabel.gameObject.SetActive(!isAdvanced);

        if (selectEquipmentItem == null)
        {
            SuccessLabel.text = string.Empty;
            StrengthenPrompt.SetActive(true);
            StrengthenEquipment.SetActive(false);
            AdvancdIcon.spriteName = "noimage";
            PromptLabel.SetActive(true);
            AttributePanel.SetActive(false);
            AttributeLabel.SetActive(true);
        }
        else
        {
            SetForgeEquipment();
        }
    }

    void SetForgeEquipment()
    {
        StrengthenPrompt.SetActive(false);
        PromptLabel.SetActive(false);
        AttributeLabel.SetActive(false);
        AttributePanel.SetActive(true);
        if (BtnIndex == 0)
        {
            StrengthenEquipment.SetActive(true);
            ClearUIGrid(StrengthenGrid);
            // Random.Range with ints excludes the maximum, so this yields 1 to 3 entries.
            int count = UnityEngine.Random.Range(1, 4);
            for (int i = 0; i < count; i++)
            {
                GameObject strengthenItem = PrefabManager.instance.CreateObject("StrengthenItem", StrengthenItems);
                strengthenItem.SetActive(true);
            }
            SuccessLabel.text = string.Empty;
            StrengthenGrid.Reposition();
        }
        else
        {
            AdvancdIcon.spriteName = "EquipIcon1";
            ClearUIGrid(AdvancedGrid);
            int count = UnityEngine.Random.Range(1, 4);
            for (int i = 0; i < count; i++)
            {
                GameObject AdvancedItem = PrefabManager.instance.CreateObject("AdvancedItem", AdvancedItems);
                AdvancedItem.SetActive(true);
            }
            AdvancedGrid.Reposition();
        }


    }

    /// <summary>
    /// Moving a child out of the grid lowers childCount, so i-- keeps the index at 0. The loop ends
    /// once the grid is empty.
    /// </summary>
    void ClearUIGrid(UIGrid grid)
    {
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            GameObject gameObj = grid.transform.GetChild(i).gameObject;
            gameObj.SetActive(false);
            gameObj.transform.SetParent(transform);
            GameObject.Destroy(gameObj);
            i--;
            grid.Reposition();
        }
    }
}
