/*
 * Turns diamond product table rows into PurchaseInfo objects keyed by store product ID and
 * registers them with the payment manager. On login or refresh, it updates each one's purchase
 * count from server data. A successful purchase raises the purchaseDiamond event with the
 * PurchaseInfo itself as the new value.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;
using XLua;

namespace IxdeZo.Data
{
	[System.Serializable]
	public class PurchaseData
	{
		public int PurchaseID;
		public int Price;
		public int RewardDiamond;
		public int FirstDiamond;
		public int BonusDiamond;
		public string ProductID;
	}

	[System.Serializable]
	public class CompensateData
	{
		public string CompensateId;
		public string ProductId;
	}

	public class PurchaseInfo : PurchaseBaseInfo
	{
		public ObscuredInt FirstDiamond;
		public ObscuredInt BonusDiamond;
		public PurchaseManager.PurchaseCallBackHandler PurchaseFailCallBack;

		public PurchaseInfo(PurchaseData data)
		{
			this.PurchaseID = data.PurchaseID;
			this.Price = data.Price;
			this.RewardDiamond = data.RewardDiamond;
			this.BonusDiamond = data.BonusDiamond;
			this.FirstDiamond = data.FirstDiamond;
			this.ProductID = data.ProductID;
			this.PurchaseType = "Diamond";
			// The description shows ten times RewardDiamond, so a RewardDiamond of 60 appears as
			// 600.
			this.ProductName = this.Price.ToString() + "元钻石礼包";
			this.ProductDescribe = string.Format("内含{0}钻石及赠品", (this.RewardDiamond * 10).ToString());
			this.PurchaseSuccessCallBack = delegate ()
			{
				Singleton<UserDataEventManager>.Instance.OnValueChange(null, this, "purchaseDiamond");
			};
		}

		public override ObscuredInt RewardDiamond { get; set; }

		/// <summary>
		/// Base diamonds plus FirstDiamond before any purchase, and BonusDiamond after that. With
		/// values 60, 60 and 6, the first buy gives 120 and later buys give 66.
		/// </summary>
		public ObscuredInt TotalValue
		{
			get
			{
				return this.RewardDiamond + ((this.PurchaseTimes > 0) ? this.BonusDiamond : this.FirstDiamond);
			}
		}

		public void RefreshPurchaseData(JsonData psData)
		{
			// int.Parse throws on a non-numeric count.
			this.PurchaseTimes = int.Parse(psData["PurchaseTimes"].ToString());
		}
	}

	[LuaCallCSharp]
	[Hotfix]
	public class PurchaseManager : Singleton<PurchaseManager>
	{
		public delegate void PurchaseCallBackHandler();

		public PurchaseManager()
		{
		}

		public Dictionary<string, PurchaseInfo> ProductDic = new Dictionary<string, PurchaseInfo>();

		/// <summary>
		/// Each ProductID must be unique and this must run only once, because both Dictionary.Add
		/// calls throw on a repeated key.
		/// </summary>
		public override void InitLocalData()
		{
			MonoSingleton<LocalData>.Instance.PurchaseDiamondList.ForEach(delegate(PurchaseData item)
			{
				this.ProductDic.Add(item.ProductID, new PurchaseInfo(item));
			});

			foreach (PurchaseInfo item in this.ProductDic.Values)
			{
				Singleton<SDKPayMentManager>.Instance.AllPurchaseList.Add(item.ProductID, item);
			}
		}

		public override void InitEventListener()
		{
			Singleton<AccountManager>.Instance.TimeRelateEvent += new AccountManager.TimeRelateEventHandler(this.HandleLoginOrRefreshEvent);
		}

		public void HandleLoginOrRefreshEvent(JsonData data)
		{
			this.LoadPurchaseServerData(data);
		}

		/// <summary>
		/// Parses the purchaseData string as a JSON array and updates counts only for product IDs
		/// already in ProductDic; unknown IDs are skipped.
		/// </summary>
		public void LoadPurchaseServerData(JsonData data)
		{
			if (((System.Collections.IDictionary)data).Contains("purchaseData"))
			{
				JsonData pData = JsonMapper.ToObject(data["purchaseData"].ToString());
				for (int i = 0; i < pData.Count; i++)
				{
					if (this.ProductDic.ContainsKey(pData[i]["ProductID"].ToString()))
					{
						this.ProductDic[pData[i]["ProductID"].ToString()].RefreshPurchaseData(pData[i]);
					}
				}
			}
		}
	}
}
