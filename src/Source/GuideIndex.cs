/*
 * Twenty-five guide identifiers, implicitly numbered from Battle = 0 to EquipUse = 24; inserting a
 * member renumbers every later one.
 */
using UnityEngine;

public enum GuideIndex
{
	Battle,
	PlayerGuide,
	Mercenary,
	Exercises,
	Skills,
	Equip,
	Shop,
	FightingSpirit,
	InternalForce,
	Task,
	Raids,
	AchievementBtn,
	Arena,
	WorldBOSS,
	LuckDraw,
	MercenaryShop,
	EquipStrengthen,
	MercenaryDetail,
	EquipAdvanced,
	ExercisesAdvanced,
	Revive,
	RechargeStore,
	OpenBox,
	BattleSkill,
	EquipUse
}
