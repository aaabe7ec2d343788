/*
 * Shows an event's dates and a countdown to its end. Init stores the event time, and FixedUpdate
 * does nothing until that has happened.
 */
using UnityEngine;

public class OpenServiceAward6 : MonoBehaviour {
	public UILabel TimeLabel;
	public UILabel DateLabel;
	PartyTime time;
	public void Init(PartyTime time)
	{

		if (time == null)
		{
			return;
		}
		long startTime = time.startTime;
		long endTime = time.endingTime;
		this.time = time;
		DateLabel.SetText("活动时间：{0}至{1}", GameTimer.GetDifTimeToString2(startTime), GameTimer.GetDifTimeToString2(endTime));
	}

	void FixedUpdate()
	{
		if (time == null)
		{
			return;
		}

		// A negative remainder is clamped to 0, so an event that ended 30 s ago shows zero time
		// left.
		int tt = (int)(time.endingTime - GameTimer.getTime());
		if (tt < 0)
		{
			tt = 0;
		}

		TimeLabel.SetText("剩余时间：{0}", Utils.GetTimeString(tt));

	}
}
