/*
 * Shows an equipment item's name coloured by rarity and its slot. On the equip button it puts the
 * item on the player and passes it back through the callback; the close button passes null
 * instead.
 */
using System;
using UnityEngine;

public class EquipmentDetail : ButtonInterface
{
	//装备图标
	public UISprite Icon;
	//装备星级
	public Stars MyStars;
	//装备位置
	public UILabel PositionLabel;
	//装备名
	public UILabel NameLabel;
	//装备描述
	public UILabel DescLabel;
	//装备套装属性
	public SuitAttribute suit;

	//装备描述
	private string desc;
	//当前装备信息
	private BaseProperty equConfig;
	//当前界面回调
	private Action<ItemInfo> back;
	private ItemInfo inf;

	//初始化界面

	public void Init (ItemInfo info, Action<ItemInfo> b)
	{
		inf = info;
		back = b;
		equConfig = info.GetProperty ();
		NameLabel.text = Utils.GetRare (info.GetName (), info.GetRare ());
		PositionLabel.text = "装备位置:" + Utils.GetEquPosition (info.GetEquipPos ());
		desc = string.Empty;
		DescLabel.text = desc;
	}

	//触发按钮效果
	public override void procTouchUp (GameObject n)
	{
		switch (n.name) {
		//穿上
		case "equip":
			Singleton<PlayerData>.Instance.selfData.Equip (inf);
			back (inf);
			break;
		//关闭
		case "EquipmentDetailCloseBtn":
			back (null);
			break;
		}
	}


}
