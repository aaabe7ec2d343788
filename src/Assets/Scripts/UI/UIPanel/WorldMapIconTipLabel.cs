/*
 * Shows tip text on a world map icon and stores an OpenLv value that callers set.
 */
using UnityEngine;

public class WorldMapIconTipLabel : MonoBehaviour
{
	public UILabel TipLabel;

	private int openLv;

	public int OpenLv
	{
		get
		{
			return openLv;
		}
		set
		{
			openLv = value;
		}
	}

	public void SetTipLabel(string tip)
	{
		TipLabel.SetText(tip);
	}
}
