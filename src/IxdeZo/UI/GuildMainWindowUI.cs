/*
 * Main guild window. It shows the player's guild badge, member count, experience, level, leader,
 * rank, power and tech bonuses, with buttons that lead to other guild screens. LoadContent finds
 * the widgets by name, OnInitialize wires the buttons and subscribes to UserDataEventManager, and
 * OnWindowOpen fills the window from GuildDataManager.MyCurrentGuildStatus. A "RefreshGuildData"
 * event redraws it while it is active. Most buttons close this window before opening another one;
 * donate, boss and gift instead ask GuildDataManager to load their data and leave this window
 * open.
 */
using UnityEngine;
using System.Collections;

namespace IxdeZo.UI
{
	public class GuildMainWindowUI : FensaVel.UI.MMUIBaseWindow,FensaVel.IValueChangeEventListener
	{

        UISprite guildBadgeIcon;
        UILabel guildMemberCountLabel;
        UILabel guildNameLabel;
        UILabel guildEXPLabel;
        UISprite guildEXPBar;
        UILabel guildLevelLabel;
        UILabel guildLeaderLabel;
        UILabel guildRankLabel;
        UILabel guildPowerLabel;
        UILabel curHPBonusLabel;
        UILabel curDMGBonusLabel;

        GameObject btn_Donate;
        GameObject btn_Task;
        GameObject btn_Gift;
        GameObject btn_Boss;
        GameObject btn_Tech;
        GameObject btn_Back;
        GameObject btn_Hall;
        GameObject btn_Shop;

        /// <summary>
        /// Relies on LoadContent having filled the button fields first; otherwise the listeners
        /// would be attached to null.
        /// </summary>
        public override void OnInitialize()
        {
            base.OnInitialize ();
            Register (IxdeZo.Data.UserDataEventManager.Instance);

            UIEventListener.Get (btn_Donate).onClick = OnDonateButtonClick;
            UIEventListener.Get (btn_Task).onClick = OnTaskButtonClick;
            UIEventListener.Get (btn_Gift).onClick = OnGiftButtonClick;
            UIEventListener.Get (btn_Boss).onClick = OnBossButtonClick;
            UIEventListener.Get (btn_Tech).onClick = OnTechButtonClick;
            UIEventListener.Get (btn_Back).onClick = OnBackButtonClick;
            UIEventListener.Get (btn_Hall).onClick = OnHallButtonClick;
            UIEventListener.Get (btn_Shop).onClick = OnShopButtonClick;
        }
        public override void OnWindowOpen (Hashtable hash, FensaVel.UI.MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen (hash, windowInfoData);
			// Redrawn on every open so the labels match the current guild status, and the open is
			// then reported to ServerManager.
			InitWindow();
			ServerManager.Instance.UserBehavior("打开菜单","公会主页面");
        }
        
        public override void LoadContent ()
        {
            guildBadgeIcon = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "guildIcon").gameObject.GetComponent<UISprite> ();
            guildMemberCountLabel = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "membercount").gameObject.GetComponent<UILabel> ();
            guildNameLabel = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "guildName").gameObject.GetComponent<UILabel> ();
            guildEXPLabel = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "explabel").gameObject.GetComponent<UILabel> ();
            guildEXPBar = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "fillbar").gameObject.GetComponent<UISprite> ();
            guildLevelLabel = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "guildLevel").gameObject.GetComponent<UILabel> ();
            guildLeaderLabel = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "leaderName").gameObject.GetComponent<UILabel> ();
            guildRankLabel = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "guildRank").gameObject.GetComponent<UILabel> ();
            guildPowerLabel = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "guildPower").gameObject.GetComponent<UILabel> ();
            curHPBonusLabel = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "HPbonuslabel").gameObject.GetComponent<UILabel> ();
            curDMGBonusLabel = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "dmgbonuslabel").gameObject.GetComponent<UILabel> ();

            btn_Donate = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "btn_donate").gameObject;
            btn_Task = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "barButtonTsk").gameObject;
            btn_Gift = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "barButtonG").gameObject;
            btn_Boss = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "barButtonB").gameObject;
            btn_Tech = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "barButtonT").gameObject;
            btn_Back = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "btn_back").gameObject;
            btn_Hall = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "btn_hall").gameObject;
            btn_Shop = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "btn_shop").gameObject;
            
        }
        #region IValueChangeEventListener implementation
        public void Register (FensaVel.IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister (FensaVel.IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        public void UIResponceOnValueChange (object oldValue, object newValue, string key)
        {
            // Refreshes only while the window is active; a closed window is redrawn on its next
            // open instead.
            if (gameObject.activeSelf) {
                if (key == "RefreshGuildData") {
                    InitWindow();
                }
            }
        }
        #endregion

        private void OnBackButtonClick( GameObject btn ){
            FensaVel.UI.MMUIManager.Instance.CloseWindow ("GuildMainWindow");
            FensaVel.UI.MMUIManager.Instance.OpenWindow ("CastleWindow");
            return;
        }
        /// <summary>
        /// Donate, boss and gift do not switch windows here. They only ask GuildDataManager to
        /// initialise that feature's data.
        /// </summary>
        private void OnDonateButtonClick( GameObject btn ){
            IxdeZo.Data.GuildDataManager.Instance.InitGuildDonateData ();
            return;
        }
        private void OnTechButtonClick( GameObject btn ){
            FensaVel.UI.MMUIManager.Instance.CloseWindow ("GuildMainWindow");
            FensaVel.UI.MMUIManager.Instance.OpenWindow ("GuildTechWindow");
            return;
        }
        private void OnBossButtonClick( GameObject btn ){
            IxdeZo.Data.GuildDataManager.Instance.InitGuildBossData ();
            return;
        }
        private void OnGiftButtonClick( GameObject btn ){
            IxdeZo.Data.GuildDataManager.Instance.InitGuildGiftData ();
            return;
        }
        private void OnHallButtonClick( GameObject btn ){
            FensaVel.UI.MMUIManager.Instance.CloseWindow ("GuildMainWindow");
            FensaVel.UI.MMUIManager.Instance.OpenWindow ("GuildHallWindow");
            return;
        }
        private void OnShopButtonClick( GameObject btn ){
            FensaVel.UI.MMUIManager.Instance.CloseWindow ("GuildMainWindow");
            // The store is opened on its guild page and told which window it came from.
            FensaVel.UI.MMUIManager.Instance.OpenWindow ("StoreWindow",FensaVel.UI.MMUIHelper.Hash("Page","Guild","Source","GuildMainWindow"));
            return;
        }
        private void OnTaskButtonClick( GameObject btn ){
            FensaVel.UI.MMUIManager.Instance.CloseWindow ("GuildMainWindow");
            FensaVel.UI.MMUIManager.Instance.OpenWindow ("GuildTaskWindow");
            return;
        }


        public void InitWindow(){
            // For a player outside any guild, every widget is left as it was.
            if( IxdeZo.Data.GuildDataManager.Instance.MyCurrentGuildStatus.IsInGuild == false){
                return;
            }
            IxdeZo.Data.GuildStatusInfo thisData =  IxdeZo.Data.GuildDataManager.Instance.MyCurrentGuildStatus;
            // Unlike GuildInfoShowBarUI, which maps IDs 1 to 8 one by one, this turns any icon ID
            // straight into a sprite name.
            guildBadgeIcon.spriteName = "5.8_tb_" + thisData.BasicGuildData.GuildIconID.ToString();
            guildMemberCountLabel.text = thisData.BasicGuildData.CurMemberCount.ToString() + "/" + thisData.BasicGuildData.CurMaxMember.ToString();
            guildNameLabel.text = thisData.BasicGuildData.GuildName;

            guildEXPLabel.text = thisData.CurrentGuildEXP.ToString() + "/" + thisData.EXPNeeded.ToString();
            // An EXP requirement of zero would divide by zero, so the bar is left empty in that
            // case. Otherwise, for example, 300 of 1200 gives a fill of 0.25.
            if( thisData.EXPNeeded == 0){
                guildEXPBar.fillAmount = 0f;
            }else{
                guildEXPBar.fillAmount = (float)thisData.CurrentGuildEXP / (float)thisData.EXPNeeded;
            }
            // At max level, the label and bar are overwritten after the ratio is set. They show
            // "MAX" and a full bar whatever the EXP numbers are.
            if(thisData.IsMaxLevel){
                guildEXPLabel.text = "MAX";
                guildEXPBar.fillAmount = 1f;
            }

            guildLevelLabel.text = thisData.BasicGuildData.GuildLevel.ToString();
            guildLeaderLabel.text = thisData.GuildLeaderName;
            guildRankLabel.text = thisData.BasicGuildData.GuildRank.ToString();
            guildPowerLabel.text = thisData.BasicGuildData.GuildTotalPower.ToString();
            // The bonus values are fractions shown as percentages, so 0.15 is displayed as "+15%".
            curHPBonusLabel.text = "+" + (IxdeZo.Data.GuildDataManager.Instance.MyCurrentGuildStatus.TechInfo.HPbonusValue*100f).ToString() + "%";
            curDMGBonusLabel.text = "+" + (IxdeZo.Data.GuildDataManager.Instance.MyCurrentGuildStatus.TechInfo.DMGbonusValue*100f).ToString() + "%";
        }
    }
}
