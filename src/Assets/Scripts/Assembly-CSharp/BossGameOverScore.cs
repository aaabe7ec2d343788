/*
 * Fills the world-boss result screen from the caller's damage totals and a server reply. Init
 * writes the three damage figures into labels and asks BatNet for the boss score, passing Score as
 * the reply handler. Score fills the rank, the top-name slots and the killer's name, and sends a
 * broadcast naming the killer. It then passes the reward to RefreshCurrentReward, which spawns one
 * reward item per entry under ItemsGrid. Pressing either of the two result buttons loads the world
 * map scene.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class BossGameOverScore : ButtonInterface
{
	public UILabel[] TopNames;

	public UILabel RankLabel;

	public UILabel AllAtkLabel;

	public UILabel MaxAtkCountLabel;

	public UILabel MaxAtkLabel;

	public UILabel KillWorldBossPlayerLabel;

	public UIGrid ItemsGrid;

	public Transform Items;

	public void Init(long allAtk, long maxAtkCount, long maxAtk)
	{
		AllAtkLabel.text = allAtk.ToString();
		MaxAtkCountLabel.text = maxAtkCount.ToString();
		MaxAtkLabel.text = maxAtk.ToString();
		// Until the server replies, the rank, top names and rewards keep whatever the prefab
		// shows.
		Singleton<BatNet>.Instance.GetBossScore(Score, true);
	}

	private void Score(ResponsePackage rp)
	{
		BossScores resData = rp.GetResData<BossScores>();
		RankLabel.text = resData.cNum + string.Empty;
		// Slots past the end of the returned list get the fallback text. For example, with three
		// labels and one entry in px, slots 1 and 2 show it.
		for (int i = 0; i < TopNames.Length; i++)
		{
			if (i < resData.px.Count)
			{
				TopNames[i].text = resData.px[i].nickName;
			}
			else
			{
				TopNames[i].SetText("无");
			}
		}
		KillWorldBossPlayerLabel.text = Singleton<PlayerData>.Instance.boss.GetKiller();
		Singleton<BatNet>.Instance.SendBorderCast(string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("恭喜玩家 {0} 击杀了神兽"), Singleton<PlayerData>.Instance.boss.GetKiller()));
		Singleton<BatNet>.Instance.SendBorderCast(string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("恭喜玩家 {0} 击杀了神兽"), Singleton<PlayerData>.Instance.boss.GetKiller()));
		RefreshCurrentReward(resData.reward);
	}

	private void RefreshCurrentReward(BossReward rd)
	{
		// Reward ids and counts are parallel string arrays read at the same index, and the loop
		// runs over the count array's length. Each entry goes through int.Parse, so a non-numeric
		// entry throws.
		for (int i = 0; i < rd.GetRewardCount().Length; i++)
		{
			GameObject gameObject = ResourceLoader.CreateCommonObj("LevelRewardItem", ItemsGrid.transform);
			gameObject.transform.localScale = Vector3.one;
			ItemInfo itemInfo = new ItemInfo(int.Parse(rd.GetRewardIds()[i]), int.Parse(rd.GetRewardCount()[i]));
			if (itemInfo.GetItemType() == ItemType.EQUIP_CHIP || itemInfo.GetItemType() == ItemType.EQUIP)
			{
				// When IsMan() is false, equipment and equipment chips are replaced by the id 78
				// higher with the same count. For example, id 1200 becomes 1278.
				if (!Singleton<PlayerData>.Instance.selfData.IsMan())
				{
					itemInfo = new ItemInfo(itemInfo.GetId() + 78, itemInfo.GetNum());
				}
			}
			gameObject.GetComponent<LevelRewardItem>().Init(itemInfo);
		}
		// The grid is repositioned once, after every reward item has been added under it.
		ItemsGrid.Reposition();
	}

	private void SetTopName()
	{
		for (int i = 0; i < TopNames.Length; i++)
		{
			TopNames[i].text = "未出现";
		}
	}

	public override void procTouchUp(GameObject n)
	{
		switch (n.name)
		{
		case "SureBtn":
		case "AgainBtn":
			UILoading.LoadingTo("WorldMap", 0);
			break;
		}
	}

	private void DelLevelRewardItems()
	{
		LevelRewardItem[] componentsInChildren = Items.GetComponentsInChildren<LevelRewardItem>(true);
		foreach (LevelRewardItem levelRewardItem in componentsInChildren)
		{
			levelRewardItem.transform.SetParent(base.transform);
			levelRewardItem.gameObject.SetActive(false);
			UnityEngine.Object.Destroy(levelRewardItem.gameObject);
		}
	}
}
