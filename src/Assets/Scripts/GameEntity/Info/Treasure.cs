// 宝箱状态的名字，值即 TreasureInfo 的 eState
public static class Treasure
{
	public static class TreasureState
	{
		/// <summary>已解锁，可以领取</summary>
		public const int eReceive = BaseInfo.UPGRADE;
		/// <summary>解锁中</summary>
		public const int eUnLock = BaseInfo.UPGRADING;
		/// <summary>未开始解锁</summary>
		public const int eUnOpen = BaseInfo.ISGET;
	}
}
