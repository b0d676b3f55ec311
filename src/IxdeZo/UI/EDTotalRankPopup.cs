/*
 * Leaderboard window with five tabs. OnInitialize subscribes to UserDataEventManager and binds the
 * close button and every serialized tab button to ChoosePage; opening the window always starts on
 * the power tab. ChoosePage highlights the chosen tab, shows its page and asks a manager for data.
 * When the matching event key arrives, UIResponceOnValueChange refreshes that page only if the
 * window is active and the tab is still selected. Tabs are told apart solely by the GameObject
 * name of the clicked button.
 */
using System.Collections;
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    public class EDTotalRankPopup : MMUIBaseWindow, IValueChangeEventListener
    {
        private GameObject btn_power;
        private GameObject btn_bonus;
        private GameObject btn_stage;
        private GameObject btn_pvp;
        private GameObject btn_guild;
        private GameObject rank_pvp;
        private GameObject rank_power;
        private GameObject rank_bonus;
        private GameObject rank_stage;
        private GameObject rank_guild;
        private GameObject btn_close;

        /// <summary>
        /// Every tab button; each gets ChoosePage as its click handler and is reset to the
        /// unselected sprite on every tab change.
        /// </summary>
        [SerializeField]
        private GameObject[] buttons;

        /// <summary>
        /// All of these are hidden on each tab change before the chosen page is shown.
        /// </summary>
        [SerializeField]
        private GameObject[] pages;
        /// <summary>
        /// Name of the selected tab button, or null right after opening; it gates both repeat
        /// clicks and incoming refresh events.
        /// </summary>
        private string currentBtn;

        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }
        
        /// <summary>
        /// Each key refreshes its page only while the window is active and that tab is selected, so
        /// a late reply for a tab the user has already left is ignored. getPvpRank is not raised by
        /// EDTotalRankManager; the pvp tab requests through PvpManager instead.
        /// </summary>
        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            if (this.gameObject.activeSelf && key == "getPvpRank" && currentBtn == "btn_pvp")
            {
                rank_pvp.SetActive(true);
                rank_pvp.GetComponent<baseRankPage>().RefreshUI();
            }
            if (this.gameObject.activeSelf && key == "getBonusRank" && currentBtn == "btn_bonus")
            {
                rank_bonus.SetActive(true);
                rank_bonus.GetComponent<baseRankPage>().RefreshUI();
            }
            if (this.gameObject.activeSelf && key == "getStageRank" && currentBtn == "btn_stage")
            {
                rank_stage.SetActive(true);
                rank_stage.GetComponent<baseRankPage>().RefreshUI();
            }
            if (this.gameObject.activeSelf && key == "getPowerRank" && currentBtn == "btn_power")
            {
                rank_power.SetActive(true);
                rank_power.GetComponent<baseRankPage>().RefreshUI();
            }
            if (this.gameObject.activeSelf && key == "getGuildTotalPowerRank" && currentBtn == "btn_guild")
            {
                rank_guild.SetActive(true);
                rank_guild.GetComponent<baseRankPage>().RefreshUI();
            }
        }

        public override void LoadContent()
        {
            // Resolves the button and page objects by child name; the page fields are what
            // ChoosePage and UIResponceOnValueChange toggle.
            btn_power = MMUIHelper.FindDeepChild(this.gameObject, "btn_power").gameObject;
            btn_bonus = MMUIHelper.FindDeepChild(this.gameObject, "btn_bonus").gameObject;
            btn_stage = MMUIHelper.FindDeepChild(this.gameObject, "btn_stage").gameObject;
            btn_close = MMUIHelper.FindDeepChild(this.gameObject, "btn_close").gameObject;
            btn_pvp = MMUIHelper.FindDeepChild(this.gameObject, "btn_pvp").gameObject;
            btn_guild = MMUIHelper.FindDeepChild(this.gameObject, "btn_pvp").gameObject;

            rank_pvp = MMUIHelper.FindDeepChild(this.gameObject, "rank_pvp").gameObject;
            rank_power = MMUIHelper.FindDeepChild(this.gameObject, "rank_power").gameObject;
            rank_bonus = MMUIHelper.FindDeepChild(this.gameObject, "rank_bonus").gameObject;
            rank_stage = MMUIHelper.FindDeepChild(this.gameObject, "rank_stage").gameObject;
            rank_guild = MMUIHelper.FindDeepChild(this.gameObject, "rank_guild").gameObject;
        }
        
        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Cleared so ChoosePage does not treat the power tab as already selected from a
            // previous opening and skip the request.
            currentBtn = null;
            ChoosePage(btn_power);
        }

        public override void OnInitialize()
        {
            base.OnInitialize();

            // Subscribed once here and removed in OnDestroy, so events keep arriving while the
            // window is hidden; the activeSelf check filters those out.
            Register(Singleton<UserDataEventManager>.Instance);

            UIEventListener.Get(btn_close).onClick = go =>
            {
                MMUIManager.Instance.CloseWindow("EDTotalRankPopup");
            };

            // Tabs are bound from the serialized buttons array, not from the fields found in
            // LoadContent.
            foreach (var go in buttons)
            {
                UIEventListener.Get(go).onClick = ChoosePage;
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            UnRegister(Singleton<UserDataEventManager>.Instance);
        }

        /// <summary>
        /// Clicking the already selected tab does nothing. Otherwise all pages are hidden and all
        /// tabs reset; then the chosen tab gets the second sprite, its page is shown, and
        /// ClosePanel is called on its baseRankPage before the request, which may answer from cache
        /// without a server call.
        /// </summary>
        public void ChoosePage(GameObject btn)
        {
            if (currentBtn == btn.name)
            {
                return;
            }
            
            foreach (var go in pages)
            {
                go.SetActive(false);
            }

            foreach (var go in buttons)
            {
                go.GetComponent<UISprite>().spriteName = "4.6_button_1";
                go.GetComponent<UIButton>().normalSprite = "4.6_button_1";
            }

            // A button whose name matches no branch still hides every page and becomes currentBtn.
            if (btn.name == "btn_power")
            {
                btn.GetComponent<UISprite>().spriteName = "4.6_button_2";
                btn.GetComponent<UIButton>().normalSprite = "4.6_button_2";
                
                rank_power.SetActive(true);
                rank_power.GetComponent<baseRankPage>().ClosePanel();
                Singleton<EDTotalRankManager>.Instance.GetPowerRank();
            }
            else if (btn.name == "btn_bonus")
            {
                btn.GetComponent<UISprite>().spriteName = "4.6_button_2";
                btn.GetComponent<UIButton>().normalSprite = "4.6_button_2";
                
                rank_bonus.SetActive(true);
                rank_bonus.GetComponent<baseRankPage>().ClosePanel();
                Singleton<EDTotalRankManager>.Instance.GetBonusRank();
            }
            else if (btn.name == "btn_stage")
            {
                btn.GetComponent<UISprite>().spriteName = "4.6_button_2";
                btn.GetComponent<UIButton>().normalSprite = "4.6_button_2";
                
                rank_stage.SetActive(true);
                rank_stage.GetComponent<baseRankPage>().ClosePanel();
                Singleton<EDTotalRankManager>.Instance.GetStageRank();
            }
            else if (btn.name == "btn_pvp")
            {
                btn.GetComponent<UISprite>().spriteName = "4.6_button_2";
                btn.GetComponent<UIButton>().normalSprite = "4.6_button_2";
                
                rank_pvp.SetActive(true);
                rank_pvp.GetComponent<baseRankPage>().ClosePanel();
                Singleton<PvpManager>.Instance.GetPvpRank();
            }
            else if (btn.name == "btn_guild")
            {
                btn.GetComponent<UISprite>().spriteName = "4.6_button_2";
                btn.GetComponent<UIButton>().normalSprite = "4.6_button_2";
                
                rank_guild.SetActive(true);
                rank_guild.GetComponent<baseRankPage>().ClosePanel();
                Singleton<EDTotalRankManager>.Instance.GetGuildPowerRank();
            }

            // Recorded only after the request call, at the end of every non-repeat click.
            currentBtn = btn.name;
        }
    }
}
