// 开服活动第8页：累计消费。活动期间累计消耗的钻石达到 BuyConfig 各档的数量即可领取该档奖励，领取状态存在 PlayerData 的 BuyState 里。
using UnityEngine;
using System.Collections.Generic;

public class OpenServiceAward8 : ButtonInterface
{
	public UILabel DateLabel;
	public UILabel CountLabel;
	public Transform Items;
	public UIGrid ItemsGrid;

	/// <summary>
	/// Diamonds spent during the event, as given to Init; each tier's Number3 is compared with it.
	/// </summary>
	int allUseDiamond;
	/// <summary>
	/// Rewards still to be shown; ShowGetItem takes them from the front.
	/// </summary>
	List<ItemInfo> items;
	EquipCompose compose;

	public void Init(PartyTime time, int count)
	{
		// With no event time, nothing is updated and the old rows stay.
		if (time == null)
		{
			return;
		}
		allUseDiamond = count;
		DateLabel.SetText("活动时间：{0}至{1}", GameTimer.GetDifTimeToString2(time.startTime), GameTimer.GetDifTimeToString2(time.endingTime));
		CountLabel.SetText("已累计消费{0}钻石", allUseDiamond);

		TotalUseDiamondItem[] olds = Items.GetComponentsInChildren<TotalUseDiamondItem>(true);
		for (int i = 0; i < olds.Length; i++)
		{
			// Destroy only takes effect at the end of the frame, so old rows are moved out of
			// Items first; otherwise the Reposition below would still lay them out.
			olds[i].transform.SetParent(transform);
			Destroy(olds[i].gameObject);
		}
		// 每一档对应 BuyState 的一位
		for (int i = 0; i < Singleton<PlayerData>.Instance.GetBuyState().Length; i++)
		{
			GameObject obj = PrefabManager.instance.CreateObject("TotalUseDiamondItem", Items);
			obj.SetActive(true);
			obj.GetComponent<TotalUseDiamondItem>().Init(i, allUseDiamond, gameObject);
		}
		ItemsGrid.Reposition();
	}

	public override void procTouchUp(GameObject n)
	{
		if (n.name == "ReceiveBtn")
		{
			TotalUseDiamondItem item = n.GetComponentInParent<TotalUseDiamondItem>();
			BuyConfig config = item.GetBuyConfig();
			// Tier ids start at 1, so the tier with _id 3 reads and writes BuyState[2].
			int index = config._id - 1;
			if (Singleton<PlayerData>.Instance.GetBuyState()[index] != 0)
			{
				TipTools.ShowTip("已经领取过了", 2f);
				return;
			}
			if (allUseDiamond < config.Number3)
			{
				TipTools.ShowTip(string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("累计消费{0}钻石才能领取"), config.Number3), 2f);
				return;
			}
			items = new List<ItemInfo>();
			items.Add(Singleton<PlayerData>.Instance.GetBag().AddItem(new ItemInfo(config.ID1, 1, true), true));
			items.Add(Singleton<PlayerData>.Instance.GetBag().AddItem(new ItemInfo(config.ID2, config.Number2, true), true));
			// Marked as claimed locally first, then saved to the server.
			Singleton<PlayerData>.Instance.SetBuyState(index, 1);
			Singleton<BatNet>.Instance.SaveBuyState();
			item.Refresh();
			ShowGetItem();
		}
	}

	/// <summary>
	/// Shows the front reward in the popup and passes itself as the popup's callback, so each close
	/// shows the next reward. When none are left, the popup is closed and dropped, and the next
	/// claim creates a new one.
	/// </summary>
	public void ShowGetItem()
	{
		if (items.Count > 0)
		{
			ItemInfo todel = items[0];
			items.RemoveAt(0);
			if (compose == null)
			{
				compose = PrefabManager.instance.CreateObject("EquipCompose", GameObject.Find("UI Root").transform).GetComponent<EquipCompose>();
			}
			compose.Init(todel, ShowGetItem);
		}
		else
		{
			if (compose != null)
			{
				compose.Dis();
				compose = null;
			}
		}
	}
}
