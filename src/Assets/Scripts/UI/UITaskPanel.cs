/*
 * Drives a task screen with three category buttons, two scrollable lists of task rows and a
 * liveness bar with four reward boxes. Each list is filled from the player's tasks of the type
 * that matches the selected button. Init must run first: it stores the back callback, resets the
 * selection to -1 and opens the third category. Claiming a task reward saves items and tasks, then
 * rebuilds the list, red dots, bar and box states. Box rewards are shown one item at a time
 * through a chained EquipCompose popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 任务界面
/// </summary>
public class UITaskPanel : ButtonInterface
{
	public UISprite[] Btns;//类型按钮
	public GameObject TaskItem;
	public Transform TaskItems;//任务条目存放父物体
	public UIGrid TaskItemsGrid;//Grid
	public UIScrollBar TaskItemBar;
	public GameObject DailyTask;//每周任务
	public Transform DailyTaskTaskItems;//任务条目存放父物体
	public UIGrid DailyTaskTaskItemsGrid;//Grid
	public UIScrollBar DailyTaskTaskItemBar;

	//
	public UISprite ActiveFilledSprite;
	public UILabel ActiveLabel;
	//
	private int btnIndex = -1;
	private Action backAction;
	//
	private List<TaskConfig>[] taskList;
	//红点提示
	public GameObject[] RedPoints;
	public GameObject[] BoxLights;
	public GameObject[] BoxOpens;
	public UISprite[] BoxSprites;
	private List<ItemInfo> items;
	private EquipCompose compose;
	//
	public void Init(Action back)
	{
		if(Singleton<PlayerData>.Instance.NeedGuide(GuideIndex.Task))
		{
			Singleton<PlayerData>.Instance.CloseGuide(GuideIndex.Task);
		}
		Singleton<PlayerData>.Instance.CheckTask();
		//
		for(int i = 0;i < Btns.Length;i++)
		{
			Btns[i].spriteName = "noimage";
		}
		SetRedPoints();
		//
		backAction = back;
		btnIndex = -1;
		// Index 2 is the only category that shows the DailyTask list; indexes 0 and 1 share the
		// TaskItems list.
		SetSelectButton(2);
		//
		ActiveFilledSprite.fillAmount = Singleton<PlayerData>.Instance.GetTaskLiveness()/100f;
		ActiveLabel.text =   Singleton<PlayerData>.Instance.GetTaskLiveness().ToString();
		SetBoxLight();
	}
	public void SetSelectButton(int i)
	{
		// Choosing the current button or an index outside Btns does nothing, so the list is not
		// rebuilt.
		if(i == btnIndex || i < 0 || i >= Btns.Length)
		{
			return;
		}
		if(btnIndex >= 0 && btnIndex < Btns.Length)
		{
			Btns[btnIndex].spriteName = "noimage";
		}
		Btns[i].spriteName = "skillsBtn";
		btnIndex = i;
		ChangeItems();
	}

	public void ChangeItems()
	{
		TaskItemBar.value = 0;
		DailyTaskTaskItemBar.value = 0;
		Transform parent;
		UIGrid grid;
		if(btnIndex == 2)
		{
			parent = DailyTaskTaskItems;
			grid = DailyTaskTaskItemsGrid;
			DailyTask.SetActive(true);
			TaskItem.SetActive(false);
		}
		else
		{
			parent = TaskItems;
			grid = TaskItemsGrid;
			DailyTask.SetActive(false);
			TaskItem.SetActive(true);
		}
		// The search includes inactive children and the parent itself. Anything not named
		// "TaskItems" is moved under the panel before it is destroyed, so the grid no longer
		// counts it when it repositions in this same frame.
		Transform[] objs = parent.GetComponentsInChildren<Transform>(true);
		for(int i = 0;i < objs.Length; i++)
		{
			if(objs[i].name != "TaskItems")
			{
				objs[i].SetParent(transform);
				Destroy(objs[i].gameObject);
			}
		}
		// The button index maps to TaskType by adding one, so button 0 reads type 1 and button 2
		// reads type 3.
		List<TaskInfo> taskList = Singleton<PlayerData>.Instance.GetTaskByType((TaskType)(btnIndex+1));
		for(int i = 0;i < taskList.Count;i++)
		{
			GameObject obj = PrefabManager.instance.CreateObject("TaskItem",parent);
			obj.SetActive(true);
			// Each row reports reward claims back through GetTaskReward.
			obj.GetComponent<TaskItem>().Init(taskList[i],GetTaskReward);
		}
		grid.Reposition();
	}

	private void GetTaskReward(TaskInfo inf)
	{
		// A null task skips the claim and the saves, but the whole panel is still refreshed.
		if(inf != null)
		{
			inf.GetReward();
			Singleton<BatNet>.Instance.SaveAllItem();
			Singleton<BatNet>.Instance.SaveTasks();
			AudioTools.instance.GetAudioManager().PlaySE("TaskCompletion", 0f);
		}
		ChangeItems();
		SetRedPoints();
		ActiveFilledSprite.fillAmount = Singleton<PlayerData>.Instance.GetTaskLiveness()/100f;
		ActiveLabel.text =   Singleton<PlayerData>.Instance.GetTaskLiveness().ToString();
		SetBoxLight();
	}

	public override void procTouchUp(GameObject n)
	{
		switch(n.name)
		{
			case "MainTaskBtn":
				SetSelectButton(0);
				break;
			case "FeederTaskBtn":
				SetSelectButton(1);
				break;
			case "DailyTaskBtn":
				SetSelectButton(2);
				break;
			case "DoneBtn":
				AudioTools.instance.GetAudioManager().PlaySE("TaskCompletion", 0f);
				SetRedPoints();
				Debug.Log("完成"+n.GetComponentInParent<TaskItem>().GetInfo().GetDescribe());
				break;
			case "ReceiveBtn":
				Debug.Log("领取");
				break;
			case "BackBtn":
				if(backAction != null)
					backAction();
				break;
			case "Box1":
				Debug.Log("活跃度宝箱1");
				GetTaskBox(0);
				break;
			case "Box2":
				Debug.Log("活跃度宝箱2");
				GetTaskBox(1);
				break;
			case "Box3":
				GetTaskBox(2);
				Debug.Log("活跃度宝箱3");
				break;
			case "Box4":
				GetTaskBox(3);
				Debug.Log("活跃度宝箱4");
				break;
		}
	}

	private void GetTaskBox(int i)
	{
		// When the box can be opened, its reward items are fetched and tasks are saved. Otherwise
		// the stored box state decides which tip appears.
		if(Singleton<PlayerData>.Instance.CheckAllowGetTaskBox(i))
		{
			items = Singleton<PlayerData>.Instance.GetTaskBoxReward(i);
			Singleton<BatNet>.Instance.SaveTasks();
			if(items != null)
			{
				ShowGetItem();
			}
			SetBoxLight();
		}
		else
		{
			if(Singleton<PlayerData>.Instance.GetTaskBoxState()[i])
				TipTools.ShowTip("已领取",1f);
			else
				TipTools.ShowTip("未达到活跃度",1f);
		}
	}

	private void SetBoxLight()
	{
		// A claimable box shows its light. Otherwise the open graphic replaces the closed sprite
		// once the box state says the box was taken.
		for(int i =0;i < BoxLights.Length;i++)
		{
			if(Singleton<PlayerData>.Instance.CheckAllowGetTaskBox(i))
			{
				BoxLights[i].SetActive(true);
			}
			else
			{
				BoxLights[i].SetActive(false);
				if(Singleton<PlayerData>.Instance.GetTaskBoxState()[i])
				{
					BoxOpens[i].SetActive(true);
					BoxSprites[i].enabled = false;
				}
				else
				{
					BoxOpens[i].SetActive(false);
					BoxSprites[i].enabled = true;
				}
			}
		}
	}

	public void ShowGetItem()
	{
		// Each call takes one item and passes itself as the popup's callback, so each dismissal
		// shows the next item. The popup is created once and reused, and it is closed when the
		// list is empty.
		if(items.Count > 0)
		{
			ItemInfo it = items[0];
			items.RemoveAt(0);
			if(compose == null)
			{
				compose = PrefabManager.instance.CreateObject("EquipCompose",transform).GetComponent<EquipCompose>();
			}
			compose.Init(it,ShowGetItem);
		}
		else
		if(compose != null)
		{
			compose.Dis();
		}
	}

	private void SetRedPoints()
	{
		for(int i = 0;i < Btns.Length;i++)
		{
			RedPoints[i].SetActive(false);
			List<TaskInfo> tasks = Singleton<PlayerData>.Instance.GetTaskByType((TaskType)(i+1));
			foreach(TaskInfo ta in tasks)
			{
				// State 4 turns on the category's red dot; one such task is enough.
				if(ta.GetState() == 4)
				{
					RedPoints[i].SetActive(true);
					break;
				}
			}
		}
	}

}
