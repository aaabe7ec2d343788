/*
 * Shows the mercenary trial event. Start builds the trial mercenary's portrait from its id, names
 * it in the title and prints the event dates, and FixedUpdate refreshes the remaining trial time.
 */
using UnityEngine;
using Spine.Unity;

public class OpenServiceAward5 : MonoBehaviour {
	public UILabel DateLabel;
	public UILabel TimeLabel;
	public Transform MerIcon;
	public UILabel TitleLabel;
	void Start()
	{
		MercenarInfo info = new MercenarInfo(Singleton<PlayerData>.Instance.GetTryMercanaryID());
		GameObject mercenary = PrefabManager.instance.CreateMercenary(info.GetPortrait());
		mercenary.transform.SetParent(MerIcon, false);
		// The portrait renderer gets sorting order 2001.
		mercenary.GetComponent<SkeletonAnimation>().GetComponent<Renderer>().sortingOrder = 2001;
		// The mercenary name goes through the language table before being inserted into the title.
		TitleLabel.SetText("在活动期间，提供超强佣兵{0}试用！", Singleton<TextTool>.Instance.LanguageForNGUI(info.GetName()));
		long startTime = Singleton<PlayerData>.Instance.GetDynParty().MerTryStartTime();
		long endTime = Singleton<PlayerData>.Instance.GetDynParty().MerTryEndTime();
		DateLabel.SetText("活动时间：{0}至{1}", GameTimer.GetDifTimeToString2(startTime), GameTimer.GetDifTimeToString2(endTime));
	}
		
	void FixedUpdate()
	{
		TimeLabel.SetText("剩余时间：{0}", Utils.GetTimeString(Singleton<PlayerData>.Instance.GetDynParty().GetMerTryTime()));
	}
}
