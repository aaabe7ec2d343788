/*
 * Binds one chapter's level list to its level buttons, greying the inactive ones and keeping the
 * back callback. UIBattlePanel calls Init from ShowMap, then reads Levels and LastOpen to place
 * its avatar and arrow.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



public class UIBattlePanelMap : ButtonInterface
{
	public UILabel TitleLabel;
	public BattleMapBtn[] Levels;
	Action back;
	private List<LevelInfo> levelList;
	private int LevelIndex = 10;
	private int HardLevelIndex = 2;
		
	/**初始化章节节点*/
	public void Init(List<LevelInfo> list, Action back, bool isHard)
	{
		this.back = back;
		levelList = list;
		// levelList needs at least as many entries as there are level buttons.
		for (int i = 0; i < Levels.Length; i++)
		{
			GreyUIController.GetInstance().ChangeObjectsToGray(Levels[i].gameObject,!levelList[i].IsActive(),GreyUIController.AtlasName.WorldMap);
			Levels[i].Init2(levelList[i],isHard);
			Levels[i].SetBossIcon(true);
		}
	}

	public void SetBossIcon()
	{
		for (int i = 0; i < Levels.Length; i++)
		{
			Levels[i].SetBossIcon(true);
		}
	}

	/// <summary>
	/// Finds the index for open level.
	/// </summary>
	/// <returns>the index of the last open level.</returns>
	public int LastOpen()
	{
		// Returns the highest index of an active level, or 0 when none is active.
		int index = 0;

		for (int i = 0; i < Levels.Length; i++) 
		{
			if( Levels[i].GetInfo().IsActive())
			{
				index = i;	
			}
		}
		return index;
	}

	/**按钮响应*/
	public override void procTouchUp(GameObject n)
	{
		switch (n.name)
		{
			case "BackBtn":
				if (back != null)
				{
					// The callback runs first, then this map hides itself.
					back();
				}
				gameObject.SetActive(false);
				break;
		}
	}

}
