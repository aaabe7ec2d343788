/*
 * Shows the double-experience event dates once at start, then refreshes the remaining time every
 * physics step from the player's event data.
 */
using UnityEngine;

public class OpenServiceAward4 : MonoBehaviour {
	public UILabel TimeLabel;
	public UILabel DateLabel;
	void Start()
	{
		long startTime = Singleton<PlayerData>.Instance.GetDynParty().DoubleExpStartTime();
		long endTime = Singleton<PlayerData>.Instance.GetDynParty().DoubleExpEndTime();
		DateLabel.SetText("活动时间：{0}至{1}", GameTimer.GetDifTimeToString2(startTime), GameTimer.GetDifTimeToString2(endTime));
	}

	void FixedUpdate()
	{
		TimeLabel.SetText("剩余时间：{0}", Utils.GetTimeString(Singleton<PlayerData>.Instance.GetDynParty().GetDoubleExpTime()));
	}
}
