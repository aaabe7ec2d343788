/*
 * Values match the To-prefixed Transition names up to RankPanel = 26; FruitLuckDraw is 27 while
 * ToFruitLuckDraw is 28, as Transition also has ToOpenBox.
 */
using UnityEngine;

public enum FSMStateID
{
	None,
	WorldMap,
	Exercises,
	LuckDraw,
	SkillsPanel,
	EquipPanel,
	PlayerPanel,
	MercenaryPanel,
	ForgePanel,
	VIPPanel,
	GameAchievement,
	TaskPanel,
	EnergyPanel,
	ShopPanel,
	SettingPanel,
	EmailPanel,
	PechargeStorePanel,
	FightingSpirit,
	InternalForce,
	BattlePanel,
	InstanceZones,
	ArenaPanel,
	SignRewardPanel,
	WorldBossPanel,
	MercenaryShop,
	OpenServiceAward,
	RankPanel,
    FruitLuckDraw
}
