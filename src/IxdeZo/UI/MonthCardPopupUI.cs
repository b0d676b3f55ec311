/*
 * Shows the month card and ultra card window. LoadContent finds the widgets, and OnInitialize
 * subscribes to user data changes and sends the purchase and daily-claim buttons to
 * MonthCardManager. RefreshUI decides which buttons and panels are visible from the user's card
 * state. It runs on each window open and again on getMonthCard, getUltraCard, purchaseMonthCard or
 * purchaseUltraCard changes while the window is active. If purchasing is not open, the window
 * closes right after it opens.
 */
using System.Collections;
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace IxdeZo.UI
{
	public class MonthCardPopupUI : MMUIBaseWindow, IValueChangeEventListener
	{
		
		private GameObject monthCard_btn_purchase;
		
		
		private GameObject monthCard_btn_get;
		
		
		private GameObject monthCard_btn_finish;
		
		
		private GameObject monthCardTips;
		
		
		private UILabel label_monthLeft;
		
		
		private GameObject ultraCard_btn_purchase;
		
		
		private GameObject ultraCard_btn_get;
		
		
		private GameObject ultraCard_btn_finish;
		
		
		private GameObject ultraCardTips;
		
		private GameObject btn_close;
		
		
		private GameObject monthCardtestContent;
		
		
		private GameObject monthCardopenContent;
		
		
		private GameObject ultraCardtestContent;
		
		
		private GameObject ultraCardopenContent;
		
		
		public void Register (IValueChangeEvent valueChangeEvent)
		{
			valueChangeEvent.ValueChangeEvent += new ValueChangeDelete (UIResponceOnValueChange);
		}
		
		public void UnRegister (IValueChangeEvent valueChangeEvent)
		{
			valueChangeEvent.ValueChangeEvent -= new ValueChangeDelete (UIResponceOnValueChange);
		}
		
		
		public void UIResponceOnValueChange (object oldValue, object newValue, string key)
		{
			
			if (key == "getMonthCard" || key == "getUltraCard" || key == "purchaseUltraCard" || key == "purchaseMonthCard") {
				// Changes that arrive while the window is hidden are skipped; OnWindowOpen
				// refreshes the window the next time it opens.
				if (gameObject.activeSelf) {
					RefreshUI ();
				}
			}
		}
		
		
		/// <summary>
		/// OnInitialize and RefreshUI use every field found here, so this lookup has to run before
		/// them.
		/// </summary>
		public override void LoadContent ()
		{
			monthCard_btn_purchase = MMUIHelper.FindDeepChild (gameObject, "monthCard_btn_purchase").gameObject;
			
			monthCard_btn_get = MMUIHelper.FindDeepChild (gameObject, "monthCard_btn_get").gameObject;
			
			monthCard_btn_finish = MMUIHelper.FindDeepChild (gameObject, "monthCard_btn_finish").gameObject;
			
			monthCardTips = MMUIHelper.FindDeepChild (gameObject, "monthCardTips").gameObject;
			
			ultraCard_btn_purchase = MMUIHelper.FindDeepChild (gameObject, "ultraCard_btn_purchase").gameObject;
			
			ultraCard_btn_get = MMUIHelper.FindDeepChild (gameObject, "ultraCard_btn_get").gameObject;
			
			ultraCard_btn_finish = MMUIHelper.FindDeepChild (gameObject, "ultraCard_btn_finish").gameObject;
			
			ultraCardTips = MMUIHelper.FindDeepChild (gameObject, "ultraCardTips").gameObject;
			
			btn_close = MMUIHelper.FindDeepChild (gameObject, "btn_close").gameObject;
			
			label_monthLeft = MMUIHelper.FindDeepChild<UILabel> (gameObject, "label_monthLeft");
			
			ultraCardopenContent = MMUIHelper.FindDeepChild (gameObject, "ultraCardopenContent").gameObject;
			
			monthCardtestContent = MMUIHelper.FindDeepChild (gameObject, "monthCardtestContent").gameObject;
			
			monthCardopenContent = MMUIHelper.FindDeepChild (gameObject, "monthCardopenContent").gameObject;
			
			ultraCardtestContent = MMUIHelper.FindDeepChild (gameObject, "ultraCardtestContent").gameObject;
		}
		
		
		public override void OnInitialize ()
		{
			base.OnInitialize ();
			

			Register (UserDataEventManager.Instance);
			// Each button only calls MonthCardManager; none of the handlers changes what this
			// window shows.
			UIEventListener.Get (monthCard_btn_purchase).onClick = (GameObject go) => {
				MonthCardManager.Instance.StartPurchaseMonthCard ();
			};
			
			
			UIEventListener.Get (monthCard_btn_get).onClick = (GameObject go) => {
				
				MonthCardManager.Instance.StartGetTodayMonthCard ();
			};
			
			UIEventListener.Get (ultraCard_btn_purchase).onClick = (GameObject go) => {
				MonthCardManager.Instance.StartPurchaseUltraCard ();
			};
			
			
			UIEventListener.Get (ultraCard_btn_get).onClick = (GameObject go) => {
				
				MonthCardManager.Instance.StartGetTodayUltraCard ();
			};
			
			
			UIEventListener.Get (btn_close).onClick = ClosePage;
			
			
		}
		
		
		public void ClosePage (GameObject btn)
		{
			MMUIManager.Instance.CloseWindow ("MonthCardPopup");
		}
		
		
		/// <summary>
		/// Matches the Register call in OnInitialize, so the manager stops calling back into a
		/// destroyed window.
		/// </summary>
		public override void OnDestroy ()
		{
			UnRegister (UserDataEventManager.Instance);
		}
		
		
		public override void OnWindowOpen (Hashtable hash, MMUIWindowInfo windowInfoData)
		{
			base.OnWindowOpen (hash, windowInfoData);
			
			RefreshUI ();
			
			// RefreshUI runs before this check, so when purchasing is closed the window is filled,
			// shows a short message and then closes.
			if (!SDKPayMentManager.Instance.IsPurchaseOpen) {
				MessageHelper.ShowShortMessage("付费尚未开放！");
				ClosePage (gameObject);
			}
			
		}
		
		public void RefreshUI ()
		{
			// A purchase button shows only for a card type the user does not own.
			monthCard_btn_purchase.SetActive (!MonthCardManager.Instance.IsMonthCardUser);
			ultraCard_btn_purchase.SetActive (!MonthCardManager.Instance.IsUltraCardUser);
			

			// IsCardOpen chooses between the open and test panels. When it is set, a card holder
			// sees exactly one button: get if the card has not been claimed today, or finish if it
			// has; a non-holder sees neither. When it is not set, get stays hidden and holders see
			// finish whatever today's claim state is.
			if (MonthCardManager.Instance.IsCardOpen) {
				
				monthCardopenContent.SetActive (true);
				ultraCardopenContent.SetActive (true);
				
				monthCardtestContent.SetActive (false);
				
				ultraCardtestContent.SetActive (false);
				
				
				monthCard_btn_get.SetActive (MonthCardManager.Instance.IsMonthCardUser && !MonthCardManager.Instance.HasTodayMonthCardGet);
				
				
				ultraCard_btn_get.SetActive (MonthCardManager.Instance.IsUltraCardUser && !MonthCardManager.Instance.HasTodayUltraCardGet);
				
				
				monthCard_btn_finish.SetActive (MonthCardManager.Instance.IsMonthCardUser && MonthCardManager.Instance.HasTodayMonthCardGet);
				ultraCard_btn_finish.SetActive (MonthCardManager.Instance.IsUltraCardUser && MonthCardManager.Instance.HasTodayUltraCardGet);
				
			} else {
				
				monthCardopenContent.SetActive (false);
				ultraCardopenContent.SetActive (false);
				
				
				monthCardtestContent.SetActive (true);
				
				ultraCardtestContent.SetActive (true);
				
				
				monthCard_btn_get.SetActive (false);
				
				monthCard_btn_finish.SetActive (MonthCardManager.Instance.IsMonthCardUser);
				
				ultraCard_btn_get.SetActive (false);
				ultraCard_btn_finish.SetActive (MonthCardManager.Instance.IsUltraCardUser);
				
			}
			
			// The tips show only for a card type the user does not own.
			monthCardTips.SetActive (!MonthCardManager.Instance.IsMonthCardUser);
			ultraCardTips.SetActive (!MonthCardManager.Instance.IsUltraCardUser);
			
			// The day count drops any partial day, so an end date 2 days 23 hours after the server
			// time shows 2, and a past end date gives zero or a negative number. The label is
			// shown only to month card holders.
			label_monthLeft.text = string.Format ("剩余{0}天",
			                                      (MonthCardManager.Instance.MonthCardEndDate - ServerManager.Instance.CurrentServerTime).Days.ToString ());
			
			label_monthLeft.gameObject.SetActive (MonthCardManager.Instance.IsMonthCardUser);
		}
		
	}
}
