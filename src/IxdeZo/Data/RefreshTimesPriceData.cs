using System;

namespace IxdeZo.Data
{
	/// <summary>
	/// 描述刷新某个商店的次数和价格
	/// </summary>
	[Serializable]
	public class RefreshTimesPriceData
	{
		/// <summary>
		/// 刷新类型
		/// </summary>
		public string PurchaseType;

		/// <summary>
		/// 刷新次数
		/// </summary>
		public int PurchaseTime;

		/// <summary>
		/// 价格
		/// </summary>
		public int Price;
	}
}
