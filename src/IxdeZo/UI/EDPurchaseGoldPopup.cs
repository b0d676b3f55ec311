/*
 * Shows the gold-purchase popup. LoadContent finds its labels and buttons, and OnInitialize
 * subscribes to user data changes and wires the close, single-buy and five-buy buttons to
 * PurchaseGoldManager. RefreshUI copies prices, reward amounts and today's purchase count into the
 * labels. It runs on each window open and again whenever a buyGoldOnce or buyGoldFive change
 * arrives while the window is active, so the labels follow the purchases made from the buttons.
 */
using UnityEngine;
using System.Collections;
using FensaVel.UI;
using FensaVel;
using UnityEngine.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
	public class EDPurchaseGoldPopup : MMUIBaseWindow, IValueChangeEventListener
	{
		
		private UILabel label_rewardMin;
		
		private UILabel label_rewardGold;
		
		private UILabel label_purchaseTimes;
		
		private GameObject btn_purchase;
		
		private GameObject btn_purchase5;
		
		private UILabel label_1price;
		
		private UILabel label_5price;
		
		private GameObject btn_close;
		
		public void Register (IValueChangeEvent valueChangeEvent)
		{
			valueChangeEvent.ValueChangeEvent += new ValueChangeDelete (UIResponceOnValueChange);
		}
		
		
		public void UnRegister (IValueChangeEvent valueChangeEvent)
		{
			// A new delegate over the same method still removes the one added in Register, because
			// C# delegate equality compares target and method.
			valueChangeEvent.ValueChangeEvent -= new ValueChangeDelete (UIResponceOnValueChange);
			
		}
		
		
		public void UIResponceOnValueChange (object oldValue, object newValue, string key)
		{
			
			if (key == "buyGoldOnce" || key == "buyGoldFive") {
				// Changes that arrive while the window is hidden are ignored; OnWindowOpen
				// refreshes anyway, so the labels are current when the window is shown.
				if (gameObject.activeSelf) {
					RefreshUI ();
				}
			}
		}
		
		
		public override void LoadContent ()
		{
			base.LoadContent ();
			
			label_rewardMin = MMUIHelper.FindDeepChild<UILabel> (gameObject, "label_rewardMin");
			
			label_rewardGold = MMUIHelper.FindDeepChild<UILabel> (gameObject, "label_rewardGold");
			
			label_1price = MMUIHelper.FindDeepChild<UILabel> (gameObject, "label_1price");
			
			label_5price = MMUIHelper.FindDeepChild<UILabel> (gameObject, "label_5price");
			
			label_purchaseTimes = MMUIHelper.FindDeepChild<UILabel> (gameObject, "label_purchaseTimes");
			
			btn_purchase = MMUIHelper.FindDeepChild (gameObject, "btn_purchase").gameObject;
			
			btn_purchase5 = MMUIHelper.FindDeepChild (gameObject, "btn_purchase5").gameObject;
			
			btn_close = MMUIHelper.FindDeepChild (gameObject, "btn_close").gameObject;
		}
		
		
		public override void OnInitialize ()
		{
			base.OnInitialize ();
			

			// Subscribes to user data changes here; OnDestroy calls UnRegister.
			Register (UserDataEventManager.Instance);
			
			UIEventListener.Get (btn_close).onClick = ClosePage;
			UIEventListener.Get (btn_purchase).onClick = (GameObject go) => {
				PurchaseGoldManager.Instance.BuyOnce ();
			};
			
			UIEventListener.Get (btn_purchase5).onClick = (GameObject go) => {
				PurchaseGoldManager.Instance.BuyFive ();
			};
			
			
		}
		
		
		public override void OnWindowOpen (System.Collections.Hashtable hash, MMUIWindowInfo windowInfoData)
		{
			base.OnWindowOpen (hash, windowInfoData);
			RefreshUI ();
		}
		
		
		public override void OnDestroy ()
		{
			base.OnDestroy ();
			UnRegister (UserDataEventManager.Instance);
		}
		
		
		public void ClosePage (GameObject btn)
		{
			MMUIManager.Instance.CloseWindow ("EDPurchaseGoldPopup");
		}
		
		
		public void RefreshUI ()
		{
			// Shows the base amount followed by GameStatisticsData's PurchaseGoldNum in brackets;
			// for example, BaseMin 10 and PurchaseGoldNum 3 give "10(+3)".
			label_rewardMin.text = string.Format ("{0}(+{1})", PurchaseGoldManager.Instance.BaseMin.ToString (), GameStatisticsData.Instance.PurchaseGoldNum);
			
			label_rewardGold.text = PurchaseGoldManager.Instance.RewardGoldOnce.ToString ();
			
			label_1price.text = PurchaseGoldManager.Instance.BuyOncePrice.ToString ();
			label_5price.text = PurchaseGoldManager.Instance.Buy5Price.ToString ();
			
			// Users with any privilege other than Normal see only the count, while Normal users
			// also see the cap from PrivilegeData. The count is PurchaseGoldTime_Num minus one, so
			// a value of 3 with a cap of 5 shows "(2/5)" for a Normal user and "2" otherwise.
			if (MonthCardManager.Instance.CurrentUserType != PrivilegeType.Normal) {
				label_purchaseTimes.text = (((int)DailyDataManager.Instance.PurchaseGoldTime_Num) - 1) + "";
			} else {
				label_purchaseTimes.text = string.Format ("({0}/{1})", (((int)DailyDataManager.Instance.PurchaseGoldTime_Num) - 1).ToString (), DailyDataManager.Instance.PrivilegeData.PurchaseGoldTime.ToString ());
			}
			
		}
		
	}
}
