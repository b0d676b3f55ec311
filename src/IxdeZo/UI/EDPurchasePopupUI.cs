/*
 * Shows the diamond purchase window with a VIP progress bar. LoadContent finds the widgets, and
 * OnInitialize subscribes to user data changes and to NewLogicManager's event. OnWindowOpen plays
 * the slide-in tween, then rebuilds the product grid, the VIP panel and the new-reward marker. The
 * grid is refilled from PurchaseManager's ProductDic, sorted by price, whenever a purchaseDiamond
 * or PurchaseSuccesss change arrives while the window is active. Both subscriptions are dropped in
 * OnDestroy, and closing this window also closes PrivilegePopup, which the buy button opens.
 */
using System.Collections.Generic;
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace IxdeZo.UI
{
	public class EDPurchasePopupUI : MMUIBaseWindow, IValueChangeEventListener
	{
		
		/// <summary>
		/// Orders products by ascending Price, so List.Sort puts the cheapest first; products with
		/// equal prices can come out in any order, because List.Sort is not stable.
		/// </summary>
		public class PurchaseComparer : IComparer<PurchaseInfo>
		{
			public int Compare (PurchaseInfo x, PurchaseInfo y)
			{
				return x.Price.CompareTo (y.Price);
			}
		}
		
		
		private GameObject btn_close;
		
		
		private Transform content;
		
		
		private GameObject nottop;
		
		
		private GameObject istop;
		
		
		private GameObject btn_buy;
		private GameObject privilege_new;
		
		
		private UILabel label_CVIP;
		
		
		private UISprite spr_fill;
		
		
		private UILabel label_leftMoney;
		
		
		private UILabel label_NextVIP;
		
		
		private UILabel label_fill;
		
		
		[SerializeField]
		private GameObject singlePurchaseItem;
		
		
		private bool isOpen = false;
		
		private readonly PurchaseComparer comparer = new PurchaseComparer ();
		
		
		public void Register (IValueChangeEvent valuechange)
		{
			valuechange.ValueChangeEvent += new ValueChangeDelete (UIResponceOnValueChange);
		}
		
		
		public void UnRegister (IValueChangeEvent valuechange)
		{
			valuechange.ValueChangeEvent -= new ValueChangeDelete (UIResponceOnValueChange);
		}
		
		
		public void UIResponceOnValueChange (object oldValue, object newValue, string key)
		{
			
			if (key == "purchaseDiamond" || key == "PurchaseSuccesss") {
				if (gameObject.activeSelf) {
					RefreshPurchaseItem ();
				}
			}
		}
		
		
		public override void OnInitialize ()
		{
			base.OnInitialize ();

			Register (UserDataEventManager.Instance);
			NewLogicManager.Instance.NewLogicEvent += this.HandleNewLogicEvent;
			UIEventListener.Get (btn_close).onClick = ClosePage;
			// The buy button opens PrivilegePopup, which ClosePage also closes, so the two windows
			// leave together.
			UIEventListener.Get (btn_buy).onClick = (go) => {
				MMUIManager.Instance.OpenWindow ("PrivilegePopup");
			};
		}
		
		private void HandleNewLogicEvent (string key)
		{
			if (key == "NewPrivilege" && this.gameObject.activeSelf) {
				this.RefreshNewLogic ();
			}
		}

		public override void OnDestroy ()
		{
			base.OnDestroy ();
			UnRegister (UserDataEventManager.Instance);
			NewLogicManager.Instance.NewLogicEvent -= this.HandleNewLogicEvent;
		}
		
		
		public override void OnWindowOpen (System.Collections.Hashtable hash, MMUIWindowInfo windowInfoData)
		{
			base.OnWindowOpen (hash, windowInfoData);
			
			// The slide-in tween replays only when PrivilegePopup is not active.
			if (!MMUIManager.Instance.GetWindow ("PrivilegePopup").IsActived) {
				TweenPosition t = MMUIHelper.FindDeepChild (gameObject, "bg").GetComponent<TweenPosition> ();
				t.ResetToBeginning ();
				t.PlayForward ();
			}
			
			RefreshPurchaseItem ();
			RefreshUI ();
			RefreshNewLogic ();
			
			// The contents are built before this check, so when purchasing is closed the window is
			// filled, shows a short message and is then closed at once through ClosePage.
			if (!SDKPayMentManager.Instance.IsPurchaseOpen) {
				MessageHelper.ShowShortMessage("付费尚未开放！");
				ClosePage (gameObject);
			}
			

		}
		
		
		public override void OnWindowClose (System.Collections.Hashtable hash)
		{
			base.OnWindowClose (hash);
			isOpen = false;
		}
		
		
		public override void LoadContent ()
		{
			base.LoadContent ();
			
			nottop = MMUIHelper.FindDeepChild (gameObject, "nottop").gameObject;
			istop = MMUIHelper.FindDeepChild (gameObject, "istop").gameObject;
			btn_close = MMUIHelper.FindDeepChild (gameObject, "btn_close").gameObject;
			
			content = MMUIHelper.FindDeepChild (gameObject, "content");
			
			btn_buy = MMUIHelper.FindDeepChild (gameObject, "btn_buy").gameObject;
			
			privilege_new = MMUIHelper.FindDeepChild(gameObject, "haveNew").gameObject;
			
			label_CVIP = MMUIHelper.FindDeepChild<UILabel> (gameObject, "label_CVIP");
			
			spr_fill = MMUIHelper.FindDeepChild<UISprite> (gameObject, "spr_fill");
			label_fill = MMUIHelper.FindDeepChild<UILabel> (gameObject, "label_fill");
			
			label_leftMoney = MMUIHelper.FindDeepChild<UILabel> (gameObject, "label_leftMoney");
			
			label_NextVIP = MMUIHelper.FindDeepChild<UILabel> (gameObject, "label_NextVIP");
		}
		
		
		
		public void RefreshNewLogic ()
		{
			this.privilege_new.SetActive (NewLogicManager.Instance.HasNewVipReward);
		}
		
		public void RefreshUI ()
		{
			// Level 15 is the top: at 15 or more only istop shows, and below 15 only nottop shows.
			istop.gameObject.SetActive ((int)PrivilegeManager.Instance.UserPrivilege >= 15);
			
			nottop.gameObject.SetActive ((int)PrivilegeManager.Instance.UserPrivilege < 15);
			
			label_CVIP.text = ("VIP" + (PrivilegeManager.Instance.UserPrivilege));
			
			int nextPirvileyType = (int)PrivilegeManager.Instance.UserPrivilege + 1;
			
			// Clamping keeps the PrivilegeDic lookups at level 15 or below, so PrivilegeDic needs
			// a key for every level that UserPrivilege + 1 can reach, up to 15. For example,
			// CurrentMoney 300 and a next-level TargetDiamond of 1000 give a fill of 0.3, the text
			// "300/1000" and 700 left.
			if (nextPirvileyType > 15)
				nextPirvileyType = 15;
			
			// Multiplying by 1f forces float division; integer division would keep the fill at 0
			// until the target is reached.
			spr_fill.fillAmount = (int)PrivilegeManager.Instance.CurrentMoney * 1f / PrivilegeManager.Instance.PrivilegeDic [nextPirvileyType].TargetDiamond;
			label_fill.text = PrivilegeManager.Instance.CurrentMoney + "/" + PrivilegeManager.Instance.PrivilegeDic [nextPirvileyType].TargetDiamond + "";
			
			label_leftMoney.text = (PrivilegeManager.Instance.PrivilegeDic [nextPirvileyType].TargetDiamond - (int)PrivilegeManager.Instance.CurrentMoney) + "";
			
			label_NextVIP.text = "VIP" + nextPirvileyType;
		}
		
		
		public void RefreshPurchaseItem ()
		{
			// Clearing content first keeps repeated refreshes from adding a second set of items.
			MMUIHelper.DestroyAllChildren (content);
			
			List<GameObject> items = new List<GameObject> ();
			
			List<PurchaseInfo> List = new List<PurchaseInfo> ();
			
			foreach (PurchaseInfo purchase in PurchaseManager.Instance.ProductDic.Values) {
				List.Add (purchase);
			}
			
			List.Sort (comparer);
			
			foreach (PurchaseInfo purchase in List) {
				items.Add (GeneratePrefab (purchase));
			}
			
			for (int i = 0; i < items.Count; i++) {
				// Items fill a three-column grid starting at (-225, -188). Column i % 3 steps 225
				// to the right and row i / 3 steps 375 down, so i = 4 lands at (0, -563).
				items [i].transform.localPosition = new Vector3 (-225f, -188f, 0f) + new Vector3 (i % 3 * 225, -(i / 3) * 375, 0);
			}
		}
		
		
		public GameObject GeneratePrefab (PurchaseInfo purchase)
		{
			// Setting transform.parent keeps the world transform, so scale and position are reset
			// in local space afterwards. RefreshPurchaseItem then replaces the position with the
			// item's grid slot.
			GameObject item = GameObject.Instantiate (singlePurchaseItem) as GameObject;
			item.transform.parent = content;
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = Vector3.zero;
			
			item.GetComponent<PurchaseItemUI>().SetThisPurchaseInfo (purchase);
			return item;
		}
		
		
		public void ClosePage (GameObject btn)
		{
			MMUIManager.Instance.CloseWindow ("EDPurchasePopup");
			MMUIManager.Instance.CloseWindow ("PrivilegePopup");
		}
	}
}
