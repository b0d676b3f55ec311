/*
 * Abstract base for a purchasable product that holds its table fields, purchase count and a
 * success callback. PurchaseSuccess invokes the callback only when one is set.
 */
using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{
	public abstract class PurchaseBaseInfo
	{
		public int PurchaseID;
		public string PurchaseType;
		public int Price;
		public ObscuredInt PurchaseTimes;
		public string ProductID;
		public PurchaseManager.PurchaseCallBackHandler PurchaseSuccessCallBack;
		public string ProductName;
		public string ProductDescribe;
		public virtual ObscuredInt RewardDiamond { get; set; }

		public virtual void PurchaseSuccess()
		{
			if (this.PurchaseSuccessCallBack != null)
			{
				this.PurchaseSuccessCallBack();
			}
		}

	}

}
