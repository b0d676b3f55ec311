/*
 * Runs a popup window of activity tabs, where each button in a column shows one detail page. When
 * the window opens, it shows only buttons for activities that are in time and not ended, orders
 * them as in the activity manager's key list, stacks them from the top and selects the first; if
 * none are left, the window closes itself. Selecting a button hides every page, resets every
 * button to the unselected sprite, then highlights the chosen button and shows and fills its page.
 * Two singleton event subscriptions, made in OnInitialize and removed in OnDestroy, refresh the
 * seven-day page after a reward and toggle the new badge on each visible button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FensaVel;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
	public class EDActivityPopupUI : MMUIBaseWindow,IValueChangeEventListener
	{
		private GameObject btn_close;

		/// <summary>
		/// Child objects resolved by name in LoadContent; each page field is shown by ChoosePage
		/// for the button whose name maps to it.
		/// </summary>
		private GameObject btn_sevenDay;
		private GameObject btn_firstBuy;
        private GameObject page_sevenDay;
		private GameObject page_firstBuy;

        private GameObject btn_changeCode;
        private GameObject page_changeCode;

		private GameObject btn_rank;
		private GameObject page_rankPrize;

		private GameObject btn_plate;
		private GameObject page_plate;

        private GameObject btn_sumDiamond;
        private GameObject page_sumDiamond;

        private GameObject btn_dailyDiamond;
        private GameObject page_dailyDiamond;

        private GameObject btn_privilegePlate;
        private GameObject page_privilegePlate;

        private GameObject btn_diamondBack;
        private GameObject page_diamondBack;

        private GameObject btn_triReward;
        private GameObject page_triReward;

		private GameObject btn_purchaseBack;
		private GameObject page_totalPurchase;

		/// <summary>
		/// The buttons for these pages, btn_totalCost and btn_totalLogin, have no fields of their
		/// own and reach ChoosePage only through the buttons array.
		/// </summary>
		private GameObject page_totalCost;
		private GameObject page_totalLogin;

        private GameObject btn_priGift;
        private GameObject page_priGift;

        private GameObject btn_fund;
        private GameObject page_fund;

		private GameObject btn_powerRank;
		private GameObject page_powerRank;

		/// <summary>
		/// Double-reward pages shown for btn_secretDouble, btn_pvpDouble and btn_dungeonDouble,
		/// whose buttons likewise exist only in the buttons array.
		/// </summary>
		private GameObject page_doubleSecret;
		private GameObject page_doublePvp;
		private GameObject page_doubleDungeon;

        /// <summary>
        /// Discount pages, shown for btn_geniusTence, btn_petTence and btn_melten respectively.
        /// </summary>
        private GameObject page_geniusDiscount;
        private GameObject page_petDiscount;
        private GameObject page_makeDiscount;

		/// <summary>
		/// Shown for the button named btn_pvpDamageRank.
		/// </summary>
		private GameObject page_pvpDamage;

		/// <summary>
		/// Full set of tab buttons. RefreshUI shows only those whose GameObject name appears in the
		/// activity key list for a running activity, and every entry gets ChoosePage as its click
		/// handler, so names here must match ChoosePage's branches exactly.
		/// </summary>
		[SerializeField]
		private GameObject[] buttons;
		/// <summary>
		/// Every page that ChoosePage may show; all of them are deactivated before the chosen one
		/// is enabled, so a page not listed here would not be hidden when another is chosen.
		/// </summary>
		[SerializeField]
		private GameObject[] pages;


		public void Register(IValueChangeEvent valueChangeEvent)
		{
			// Wrapping the same method in a new delegate on both sides works because delegates
			// compare equal by target and method, so UnRegister removes exactly this subscription.
			valueChangeEvent.ValueChangeEvent += new ValueChangeDelete(UIResponceOnValueChange);
		}
		public void UnRegister(IValueChangeEvent valueChangeEvent)
		{
			valueChangeEvent.ValueChangeEvent -= new ValueChangeDelete(UIResponceOnValueChange);
		}
		#region 反注册时会用到，委托投递的函数
		public void UIResponceOnValueChange(object oldValue, object newValue, string key)
		{
            // Only the GetActivityReward key is handled: if the seven-day page is the one on
            // display, selecting its button again re-runs the page's RefreshUI and
            // SetActivityInfo; other keys and other shown pages are ignored.
            if (key == "GetActivityReward")
            { 
                if (page_sevenDay.activeSelf)
                {
                    ChoosePage(btn_sevenDay);
                }
            }
		}
		#endregion

		public override void LoadContent()
		{		
			// Each lookup takes .gameObject of the result, so every named child is expected to
			// exist somewhere under this window.
			btn_close = MMUIHelper.FindDeepChild(gameObject,"btn_close").gameObject;

			btn_sevenDay = MMUIHelper.FindDeepChild(gameObject,"btn_sevenDay").gameObject;
			btn_firstBuy = MMUIHelper.FindDeepChild(gameObject,"btn_firstBuy").gameObject;
            btn_changeCode = MMUIHelper.FindDeepChild(gameObject,"btn_changeCode").gameObject;

            page_sevenDay = MMUIHelper.FindDeepChild(gameObject,"page_sevenDay").gameObject;
            page_firstBuy = MMUIHelper.FindDeepChild(gameObject,"page_firstBuy").gameObject;
            page_changeCode = MMUIHelper.FindDeepChild(gameObject,"page_changeCode").gameObject;

			btn_rank = MMUIHelper.FindDeepChild (gameObject, "btn_rank").gameObject;
			btn_plate = MMUIHelper.FindDeepChild(gameObject,"btn_plate").gameObject;

			page_plate = MMUIHelper.FindDeepChild(gameObject,"page_plate").gameObject;
			page_rankPrize = MMUIHelper.FindDeepChild (gameObject, "page_rankPrize").gameObject;

			btn_sumDiamond = MMUIHelper.FindDeepChild(gameObject,"btn_sumDiamond").gameObject;
			page_sumDiamond = MMUIHelper.FindDeepChild(gameObject,"page_sumDiamond").gameObject;

			btn_dailyDiamond = MMUIHelper.FindDeepChild(gameObject,"btn_dailyDiamond").gameObject;
			page_dailyDiamond = MMUIHelper.FindDeepChild(gameObject,"page_dailyDiamond").gameObject;

			btn_privilegePlate = MMUIHelper.FindDeepChild(gameObject,"btn_privilegePlate").gameObject;
			page_privilegePlate = MMUIHelper.FindDeepChild(gameObject,"page_privilegePlate").gameObject;

			btn_diamondBack = MMUIHelper.FindDeepChild(gameObject,"btn_diamondBack").gameObject;
			page_diamondBack = MMUIHelper.FindDeepChild(gameObject,"page_diamondBack").gameObject;

            btn_triReward = MMUIHelper.FindDeepChild(gameObject, "btn_triReward").gameObject;
            page_triReward = MMUIHelper.FindDeepChild(gameObject, "page_triReward").gameObject;

			page_totalPurchase = MMUIHelper.FindDeepChild (gameObject, "page_totalPurchase").gameObject;

			page_totalCost = MMUIHelper.FindDeepChild (gameObject, "page_totalCost").gameObject;
			page_totalLogin = MMUIHelper.FindDeepChild (gameObject, "page_totalLogin").gameObject;

            btn_priGift = MMUIHelper.FindDeepChild(gameObject, "btn_priGift").gameObject;
            page_priGift = MMUIHelper.FindDeepChild(gameObject, "page_priGift").gameObject;

            btn_fund = MMUIHelper.FindDeepChild(gameObject, "btn_fund").gameObject;
            page_fund = MMUIHelper.FindDeepChild (gameObject, "page_fund").gameObject;

			btn_powerRank = MMUIHelper.FindDeepChild(gameObject, "btn_powerRank").gameObject;
			page_powerRank = MMUIHelper.FindDeepChild (gameObject, "page_powerRank").gameObject;

			page_doubleSecret = MMUIHelper.FindDeepChild (gameObject, "page_doubleSecret").gameObject;
			page_doublePvp = MMUIHelper.FindDeepChild (gameObject, "page_doublePvp").gameObject;
			page_doubleDungeon = MMUIHelper.FindDeepChild (gameObject, "page_doubleDungeon").gameObject;

            page_geniusDiscount = MMUIHelper.FindDeepChild(gameObject, "page_geniusDiscount").gameObject;
            page_petDiscount = MMUIHelper.FindDeepChild (gameObject, "page_petDiscount").gameObject;
            page_makeDiscount = MMUIHelper.FindDeepChild (gameObject, "page_makeDiscount").gameObject;

            page_pvpDamage = MMUIHelper.FindDeepChild(gameObject, "page_pvpDamage").gameObject;
		}

		public override void OnInitialize()
		{
			base.OnInitialize ();
            // These subscriptions are removed in OnDestroy, not OnWindowClose, so both handlers
            // stay attached while the window is closed but not destroyed.
            Register(Singleton<UserDataEventManager>.Instance);       
            Singleton<NewLogicManager>.Instance.NewLogicEvent += HandleNewLogicEvent;

			// Each click handler is assigned, not added, so ChoosePage replaces any earlier
			// handler; it receives the clicked button and dispatches on its name.
			foreach (GameObject go in buttons) {
				UIEventListener.Get (go).onClick = ChoosePage;
			}
			UIEventListener.Get (btn_close).onClick = ClosePage;
		}

        void HandleNewLogicEvent(string key)
        {
            // Only NewActivity triggers a badge refresh; other keys are ignored.
            if (key == "NewActivity")
            {
                RefreshNewLogic();
            }
        }

		public override void OnWindowOpen (Hashtable hash, MMUIWindowInfo windowInfoData)
		{
			base.OnWindowOpen (hash, windowInfoData);
			// RefreshUI must run first: it decides which buttons are active, and RefreshNewLogic
			// only updates badges on active buttons.
			RefreshUI ();

            //刷新new逻辑
            RefreshNewLogic();
		}

		public override void OnWindowClose (Hashtable hash)
		{
			base.OnWindowClose (hash);
		}

		public override void OnDestroy()
		{
			// Removes the subscriptions made in OnInitialize so the singletons stop calling into
			// this destroyed window.
			UnRegister (Singleton<UserDataEventManager>.Instance);     

            Singleton<NewLogicManager>.Instance.NewLogicEvent -= HandleNewLogicEvent;

		}

		public void RefreshUI()
		{
			// Start with every button hidden so only those picked below become visible on this
			// opening.
			foreach (GameObject go in buttons) {
				go.SetActive (false);
			}

			//动态改变按钮
            List<GameObject> listBtnN = new List<GameObject>();
            List<ActivityInfo> listInfo = new List<ActivityInfo>();
            //去除还没开始或者已经结束的活动
            foreach (KeyValuePair<string, ActivityInfo> d in Singleton<EDActivityManager>.Instance.AllActivityDic)
            {
                // An activity counts only if it has not ended and is inside its time window.
                if (!d.Value.IsEnd && d.Value.IsInTime)
                {
                    listInfo.Add(d.Value);
                }
            }
            //排序
            List<string> listA = new List<string>();
            foreach (string s in Singleton<EDActivityManager>.Instance.ActivityKeyList)
            {
                // Keeps keys from ActivityKeyList, in that list's order, for which some running
                // activity has a matching ButtonName; this list, not the dictionary, decides the
                // order of the buttons.
                ActivityInfo info = listInfo.Find((ActivityInfo t) =>
                {
                    return t.ButtonName == s;
                });

                if (info != null)
                {
                    listA.Add(s);
                }
            }
            //加载按钮
            foreach (string s in listA)
            {
                // Buttons are matched by GameObject name, and every button with that name is
                // added, so keys in listA must equal button names to appear.
                for (int i = 0; i < buttons.Length; i++)
                {
                    if (buttons[i].name == s)
                    {
                        listBtnN.Add(buttons[i]);
                    }
                }

            }

            for (int i = 0; i < listBtnN.Count; i++)
            {
                listBtnN[i].SetActive(true);
                // Stacks shown buttons downward 80 units apart from y 366: index 0 sits at 366,
                // index 1 at 286, index 2 at 206, and so on.
                listBtnN[i].transform.localPosition = new Vector3(0 ,366 - 80 * i, 0);
            }

            //当列表不为空的时候默认选择第一个界面
            if (listBtnN.Count > 0)
            {
                // The first shown button is selected by default, which also shows and refreshes
                // its page.
                ChoosePage(listBtnN[0]);
            }
			else//为空则关闭界面
			{
                // No running activity has a button, so the window closes itself during opening.
                Singleton<MMUIManager>.Instance.CloseWindow("EDActivityPopup");
			}
		}

		public void ChoosePage(GameObject btn)
		{
			// Clears state first by hiding every page and giving every button the unselected
			// sprite, so the branch below leaves one button highlighted and one page showing; a
			// name with no branch leaves nothing selected.
			foreach (GameObject go in pages) {
				go.SetActive (false);
			}
			foreach (GameObject go in buttons) {
			    go.GetComponent<UISprite>().spriteName = "4.6_button_1";
			    go.GetComponent<UIButton>().normalSprite = "4.6_button_1";
			}

            if (btn.name == "btn_sevenDay")
            {
                SetButtonAndPage(btn, page_sevenDay);
            }
            else if (btn.name == "btn_firstBuy")
            {
                SetButtonAndPage(btn, page_firstBuy);    
            }
            else if (btn.name == "btn_changeCode")
            {
                SetButtonAndPage(btn, page_changeCode);
            }
			else if (btn.name == "btn_rank")
			{
				SetButtonAndPage(btn, page_rankPrize);
			}
			else if (btn.name == "btn_plate")
			{
				SetButtonAndPage(btn, page_plate);
			}
            else if (btn.name == "btn_sumDiamond")
            {
                SetButtonAndPage(btn, page_sumDiamond);
            }
            else if (btn.name == "btn_dailyDiamond")
            {
                SetButtonAndPage(btn, page_dailyDiamond);
            }
            else if (btn.name == "btn_privilegePlate")
			{
                SetButtonAndPage(btn, page_privilegePlate);
			}
            else if (btn.name == "btn_diamondBack")
			{
                SetButtonAndPage(btn, page_diamondBack);
			}
            else if (btn.name == "btn_triReward")
			{
				// The tri-reward tab is highlighted and shown like the others but skips
				// SetButtonAndPage, so its page gets neither RefreshUI nor SetActivityInfo here.
				btn.GetComponent<UISprite> ().spriteName = "4.6_button_2";
				btn.GetComponent<UIButton> ().normalSprite = "4.6_button_2";
                page_triReward.SetActive(true);
			}
			else if (btn.name == "btn_purchaseBack")
			{
				SetButtonAndPage(btn, page_totalPurchase);
			}
            else if (btn.name == "btn_totalCost")
            {
                SetButtonAndPage(btn, page_totalCost);
            }
			else if (btn.name == "btn_totalLogin")
            {
                SetButtonAndPage(btn, page_totalLogin);
            }
            else if (btn.name == "btn_priGift")
			{
                SetButtonAndPage(btn, page_priGift);
			}
            else if (btn.name == "btn_fund")
			{
                SetButtonAndPage(btn, page_fund);
			}
			else if (btn.name == "btn_powerRank")
			{
				SetButtonAndPage (btn, page_powerRank);
			}
			else if (btn.name == "btn_pvpDamageRank")
			{
				SetButtonAndPage (btn, page_pvpDamage);
			}
			else if (btn.name == "btn_secretDouble")
			{
				SetButtonAndPage (btn, page_doubleSecret);
			}
			else if (btn.name == "btn_dungeonDouble")
			{
				SetButtonAndPage (btn, page_doubleDungeon);
			}
			else if (btn.name == "btn_pvpDouble")
			{
				SetButtonAndPage (btn, page_doublePvp);
			}
            else if (btn.name == "btn_geniusTence")
            {
                SetButtonAndPage(btn, page_geniusDiscount);
            }
            else if (btn.name == "btn_petTence")
            {
                SetButtonAndPage(btn, page_petDiscount);
            }
            else if (btn.name == "btn_melten")
            {
                SetButtonAndPage(btn, page_makeDiscount);
            }
		}

        /// <summary>
        /// Highlights the button, shows the page and asks its BaseSecondPage to redraw, then hands
        /// it the activity entry keyed by the button's name; the page needs a BaseSecondPage
        /// component and the dictionary an entry under that name, and the redraw runs before the
        /// info is set.
        /// </summary>
        void SetButtonAndPage(GameObject btn, GameObject page)
        {
            btn.GetComponent<UISprite>().spriteName = "4.6_button_2";
            btn.GetComponent<UIButton>().normalSprite = "4.6_button_2";
            page.SetActive(true);
            page.GetComponent<BaseSecondPage>().RefreshUI();
            page.GetComponent<BaseSecondPage>().SetActivityInfo(Singleton<EDActivityManager>.Instance.AllActivityDic[btn.name]);
        }

        //消息处理
        public void ClosePage(GameObject btn)
        {
            // This button and the empty-list case in RefreshUI both close the window by its
            // registered name.
            Singleton<MMUIManager>.Instance.CloseWindow("EDActivityPopup");
        }

        //刷新new逻辑
        public void RefreshNewLogic()
        {
            // Only active buttons, those shown by the last RefreshUI, are checked; each is
            // expected to have a descendant named haveNew.
            foreach (GameObject btn in buttons)
            {
                if (btn.activeSelf)
                {
                    GameObject haveNew = MMUIHelper.FindDeepChild(btn, "haveNew").gameObject;
                    // Each mapped name takes its badge state from the matching NewLogicManager
                    // flag; active buttons without a branch, such as btn_changeCode or btn_rank,
                    // keep whatever badge state they already had.
                    if (btn.name == "btn_sevenDay")
                    {
                        haveNew.SetActive(Singleton<NewLogicManager>.Instance.HasNewSevenDay);
                    }
                    else if (btn.name == "btn_firstBuy")
                    {
                        haveNew.SetActive(Singleton<NewLogicManager>.Instance.HasNewFirstBuy);
                    }
                    else if (btn.name == "btn_plate")
                    {
                        haveNew.SetActive(Singleton<NewLogicManager>.Instance.HasNewPlate);
                    }
                    else if (btn.name == "btn_sumDiamond")
                    {
                        haveNew.SetActive(Singleton<NewLogicManager>.Instance.HasNewSumUp);
                    }
                    else if (btn.name == "btn_dailyDiamond")
                    {
                        haveNew.SetActive(Singleton<NewLogicManager>.Instance.HasNewDailyDiamond);
                    }
                    else if (btn.name == "btn_privilegePlate")
                    {
                        haveNew.SetActive(Singleton<NewLogicManager>.Instance.HasNewPrivilegePlate);
                    }
                    else if (btn.name == "btn_purchaseBack")
                    {
                        haveNew.SetActive(Singleton<NewLogicManager>.Instance.HasNewTotalPurchase);
                    }
                    else if (btn.name == "btn_totalCost")
                    {
                        haveNew.SetActive(Singleton<NewLogicManager>.Instance.HasNewTotalConsume);
                    }
                    else if (btn.name == "btn_totalLogin")
                    {
                        haveNew.SetActive(Singleton<NewLogicManager>.Instance.HasNewTotalLogin);
                    }
                    else if (btn.name == "btn_fund")
                    {
                        haveNew.SetActive(Singleton<NewLogicManager>.Instance.HasNewFund);
                    }
                    else if (btn.name == "btn_powerRank")
                    {
                        haveNew.SetActive(Singleton<NewLogicManager>.Instance.HasNewPowerRank);
                    }
                }
            }
        }

	}
}
