/*
 * Serializable table row for one seven-day diamond offer, holding its price, reward, and
 * requirement type and amount.
 */
namespace IxdeZo.Data
{
	[System.Serializable]
	public class SevenDayActivity
	{
		public int ID;
		public string ActivityName;
		public int Price;
		public string RewardType;
		public int RewardID;
		public int RewardNum;
		public string NeedType;
		public int NeededNum;
	}

}
