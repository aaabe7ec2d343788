/*
 * VIP_TYPE values explicitly numbered 1 to 8; zero matches no member.
 */
using UnityEngine;


public enum VIP_TYPE
{
	AutoFight = 1,
	MopUp= 2, //扫荡次数
	VsTicket = 3, 
	AddItem = 4,
	AddSuit = 5,
	Power = 6,
	AddForce =7,
	DtMCount = 8,//重置试炼次数
}
