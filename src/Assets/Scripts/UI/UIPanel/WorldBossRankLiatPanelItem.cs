/*
 * Fills one row of a world boss ranking list from a Ranks record, putting its num, nickName and
 * attack text into three labels. Rows with a rank of 3 or less also get a shared highlight color
 * and effect color on all three labels.
 */
using UnityEngine;

public class WorldBossRankLiatPanelItem : MonoBehaviour
{
	public UILabel NameLabel;
	public UILabel HurtLabel;
	public UILabel RankLabel;

	/// <summary>
	/// Stored so GetRank can return the row's rank after Init. It stays 0 until Init runs.
	/// </summary>
	private int rank;

	public int GetRank()
	{
		return rank;
	}

	public void Init(Ranks abp)
	{
		rank = abp.num;
		RankLabel.text = rank + string.Empty;
		NameLabel.text = abp.nickName;
		HurtLabel.text = abp.attack;
		// Any num of 3 or less takes the highlight, including 0 or negative values.
		if (rank <= 3)
		{
			SetIconAndColor();
		}
	}

	private void SetIconAndColor()
	{
		NameLabel.color = Utils.ParseColorType(Utils.UIColorType.ColorRare4);
		NameLabel.effectColor = Utils.ParseColorType(Utils.UIColorType.ColorEffectRare4);
		HurtLabel.color = Utils.ParseColorType(Utils.UIColorType.ColorRare4);
		HurtLabel.effectColor = Utils.ParseColorType(Utils.UIColorType.ColorEffectRare4);
		RankLabel.color = Utils.ParseColorType(Utils.UIColorType.ColorRare4);
		RankLabel.effectColor = Utils.ParseColorType(Utils.UIColorType.ColorEffectRare4);
	}
}
