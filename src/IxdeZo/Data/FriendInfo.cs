/*
 * Holds one friend or recommended player as public fields filled by one of two constructors, and
 * derives two levels from a single private counter. UpgradeLevel is half the counter rounded up,
 * RebornLevel is half rounded down, and FrameId repeats UpgradeLevel.
 */
using System;

namespace IxdeZo.Data
{
	public class FriendInfo
	{
		public string UUID;
		public string Name;
		public HeroType HType;
		public int Power;
		public int CurLevel;
		public DateTime OfflineTime;
		public bool IsSendToday;
		public int Likability;
		public int CardType;
		public int Privilege;
		private int upgradeLevel;
		public int FrameId
		{
			get
			{
				return this.UpgradeLevel;
			}
		}
		/// <summary>
		/// For a counter of 5, 5 / 2 = 2 plus 5 % 2 = 1 gives 3, while RebornLevel gives 2. A
		/// counter of 4 gives 2 for both.
		/// </summary>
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
		public ReceiveState ReceiveState;
		public bool IsApply;
		public FriendInfo(string uuid, string name, HeroType hType, int power, int curLevel, DateTime offlineTime, bool isSend, int receiveState, int likeability, int cardType, int privilege, int upgradeLevel)
		{
			this.UUID = uuid;
			this.Name = name;
			this.HType = hType;
			this.Power = power;
			this.CurLevel = curLevel;
			this.OfflineTime = offlineTime;
			this.IsSendToday = isSend;
			this.Likability = likeability;
			this.ReceiveState = (ReceiveState)receiveState;
			this.CardType = cardType;
			this.Privilege = privilege;
			this.upgradeLevel = upgradeLevel;
		}

		/// <summary>
		/// Sets IsSendToday to false and ReceiveState to NotAvailable. Likability stays 0 and
		/// IsApply stays false.
		/// </summary>
		public FriendInfo(string uuid, string name, HeroType hType, int power, int curLevel, DateTime offlineTime, int cardType, int privilege, int upgradeLevel)
		{
			this.UUID = uuid;
			this.Name = name;
			this.HType = hType;
			this.Power = power;
			this.CurLevel = curLevel;
			this.OfflineTime = offlineTime;
			this.IsSendToday = false;
			this.ReceiveState = IxdeZo.Data.ReceiveState.NotAvailable;
			this.CardType = cardType;
			this.Privilege = privilege;
			this.upgradeLevel = upgradeLevel;
		}

		public FriendInfo()
		{
		}
	}
}
