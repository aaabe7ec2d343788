/*
 * Lists the player's mails in a grid, shows the selected mail's title, body and rewards, and lets
 * the player claim them. Refresh rebuilds one EmailItem per mail, and taps reach procTouchUp by
 * object name, with index tracking the highlighted entry. Claiming applies the rewards, deletes
 * the mail, rebuilds the list, then shows the granted items one at a time in a shared EquipCompose
 * popup. Init must run before any touch so the list and back action exist.
 */
using UnityEngine;
using System.Collections.Generic;
public class UIEmailPanel : ButtonInterface 
{
	public Transform EmailItems;
	public UIGrid EmailItemsGrid;
	public UILabel TitleLabel;
	public UILabel DescLabel;
	public Transform EquipmentItems;
	public UIGrid EquipmentItemsGrid;
	/// <summary>
	/// Entry i holds mail i of the player's list, so index addresses both.
	/// </summary>
	private List<EmailItem> EmailItemObjs;
	public GameObject revBtn;
	public UIScrollBar ScrollBar;
	int index;
	System.Action backAction;
	EquipCompose compose;
	/// <summary>
	/// Queue of granted items waiting to be shown; the claim handler fills it and ShowGetItem
	/// drains it.
	/// </summary>
	List<ItemInfo> items;
	public void Init(System.Action back)
	{
		backAction = back;
		EmailItemObjs = new List<EmailItem> ();
		index = 0;
		Refresh ();
	}
	
	void Refresh()
	{
		ClearUIGrid(EmailItems.GetComponent<UIGrid>());
		EmailItemObjs = new List<EmailItem> ();
		for(int i=0;i<Singleton<PlayerData>.Instance.GetMails().Count;i++)
		{
			GameObject CostItem = PrefabManager.instance.CreateObject("EmailItem",EmailItems);
			CostItem.SetActive(true);
			EmailItem item = CostItem.GetComponent<EmailItem>();
			item.SetBtnBin(this.gameObject,Singleton<PlayerData>.Instance.GetMails()[i]);
			item.Index =i;
			item.SetSelectSprite(false);
			// This name routes taps on the entry to the "EmailItem" case in procTouchUp.
			CostItem.name = "EmailItem";
			EmailItemObjs.Add(item);
		}
		if(Singleton<PlayerData>.Instance.GetMails().Count>0)
		{
			EmailItemObjs[index].SetSelectSprite(true);
			ShowEmail(Singleton<PlayerData>.Instance.GetMails()[0]);
			ScrollBar.value = 0;
		}else
		{
			ShowEmail(null);
		}
		EmailItemsGrid.Reposition();
	}

	public void ShowGetItem()
	{
		// Takes the next item off the front of the queue and shows it in one reused popup. Passing
		// itself as the callback makes each close show the next item, and once the queue is empty
		// the popup is dismissed.
		if(items.Count>0)
		{
			ItemInfo item1 = (ItemInfo)items[0];
			items.RemoveAt(0);
			if(compose==null)
			{
				GameObject compose1 = PrefabManager.instance.CreateObject("EquipCompose",transform);
				compose = compose1.GetComponent<EquipCompose>();
			}
			compose.Init(item1,ShowGetItem);
		}
		else if(compose!=null)
		{
			compose.Dis();
		}
	}
	public override void procTouchUp (GameObject n)
	{
		switch (n.name) {
		case "BackBtn":
			if(backAction!=null)
				backAction();
			break;
		case "EmailItem":
			EmailItem ei = n.transform.GetComponent<EmailItem>();
			// The highlight moves only when a different entry is tapped; the mail is shown again
			// either way.
			if(ei.Index!=index)
			{
				ei.SetSelectSprite(true);
				EmailItemObjs[index].SetSelectSprite(false);
				index = ei.Index;
			}
			ShowEmail(ei.GetMail());
			break;
		case "ReceiveBtn":
		{
			MailRaw mr = EmailItemObjs[index].GetMail();
			items = new List<ItemInfo>();
			string[] ids = mr.GetRewardIds();
			string[] counts = mr.GetRewardCount();
			// The button is hidden here, and Refresh below shows it again only if the mail then
			// displayed has unclaimed items.
			revBtn.SetActive(false);
			for(int i= 0;i<ids.Length;i++)
			{
				int result;
				if(int.TryParse(ids[i],out result))
				{
					ItemInfo	item = new ItemInfo(int.Parse(ids[i]),int.Parse(counts[i]),true);
					items.Add(Singleton<PlayerData>.Instance.GetBag().AddItem(item,true,false));
				}
				else
				{
					Debug.Log("这个不是一个道具："+ids[i]);
					// Non-numeric ids are not bag items. "VIP" adds its count as VIP experience,
					// "MCAR" resets the first-pay value to 0 and saves the month card, and any
					// other string is only logged.
					if(ids[i]=="VIP")
					{
						Singleton<PlayerData>.Instance.AddVipExp(int.Parse(counts[i]));
					}
					else if(ids[i]=="MCAR")
					{
						Singleton<PlayerData>.Instance.SetFirstPay(0);
						Singleton<BatNet>.Instance.SaveMonthCard();
					}

				}
			}
			// The mail is removed and the list rebuilt before the popup opens, so the next mail is
			// already shown behind it.
			Singleton<PlayerData>.Instance.RemoveMail(mr);
			index = 0;
			Refresh();
			ShowGetItem();

			break;
		}
		}
	}

	void ShowEmail(MailRaw mr)
	{
		ClearUIGrid(EquipmentItemsGrid);
		if(mr==null)
		{
			revBtn.SetActive(false);
			TitleLabel.SetText("没有邮件");
			DescLabel.text = string.Empty;
			return;
		}
		TitleLabel.SetText(mr.theme);
		DescLabel.SetText(mr.content);
		if(mr.HasItems())
		{
			string[] ids = mr.GetRewardIds();
			string[] counts = mr.GetRewardCount();
			for(int i= 0;i<ids.Length;i++)
			{
				int result;
				if(int.TryParse(ids[i],out result))
				{
					ItemInfo	item = new ItemInfo(int.Parse(ids[i]),int.Parse(counts[i]),true);
					// Equipment ids are shifted by the player's sex. For a male player an id of
					// 1078 or above drops by 78, so 1080 becomes 1002; otherwise an id below 1078
					// rises by 78. Chips below use the same shift around 2078.
					if(item.GetItemType()==ItemType.EQUIP)
					{
						if(Singleton<PlayerData>.Instance.selfData.IsMan()&&item.GetId()>=1078)
						{
							item = new ItemInfo(item.GetId()-78,item.GetNum(),item.IsNewItem());
						}else if(!Singleton<PlayerData>.Instance.selfData.IsMan()&&item.GetId()<1078)
						{
							item = new ItemInfo(item.GetId()+78,item.GetNum(),item.IsNewItem());
						}
					}
					if(item.GetItemType()==ItemType.EQUIP_CHIP)
					{
						if(Singleton<PlayerData>.Instance.selfData.IsMan()&&item.GetId()>=2078)
						{
							item = new ItemInfo(item.GetId()-78,item.GetNum(),item.IsNewItem());
						}else if(!Singleton<PlayerData>.Instance.selfData.IsMan()&&item.GetId()<2078)
						{
							item = new ItemInfo(item.GetId()+78,item.GetNum(),item.IsNewItem());
						}
					}
					GameObject ei = PrefabManager.instance.CreateObject("LevelRewardItem",EquipmentItems);
					ei.GetComponent<LevelRewardItem>().Init(item);
				}else
				{
					Debug.Log("这个不是一个道具："+ids[i]);
				}
			}
			EquipmentItemsGrid.Reposition();
		}
		if(mr.HasItems()&&!mr.isGet)
		{
			revBtn.SetActive(true);
		}
		else
		{
			revBtn.SetActive(false);
		}
	}

	void ClearUIGrid(UIGrid grid)
	{
		// Each child is moved out of the grid before Destroy, which Unity defers. This shrinks
		// childCount at once, so i-- keeps reading index 0 until the grid is empty.
		for(int i=0;i<grid.transform.childCount;i++)
		{
			GameObject child = grid.transform.GetChild(i).gameObject;
			child.SetActive(false);
			child.transform.SetParent(transform);
			Destroy(child);
			i--;
			grid.Reposition();
		}
	}


}
