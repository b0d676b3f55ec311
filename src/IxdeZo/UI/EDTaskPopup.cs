/*
 * Task window with two tabs, daily tasks and achievements, each a page object with its own
 * refresh, plus badge counters on the tab buttons. Opening without a Page entry selects the daily
 * tab. ChooseButton swaps the tab sprites, shows one page and records it in PageLabel, which
 * Refresh uses to pick the page to redraw. The window subscribes to UserDataEventManager in
 * OnInitialize and drops the subscription in OnDestroy. A ReceiveTask or SetTaskValue change
 * redraws the badges and the current page while the window is active.
 */
using UnityEngine;
using System.Collections;
using FensaVel.UI;
using FensaVel;
using IxdeZo.Data;

namespace IxdeZo.UI
{
	public class EDTaskPopup : MMUIBaseWindow, IValueChangeEventListener
	{
		private GameObject	btn_daily;
		private GameObject	btn_achievement;
        private GameObject  daily_tips;
        private GameObject  achievement_tips;
        private UILabel     label_tipsDaily;
        private UILabel     label_tipsAchievement;
		private GameObject  page_daily;
		private GameObject  page_achievement;
	    private GameObject	btn_close;

        /// <summary>
        /// Holds daily or achievement after a tab is chosen, and null before any choice.
        /// </summary>
        private string      PageLabel;
		public void Register(IValueChangeEvent valueChangeEvent)
		{
			valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
		}

		public  void UnRegister(IValueChangeEvent valueChangeEvent)
		{
			valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
		}
		
		public void UIResponceOnValueChange(object oldValue, object newValue, string key)
		{
	        // Only task changes matter here. Other keys, and any change while the window is
	        // hidden, are ignored; the next tab choice redraws anyway.
	        if (key == "ReceiveTask" ||
	            key == "SetTaskValue")
	        {
				if (this.gameObject.activeSelf)
				{
					Refresh();
				}
	        }
		}

		public override void OnInitialize()
		{
			base.OnInitialize();

			Register(Singleton<UserDataEventManager>.Instance);
			// btn_close is set in LoadContent, which must have run before this handler is
			// attached.
			UIEventListener.Get(btn_close).onClick = ClosePage;
		}

		public override void LoadContent()
		{
            btn_daily = MMUIHelper.FindDeepChild(gameObject, "btn_daily").gameObject;
            btn_achievement = MMUIHelper.FindDeepChild(gameObject, "btn_achievement").gameObject;
            // Each badge and its count label are searched under their own tab button, so both tips
            // children can share one name.
            daily_tips = MMUIHelper.FindDeepChild(btn_daily, "tips").gameObject;
            label_tipsDaily = MMUIHelper.FindDeepChild<UILabel>(daily_tips, "label_tips");
            achievement_tips = MMUIHelper.FindDeepChild(btn_achievement, "tips").gameObject;
            label_tipsAchievement = MMUIHelper.FindDeepChild<UILabel>(achievement_tips, "label_tips");
			page_daily = MMUIHelper.FindDeepChild(gameObject, "page_daily").gameObject;
			page_achievement = MMUIHelper.FindDeepChild(gameObject, "page_achievement").gameObject;
			btn_close = MMUIHelper.FindDeepChild(gameObject,"btn_close").gameObject;
			
			// Both tabs share one handler, which tells them apart by GameObject name.
			UIEventListener.Get(btn_daily).onClick =  ChooseButton;
			UIEventListener.Get(btn_achievement).onClick = ChooseButton;
		}

		public override void OnWindowOpen(System.Collections.Hashtable hash, MMUIWindowInfo windowInfoData)
		{
			base.OnWindowOpen(hash, windowInfoData);
			// With a Page entry present nothing is chosen here, so the previous tab and PageLabel
			// stay in effect.
			if(!hash.Contains("Page"))
			{
				ChooseButton(btn_daily);
				return;
			}
         
		}

	    public override void OnWindowClose(Hashtable hash)
		{
            base.OnWindowClose(hash);
       	}

		public override void OnDestroy()
		{
			UnRegister(Singleton<UserDataEventManager>.Instance);
		}
		
		public void ClosePage(GameObject btn)
		{
		    Singleton<MMUIManager>.Instance.CloseWindow("EDTaskPopup");
		}


		public void ChooseButton(GameObject btn)
		{
			// Both tabs first get the unselected sprites, then only the clicked one is switched,
			// so exactly one looks selected. A button with any other name leaves both unselected
			// and the pages unchanged.
			btn_daily.GetComponent<UISprite>().spriteName = "4.1_button_2_2";
			btn_daily.GetComponent<UIButton>().normalSprite = "4.1_button_2_2";
			btn_achievement.GetComponent<UISprite>().spriteName = "4.1_button_2_2";
			btn_achievement.GetComponent<UIButton>().normalSprite = "4.1_button_2_2";
			if(btn.name == "btn_daily")
			{
				PageLabel = "daily";
				btn_daily.GetComponent<UISprite>().spriteName = "4.1_button_2_1";
				btn_daily.GetComponent<UIButton>().normalSprite = "4.1_button_2_1";
				page_daily.gameObject.SetActive(true);
				page_achievement.gameObject.SetActive(false);
			}
			else if(btn.name == "btn_achievement")
			{
				PageLabel = "achievement";
				btn_achievement.GetComponent<UISprite>().spriteName = "4.1_button_2_1";
				btn_achievement.GetComponent<UIButton>().normalSprite = "4.1_button_2_1";
				page_daily.gameObject.SetActive(false);
				page_achievement.gameObject.SetActive(true);
			}
			Refresh();
		}

		public void Refresh()
		{
            RefreshTips();
			// Any value other than daily, null included, refreshes the achievement page.
			if(PageLabel == "daily")
			{
				page_daily.GetComponent<DailyTaskPageUI>().RefreshUI();
            }
			else
			{
				page_achievement.GetComponent<AchieveTaskPageUI>().RefreshUI();
			}
		}

        public void RefreshTips()
        {
            // A nonzero count shows the badge with that number, so 3 claimable achievements shows
            // 3; zero hides the badge.
            if (Singleton<EDTaskManager>.Instance.AchievementAvailableNum != 0)
            {
                achievement_tips.gameObject.SetActive(true);
                label_tipsAchievement.text = Singleton<EDTaskManager>.Instance.AchievementAvailableNum.ToString();
            }
            else 
            {
                achievement_tips.gameObject.SetActive(false);
            }
            if (Singleton<EDTaskManager>.Instance.DailyAvailableNum != 0)
            {
                daily_tips.gameObject.SetActive(true);
                label_tipsDaily.text = Singleton<EDTaskManager>.Instance.DailyAvailableNum.ToString();
            }
            else
            {
                daily_tips.gameObject.SetActive(false);
            }
        }
  
	}
}
