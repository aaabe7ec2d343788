using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class UIChatPanel : ButtonInterface
{
	public enum ChatType
	{
		Player = 0,
		OtherPlayer = 1,
		System = 2,
	}

	/**一般显示按钮*/
	public GameObject ShowBtn;
	/**收缩显示按钮*/
	public GameObject ChatNumBtn;
	/**缩起聊天未读数*/
	public UILabel ChatNumLabel;
	/**发送内容*/
	public UIInput ChatInputLabel;

	public Transform ChatItems;
	public UIScrollBar ScrollBar;

	public Transform Arrow;
	public TweenTransform TweenTrans;
	public UITable ItemTable;
	

	List<GameObject> chatLabels;

	/**每条聊天物体模版*/
	GameObject chatLabel;
	/*最大聊天条数*/
	private int maxCount = 2000,itemCount;
	/*聊天收取队列*/
	private List<string> messages;


	void Start()
	{
		TweenTrans.duration = 0.25f;
		chatLabels = new List<GameObject>();
		messages = new List<string>();
		itemCount = 0;
		chatLabel = ResourceLoader.loadGameObject("Prefab/UI/Common/ChatLabel");
		transform.localPosition = TweenTrans.from.transform.localPosition;
		ChatNumLabel.text = "0";

		/**本次登陆首先执行，读取之前缓存的聊天记录*/
		if(TorredexManager.Instance.GetOldMessageList().Count > 0)
			ShowOldMessage();
		/* 循环0.5秒钟调用一次，获取最新聊天信息*/
		InvokeRepeating("GetMessage", 1f, 0.5f);
	
	}

	/**读取上一次缓存*/
	private void ShowOldMessage()
	{
		/**读取上一次聊天记录*/
		List<string[]> content = TorredexManager.Instance.GetOldMessageList();


		for (int i = 0; i < content.Count; i++)
		{
			GameObject obj;
			/**初始化前，所有聊天物体都不存在，实例化一次*/
			if (chatLabels.Count < maxCount)
			{
				obj = Instantiate(chatLabel) as GameObject;
				chatLabels.Add(obj);
			}
				/**聊天物体超过最大存在个数，循环使用聊天物体*/
			else
			{
				obj = chatLabels[0];
				chatLabels.RemoveAt(0);
				chatLabels.Add(obj);
			}
			obj.GetComponent<ChatLabel>().Init( content[i][0],content[i][1]);
			obj.transform.SetParent(ChatItems, false);
			itemCount++;
		}
		ItemTable.Reposition();
		Invoke("SetScrollBar", 0.1f);
	}
	

	/**获取聊天记录*/
	void GetMessage()
	{

		messages = TorredexManager.Instance.GetMessageList();
		if (messages == null) return;
		bool isGetMessage = false;
		/**获取聊天记录，转移到聊天物体上*/
		while (messages.Count > 0)
		{

			int index = messages[0].IndexOf("||");
			string name = string.Empty;
			if (index != -1)
			{
				name = messages[0].Substring(0, index);
			}
			// Text without "||" leaves name empty, and AddMesage later rejects it with a logged
			// error.
			if (name == Singleton<PlayerData>.Instance.GetNickName())
			{
				// Scrolling is skipped per message and done once after the whole batch.
				AddMesage(messages[0],ChatType.Player,false);
			}
			else 
			AddMesage(messages[0], ChatType.OtherPlayer, false);

			// Each entry is removed once shown, so a message is not added twice.
			messages.RemoveAt(0);
			isGetMessage = true;
		}

		if (isGetMessage)
		{
			ItemTable.Reposition();
			/*格式化滑动条*/
			Invoke("SetScrollBar", 0.1f);
		}
	}

	void GetBroadcast()
	{
		if (Singleton<PlayerData>.Instance.selfData != null && !Singleton<PlayerData>.Instance.stopUpdateRolePro)
		{
			Singleton<BatNet>.Instance.GetBroadcast(Brodcast);
		}
	}

	void Brodcast(ResponsePackage rp)
	{
		List<MsgRaw> list = rp.GetMsg();

		for (int i = 0; i < list.Count; i++)
		{
			AddMesage(list[i].content, ChatType.System, true);
		}
	}

	/// <summary>
	/// Sets the message count.
	/// </summary>
	void SetMessageCount()
	{
		// An Arrow x of 1 is the collapsed state, since ShowPanel plays forward from it. Only then
		// is the unread count raised. int.Parse relies on this label only ever holding digits
		// written here.
		if (Arrow.localScale.x == 1)
		{
			ShowBtn.SetActive(false);
			ChatNumBtn.SetActive(true);
			ChatNumLabel.text = (int.Parse(ChatNumLabel.text) + 1).ToString();
		}
		else
		{
			ChatNumLabel.text = "0";
			ShowBtn.SetActive(true);
			ChatNumBtn.SetActive(false);
		}

	}

	/// <summary>
	/// Hides the panel.
	/// </summary>
	public void HidePanel()
	{
		Arrow.localScale = new Vector3(-1, 1);
		// Forcing x to -1 makes ShowPanel play reverse and flip the arrow back to 1.
		ShowPanel();
	}




	/**按钮响应*/
	public override void procTouchUp(GameObject n)
	{
		
		switch (n.name)
		{
			case "ShowBtn":
				ShowPanel();
				break;
			case "ChatNumBtn":
				ChatNumLabel.text = "0";
				Arrow.localScale = new Vector3(1, 1);
				ShowPanel();
				ShowBtn.SetActive(true);
				ChatNumBtn.SetActive(false);
				break;
			case "SendBtn":
				if (ChatInputLabel.value != string.Empty)
				{
					TorredexManager.Instance.TorredexSendMessage(Singleton<PlayerData>.Instance.GetNickName() + "||" + ChatInputLabel.value,SendMessageBack);
				}
				else
				{
					Debug.Log("输入为空");
					
				}
				break;
		}
	}

	private void SendMessageBack(bool isSend)
	{
		// Reads the input at callback time and clears it only on success, so failed text stays for
		// a retry.
		if( isSend )
		{
			AddMesage(Singleton<PlayerData>.Instance.GetNickName() + "||" + ChatInputLabel.value, ChatType.Player, true);
			ChatInputLabel.value = string.Empty;
		}
		else
		{
			TipTools.ShowTip("发送失败，请重试",2f);		
		}
	}

	private void ShowPanel()
	{
		if (Arrow.localScale.x == -1)
		{
			TweenTrans.PlayReverse();
		}
		else
		{
			TweenTrans.PlayForward();			
			ScrollBar.value = 1;
		}
		Arrow.localScale = new Vector3(Arrow.localScale.x * -1, 1);
	}

	public void AddMesage(string str, ChatType type = ChatType.Player, bool isScroll = true)
	{
		SetMessageCount();
		string color = string.Empty;
		switch (type)
		{
			case ChatType.Player:
				// Square brackets are removed so player text cannot open or close NGUI markup.
				// Only the colour prefix and the closing [-] remain, while system text keeps its
				// own markup.
				str = str.Replace("\n", string.Empty);
				str = str.Replace("[",string.Empty);
				str = str.Replace("]",string.Empty);
				color = "[01CDEF]";
				break;
			case ChatType.OtherPlayer:
				str = str.Replace("\n", string.Empty);
				str = str.Replace("[",string.Empty);
				str = str.Replace("]",string.Empty);
				color = "[DEDA78]";
				break;
			case ChatType.System:
				color = "[FC00FF]";
				break;
		}
		if( str.IndexOf("||") == -1 )
		{
			Debug.LogError("这不是一个正常的消:___"+str);
			return;
		}
		// Split at the first "||": "abc||hi" gives nickName "abc" and, for a Player, message
		// "[01CDEF]hi[-]".
		string message = str.Substring(str.IndexOf("||") + 2);
		string nickName = str.Substring(0,str.IndexOf("||"));
		message = color +message + "[-]";
		GameObject obj;
		/**初始化前，所有聊天物体都不存在，实例化一次*/
		if (chatLabels.Count < maxCount)
		{
			obj = Instantiate(chatLabel) as GameObject;
			chatLabels.Add(obj);
		}
		/**聊天物体超过最大存在个数，循环使用聊天物体*/
		else
		{
			obj = chatLabels[0];
			chatLabels.RemoveAt(0);
			chatLabels.Add(obj);
		}
		// Every shown message is also added to the old-message cache that ShowOldMessage replays
		// on the next Start.
		TorredexManager.Instance.GetOldMessageList().Add(new string[]{nickName,message});
		obj.GetComponent<ChatLabel>().Init(nickName,message);
		obj.transform.SetParent(ChatItems, false);
		obj.transform.localPosition = new Vector3(0,10000,0);
		/*聊天物体个数增加一次*/
		itemCount++;
		/*格式化聊天显示位置*/
		ItemTable.Reposition();
		/*格式化滑动条*/
		if (isScroll)
		{
			Invoke("SetScrollBar", 0.1f);
		}
	}

	void SetScrollBar()
	{
		// Stepping through 0.99 makes the assignment of 1 a real change even when the bar already
		// sits at 1, so the view still jumps to the newest line.
		ScrollBar.value = 0.99f;
		ScrollBar.value = 1f;
	}
		

	private string GetChats(string notice)
	{
		bool isCut = true;
		string chats = string.Empty;
		UILabel label = chatLabel.GetComponent<UILabel>();
		int index = notice.IndexOf("||");
		string nickName = string.Empty;
		if (index != -1)
		{
			nickName = notice.Substring(0,index + 1);
		}
		
		while (isCut)
		{
			label.text = string.Empty;
			for (int m = 0; m < notice.Length; m++)
			{
				/*将字符逐个添加到label中*/
				label.text = notice.Substring(0, m + 1);
				/*判断字符串是否已全部添加到label中*/
				if (m >= notice.Length - 1)
				{
					chats += notice.Substring(0, m + 1);
					notice = notice.Remove(0, m + 1);
					isCut = false;
				}
				/*判断字符串是否在该行中，高度30*/
				else if (label.height > 30)
				{
					index = m - 1;
					string tempstr = notice.Substring(0,index);
					if( !HasChinese(tempstr,nickName,m) && tempstr.LastIndexOf(" ") != -1 )
					{
						index = tempstr.LastIndexOf(" ") + 1;
						tempstr = notice.Substring(0,index);
						tempstr += "\n";
					}
					chats += tempstr;
					notice = notice.Remove(0, index);
					break;
				}
			}
		}
		return chats;
	}

	/// <summary>
	/// 判断是否包含汉字
	/// </summary>
	public bool HasChinese(string str ,string nickName ,int index)
	{

		if( nickName == string.Empty ) 
			return Regex.IsMatch(str, @"[\u4e00-\u9fa5]");
		else
		{
			str = str.Substring(nickName.Length);
			return Regex.IsMatch(str, @"[\u4e00-\u9fa5]");
		}
	}
}
