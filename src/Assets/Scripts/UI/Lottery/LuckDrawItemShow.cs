/*
 * Fills a scrollable grid with one scaled, draggable TreasureEquipItem per ItemInfo, after
 * clearing the previous items and resetting the scroll.
 */
using System.Collections.Generic;
using UnityEngine;

public class LuckDrawItemShow : MonoBehaviour 
{
    public UIGrid Items;
    public UIScrollBar ScrollBar;


    public void Init(List<ItemInfo> list)
    {
        ScrollBar.value = 0;
        ClearItems();
        for (int i = 0; i < list.Count; i++)
        {
            GameObject obj = PrefabManager.instance.CreateObject("TreasureEquipItem", Items.transform);
            TreasureEquipItem item = obj.GetComponent<TreasureEquipItem>();
            item.CloseTween();
            item.transform.localScale = new Vector3(0.8f, 0.8f);
            // The drag component lets a swipe that starts on an item scroll the grid.
            item.gameObject.AddComponent<UIDragScrollView>();
            item.Init(list[i]);
        }
        Items.Reposition();
    }

    private void ClearItems()
    {
        TreasureEquipItem[] items = Items.GetComponentsInChildren<TreasureEquipItem>(true);
        for (int i = 0; i < items.Length; i++)
        {
            // Destroy only takes effect at the end of the frame. Moving the item out of the grid
            // first keeps Reposition from laying out items that are about to be destroyed.
            items[i].transform.parent = transform;
            Destroy(items[i].gameObject);
        }
    }
}
