/*
 * Shows the treasure-box reward popup. Init picks the title text and the Spine animation by box
 * type. Tapping the panel hides it, and if the box-opening guide is still pending, it returns to
 * the world map with that guide as the next transition.
 */
using UnityEngine;

public class BoxPanel : ButtonInterface
{
	public UILabel TitleLabel;

	public SkeletonAnimation BoxIcon;

	/// <summary>
	/// This array and boxIcons are indexed by info.GetType(). Index 0 is empty, so only types 1 to
	/// 3 have real entries, and a type outside 0..3 throws.
	/// </summary>
	private string[] boxNames = new string[4] { string.Empty, "白银宝箱", "黄金宝箱", "神奇宝箱" };

	private string[] boxIcons = new string[4] { string.Empty, "baiyin1", "huang1", "big1" };

	public void Init(TreasureInfo info)
	{
		TitleLabel.SetText("恭喜你！获得{0}！", Singleton<TextTool>.Instance.LanguageForNGUI(boxNames[info.GetType()]));
		BoxIcon.state.AddAnimation(0, boxIcons[info.GetType()], false, 0f);
	}

	public override void procTouchUp(GameObject n)
	{
		if (n.name == "BoxPanel")
		{
			base.gameObject.SetActive(false);
			OpenNoviceGuide();
		}
	}

	public void OpenNoviceGuide()
	{
		if (Singleton<PlayerData>.Instance.NeedGuide(GuideIndex.OpenBox))
		{
			WorldMapView.SetNextPanel(Transition.ToOpenBox);
			UILoading.LoadingTo("WorldMap", 0);
		}
	}
}
