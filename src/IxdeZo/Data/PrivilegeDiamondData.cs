/*
 * Serializable row for one diamond-plate reward entry; PurchaseActivityManager groups these rows
 * by GetTime.
 */
using System;
namespace IxdeZo.Data
{
    [Serializable]
    public class PrivilegeDiamondData
    {
		public int GetTime;
		public int DiamondCost;
		public int Id;
		public int Weight;
		public string RewardType;
		public int RewardID;
		public int RewardNum;
	}
}
