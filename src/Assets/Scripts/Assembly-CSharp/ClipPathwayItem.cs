/*
 * One row in ClipPathway's level list. Init stores the level and greys the row when the player's
 * record for that level is not active. It also writes the map and level names and routes the row's
 * button to the given object. ClipPathway reads the level and the grey flag back when GoBtn is
 * pressed.
 */
using UnityEngine;

public class ClipPathwayItem : MonoBehaviour
{
	public UILabel NameLabel;

	public UILabel MapLabel;

	public Btn btn;

	private LevelConfig level;

	private bool isGrey;

	public void Init(LevelConfig level, GameObject bin)
	{
		this.level = level;
		isGrey = !Singleton<PlayerData>.Instance.GetlevelById(level._id).IsActive();
		GreyUIController.GetInstance().ChangeObjectsToGray(base.gameObject, isGrey, GreyUIController.AtlasName.WorldMap);
		MapLabel.SetText(level.MapNote);
		// Ids above 1000 get a localized suffix in full-width parentheses; ids up to 1000 show the
		// level name alone.
		NameLabel.text = Singleton<TextTool>.Instance.LanguageForNGUI(level.LevelNote) + ((level._id <= 1000) ? string.Empty : ("（" + Singleton<TextTool>.Instance.LanguageForNGUI("精英关卡") + "）"));
		// Button presses on this row go to bin, the ClipPathway object passed in, which handles
		// "GoBtn".
		btn.bin = bin;
	}

	public LevelConfig GetLevelConfig()
	{
		return level;
	}

	public bool GetIsGrey()
	{
		return isGrey;
	}
}
