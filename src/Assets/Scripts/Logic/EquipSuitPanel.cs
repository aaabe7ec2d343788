/*
 * Fills the suit information panel for an item. ShowSuit shows the male or female preview model
 * according to the player's gender and dresses it in the item's suit, sets the title and
 * description, then rebuilds the attribute grid. The grid is emptied, given a header label, and
 * given one left-aligned label listing the bonuses for 3, 4, 5 and 6 equipped pieces, each
 * highlighted only when the player's count for this suit reaches that threshold.
 */
using UnityEngine;

public class EquipSuitPanel : MonoBehaviour
{
	public UIGrid suitProUI;

	public ChangeEquController PlayerMan;
	public ChangeEquController PlayerGril;

	//套装描述
	public UILabel SuitDescLabel;
	//设置标题
	public UILabel TitleLabel;

	private ChangeEquController EquCtrl;

	/// <summary>
	/// Creates one white label from LabelPrefab as a child of the grid; Reposition is left to the
	/// caller.
	/// </summary>
	private void AddLabelToGrid (string s, NGUIText.Alignment align = NGUIText.Alignment.Center)
	{
		GameObject item = PrefabManager.instance.CreateObject ("LabelPrefab", suitProUI.transform);
		item.GetComponent<UILabel> ().color = Color.white;
		item.GetComponent<UILabel> ().SetText (s);
		item.GetComponent<UILabel> ().alignment = align;
	}

	public void ShowSuit (ItemInfo info)
	{
		// Both models are hidden first, so only the one matching the player's gender stays
		// visible.
		PlayerMan.gameObject.SetActive (false);
		PlayerGril.gameObject.SetActive (false);
		if (Singleton<PlayerData>.Instance.selfData.IsMan ()) {
			EquCtrl = PlayerMan;
			PlayerMan.gameObject.SetActive (true);
		} else {
			EquCtrl = PlayerGril;
			PlayerGril.gameObject.SetActive (true);
		}
		EquCtrl.ChangeSuit (info.GetSuitID ());
	
		suitProUI.gameObject.SetActive (true);
		SuitDescLabel.SetText (info.GetSuitConfig().Note);

		TitleLabel.SetText (info.GetSuitName ());

		// Children are detached before Destroy because Destroy only takes effect at the end of the
		// frame; without clearing the parent, childCount would never drop and this loop would not
		// end.
		while (suitProUI.transform.childCount > 0) {
			Transform trs = suitProUI.GetChild (0);
			trs.parent = null;
			Destroy (trs.gameObject);
		}

		AddLabelToGrid ("[DEDA78]套装属性[-]", NGUIText.Alignment.Center);

		string desc = string.Empty;
		// An attribute id of 0 means no bonus at that tier, and the line is skipped. tempSuitArray
		// holds the player's piece count per suit id; with 4 pieces, the 3- and 4-piece lines use
		// the bright colour and the 5- and 6-piece lines the dim one.
		if (info.GetSuitConfig ().AttID1 != 0) {
			string s1 = GameDB.GetAttributeConfig (info.GetSuitConfig ().AttID1).GetName ();
			s1 = Singleton<TextTool>.Instance.LanguageForNGUI (s1);
			string s2 = GameDB.GetAttributeConfig (info.GetSuitConfig ().AttID1).GetValueString (info.GetSuitConfig ().AttValue1);
			if (Singleton<PlayerData>.Instance.selfData.tempSuitArray [info.GetSuitID()] >= 3) {
				desc += "[01CDEF]" + 3 + Singleton<TextTool>.Instance.LanguageForNGUI ("件") + "  " + s1 + " +" + s2;
			}else{
				desc += "[99792E]" + 3 + Singleton<TextTool>.Instance.LanguageForNGUI ("件") + "  " + s1 + "  +" + s2;
			}
			desc += "\n";
		}

		if (info.GetSuitConfig ().AttID2 != 0) {
			string s1 = GameDB.GetAttributeConfig (info.GetSuitConfig ().AttID2).GetName ();
			s1 = Singleton<TextTool>.Instance.LanguageForNGUI (s1);
			string s2 = GameDB.GetAttributeConfig (info.GetSuitConfig ().AttID2).GetValueString (info.GetSuitConfig ().AttValue2);
			if (Singleton<PlayerData>.Instance.selfData.tempSuitArray [info.GetSuitID()] >= 4) {
				desc += "[01CDEF]" + 4 + Singleton<TextTool>.Instance.LanguageForNGUI ("件") + "  " + s1 + " +" + s2;
			}else{
				desc += "[99792E]" + 4 + Singleton<TextTool>.Instance.LanguageForNGUI ("件") + "  " + s1 + "  +" + s2;
			}
			desc += "\n";
		}

		if (info.GetSuitConfig ().AttID3 != 0) {
			string s1 = GameDB.GetAttributeConfig (info.GetSuitConfig ().AttID3).GetName ();
			s1 = Singleton<TextTool>.Instance.LanguageForNGUI (s1);
			string s2 = GameDB.GetAttributeConfig (info.GetSuitConfig ().AttID3).GetValueString (info.GetSuitConfig ().AttValue3);
			if (Singleton<PlayerData>.Instance.selfData.tempSuitArray [info.GetSuitID()] >= 5) {
				desc += "[01CDEF]" + 5 + Singleton<TextTool>.Instance.LanguageForNGUI ("件") + "  " + s1 + " +" + s2;
			}else{
				desc += "[99792E]" + 5 + Singleton<TextTool>.Instance.LanguageForNGUI ("件") + "  " + s1 + "  +" + s2;
			}
			desc +="\n";
		}

		// The last tier adds no trailing newline.
		if (info.GetSuitConfig ().AttID4 != 0) {
			string s1 = GameDB.GetAttributeConfig(info.GetSuitConfig().AttID4).GetName();
			s1 = Singleton<TextTool>.Instance.LanguageForNGUI(s1);
			string s2 = GameDB.GetAttributeConfig(info.GetSuitConfig().AttID4).GetValueString(info.GetSuitConfig().AttValue4);

			if (Singleton<PlayerData>.Instance.selfData.tempSuitArray [info.GetSuitID()] >= 6) {
				desc += "[01CDEF]" + 6 + Singleton<TextTool>.Instance.LanguageForNGUI ("件") + "  " + s1 + " +" + s2;
			}else{
				desc += "[99792E]" + 6 + Singleton<TextTool>.Instance.LanguageForNGUI ("件") + "  " + s1 + "  +" + s2;
			}
		}
		// All bonus tiers go into a single label; Reposition then lays out the header and this
		// label.
		GameObject item1 = PrefabManager.instance.CreateObject ("LabelPrefab", suitProUI.transform);
		item1.GetComponent<UILabel> ().color = Color.white;
		item1.GetComponent<UILabel> ().SetText (desc);
		item1.GetComponent<UILabel> ().alignment = NGUIText.Alignment.Left;
		item1.GetComponent<UILabel> ().pivot = UIWidget.Pivot.Top;

		suitProUI.Reposition ();
	}
}
