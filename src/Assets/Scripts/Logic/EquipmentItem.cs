/*
 * Draws a single item slot in two modes. The four-argument Init serves material and charm slots:
 * it hides the slot for a null item and shows counts. The two-argument Init fills inventory cells
 * with level, rarity, new and in-use markers, or with compose progress for equipment chips.
 * GetInfo returns the stored item, which the strengthening panel reads for the item being
 * upgraded.
 */
using UnityEngine;

public class EquipmentItem : MonoBehaviour
{
	
	public UISprite BG;
	public UISprite EquipIcon;
	public GameObject NewIcon;
	//碎片图标
	public GameObject ChipIcon;
	//数量
	public UILabel num;
	//所需数量
	public UILabel needNum;
	//包含界面
	public Btn btn;
	//index
	public int index;
	//装备品质背景
	public UISprite RareSprite;
	//装备品质文本
	public UILabel AdvancedLevel;
	//强化可能显示
	public UISprite PointSprite;
	//Light
	public GameObject Light;
	//当前装备标志
	public GameObject UseLabel;
	//等级
	public UILabel lv;

	private ItemInfo info;

	public void Init (ItemInfo inf, int need, int haveCount, bool isAdvanced = false)
	{
		if (inf == null) {
			gameObject.SetActive (false);
			return;
		}
		EquipIcon.spriteName = inf.GetItemIconName ();
		info = inf;
		if (RareSprite != null)
			RareSprite.spriteName = info.GetEquipRareBG ();
		if (lv != null) {
			lv.text = info.GetLv () + string.Empty;
		}
		
		UseLabel.GetComponent<UILabel> ().SetText (inf.GetColorName ());

		// Equipment shows no count. With isAdvanced, the owned and required counts are shown
		// separately; otherwise the label shows owned minus need, e.g. 3 lucky charms with 1
		// selected shows 2.
		if (inf.GetItemType () == ItemType.EQUIP) {
			num.gameObject.SetActive (false);
		} else {
			num.gameObject.SetActive (true);
			if (isAdvanced) {
				num.text = string.Empty + haveCount;
				if (needNum != null) {
					needNum.text = need.ToString ();
				}
			} else {
				num.text = string.Empty + (haveCount - need);
			}
		}
	}

	//装备信息
	public void Init (ItemInfo inf, int index)
	{
		info = inf;
		this.index = index;
		num.gameObject.SetActive (false);
		NewIcon.SetActive (false);
		lv.text = "Lv." + info.GetLv ();
		RareSprite.spriteName = info.GetEquipRareBG ();
		AdvancedLevel.color = Color.white;
		AdvancedLevel.effectColor = Utils.ParseColorType (Utils.effectColors [info.GetRealRareLv ()]);
		AdvancedLevel.text = info.GetEquipRareString ();
		//碎片
		if (inf.GetItemType () == ItemType.EQUIP_CHIP) {
			// Chips show progress toward composing the target equipment, built as a temporary item
			// from the compose id: red when the owned count is below the required count, gold
			// otherwise, e.g. "[FF0000]3[-]/10".
			ItemInfo EquipInfo = new ItemInfo (info.GetCompId (), 0, 0, GameDB.GetItemConfig (info.GetCompId ()).Rare);
			num.gameObject.SetActive (true);
			string color = inf.GetNum () >= EquipInfo.GetComposeNeedChipsCount () ? "[DEDA78]" : "[FF0000]";
			num.text = color + inf.GetNum () + "[-]/" + EquipInfo.GetComposeNeedChipsCount ();
			if (RareSprite != null)
				RareSprite.spriteName = EquipInfo.GetEquipRareBG ();
			ChipIcon.SetActive (true);
			PointSprite.spriteName = "noImage";
			lv.text = string.Empty;
			AdvancedLevel.text = string.Empty;
		} else {
			SetPoint ();
			NewIcon.SetActive (inf.IsNewItem ());
			ChipIcon.SetActive (false);
		}
		EquipIcon.spriteName = inf.GetItemIconName ();
		UseLabel.SetActive (false);
		// Marked in use when any currently equipped item has the same id, comparing ids rather
		// than instances.
		for (int i = 0; i < Singleton<PlayerData>.Instance.selfData.GetCurrentEquips ().Length; i++) {
			if (Singleton<PlayerData>.Instance.selfData.GetCurrentEquips () [i] != null && Singleton<PlayerData>.Instance.selfData.GetCurrentEquips () [i].GetId () == info.GetId()) {
				UseLabel.SetActive (true);
				break;
			}
		}
	}

	//设置btn
	public void SetBtn (GameObject bin)
	{
		btn.bin = bin;
	}

	//获取信息
	public ItemInfo GetInfo ()
	{
		return info;
	}

	//亮起
	public void SetLight (bool isLight)
	{
		Light.SetActive (isLight);
	}

	//使用中
	public void SetUsed (bool isUse)
	{
		UseLabel.SetActive (isUse);
	}

	//设置可强化/升华标记
	private void SetPoint ()
	{
		// The upgrade-rarity check runs last, so its red point replaces the green strengthen point
		// when both apply.
		PointSprite.spriteName = "noImage";
		if (info.CheckAllowStrength ()) {
			PointSprite.spriteName = "GreenPoint";
		}
		if (info.CheckAllowUpgradRare ()) {
			PointSprite.spriteName = "RedPoint";
		}
	}

	public void SetIsNew (bool isNew)
	{
		NewIcon.SetActive (isNew);
	}
}
