/*
 * Holds one incoming friend request: the request's id plus the sender's profile fields. The two
 * levels come from a private counter as in FriendInfo, with UpgradeLevel rounding half of it up (5
 * gives 3) and RebornLevel rounding half down (5 gives 2).
 */
using System;

namespace IxdeZo.Data
{
	public class FriendRequestInfo
	{
		/// <summary>
		/// Key by which accept and ignore replies find and remove this entry.
		/// </summary>
		public string FriendRequestId;
		public string UUID;
		public string Name;
		public HeroType HType;
		public int Power;
		public int CurLevel;
		public int CardType;
		public int Privilege;
		private int upgradeLevel;
		public DateTime OfflineTime;
		public int FrameId
		{
			get
			{
				return this.UpgradeLevel;
			}
		}
		public int UpgradeLevel
		{
			get
			{
				return upgradeLevel / 2 + upgradeLevel % 2;
			}
		}
		public int RebornLevel
		{
			get
			{
				return upgradeLevel / 2;
			}
		}
		public FriendRequestInfo(string friendRequestId, string uuid, string name, HeroType hType, int power, int curLevel, DateTime offlineTime, int cardType, int privilege, int upgradeLevel)
		{
			this.FriendRequestId = friendRequestId;
			this.UUID = uuid;
			this.Name = name;
			this.HType = hType;
			this.Power = power;
			this.CurLevel = curLevel;
			this.OfflineTime = offlineTime;
			this.CardType = cardType;
			this.Privilege = privilege;
			this.upgradeLevel = upgradeLevel;
		}
	}
}
