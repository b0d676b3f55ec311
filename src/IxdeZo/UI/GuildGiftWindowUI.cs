/*
 * Shows the guild's genius gift requests, the player's remaining daily request count, the guild
 * icon and guild gold. RefreshWindow fills the labels from GuildDataManager and rebuilds a
 * LoopScrollView. It wraps each GeniusGiftRequestData in a GiftRequestData so that
 * OnInitRequestData can pass it to a GeniusRequestItemUI row. While the window is active,
 * UserDataEventManager value changes refresh it, update the gold label or play a gold effect. The
 * request button opens GuildGeniusRequestPopup while a chance remains.
 */
using UnityEngine;
using System.Collections;
using IxdeZo.Data;
using System.Collections.Generic;
using FensaVel;
using FensaVel.UI;


namespace IxdeZo.UI
{
    /// <summary>
    /// Carries one GeniusGiftRequestData through the loop scroll, which stores items as
    /// LoopItemData; OnInitRequestData casts it back.
    /// </summary>
    public class GiftRequestData : LoopItemData
    {
        public GeniusGiftRequestData data;
        public GiftRequestData(GeniusGiftRequestData data)
            : base()
        {
            this.data = data;
        }
    }

    public class GuildGiftWindowUI : MMUIBaseWindow, IValueChangeEventListener
    {
        public GameObject RequestItem;
        /// <summary>
        /// Effect prefab cloned on each successfulGuildGift; it must carry a RenderQueueModifier.
        /// </summary>
        public GameObject goldFx;
        private UISprite guildIcon;

        private UILabel requestAvailable;
        private GameObject btn_help;

        private GameObject itemParent;


        //btn_back
        private GameObject btn_back;
        //btn_request
        private GameObject btn_request;


        private GameObject btn_guildGold;
        private UILabel curgold;

        private UIScrollView requestScroll;
        #region life cycle
        public GuildGiftWindowUI()
            : base()
        {
        }

        /// <summary>
        /// Binds the buttons that LoadContent found, so LoadContent has to have run first.
        /// </summary>
        public override void OnInitialize()
        {
            base.OnInitialize();
            this.Register(UserDataEventManager.Instance);
            UIEventListener.Get(btn_help).onClick = OnHelpButtonClick;
            UIEventListener.Get(btn_request).onClick = OnRequestButtonClick;
            UIEventListener.Get(btn_back).onClick = OnBackButtonClick;
        }

        public override void OnWindowOpen(System.Collections.Hashtable hash, FensaVel.UI.MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            this.RefreshWindow();

        }
        #endregion
        #region ui callback
        public override void LoadContent()
        {
            guildIcon = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "guildIcon").gameObject.GetComponent<UISprite>();
            requestAvailable = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "requestTime").gameObject.GetComponent<UILabel>();
            btn_help = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_help").gameObject;
            itemParent = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "itemParent").gameObject;
            btn_back = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_back").gameObject;
            btn_request = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_request").gameObject;
            btn_guildGold = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_curGuildGold").gameObject;
            curgold = btn_guildGold.transform.FindChild("goldLabel").gameObject.GetComponent<UILabel>();

            requestScroll = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "RequestScroll").gameObject.GetComponent<UIScrollView>();

        }
        #endregion
        #region IValueChangeEventListener	
        public void Register(FensaVel.IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += new FensaVel.ValueChangeDelete(UIResponceOnValueChange);
        }

        public void UnRegister(FensaVel.IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= new FensaVel.ValueChangeDelete(UIResponceOnValueChange);
        }
        #endregion

        #region value changed
        /// <summary>
        /// The two refresh keys share one else-if chain. GuildGold and successfulGuildGift are
        /// tested on their own. GuildGold writes newValue into the label as its plain string.
        /// </summary>
        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            if (gameObject.activeSelf)
            {

                if (key == "RefreshGuildGiftData")
                {
                    this.RefreshWindow();
                }
                else if(key == "RefreshGuildData")
                {
                    this.RefreshWindow();
                }
                if (key == "GuildGold")
                {
                    curgold.text = newValue.ToString();
                }
                if(key == "successfulGuildGift")
                {
                    TriggerGoldFx();                   
                }
            }
        }
        #endregion

        #region button call back
        private void OnHelpButtonClick(GameObject btn)
        {
            // The help text, titled guild donation, lists five rules: one request per day, reset
            // at 5:00; requests are kept at most 24 hours; only composed geniuses can be
            // requested; gifting fragments earns guild coins; gifted fragments go straight into
            // the receiver's genius.
            MessageHelper.ShowNormalText("1.每人每天有1次请求赠送的机会,次数在5:00刷新.\n2.请求信息最多保留24小时.\n3.只有已合成的天赋才能请求赠送.\n4.给他人赠送天赋碎片后,己方会收获公会币.\n5.给他人赠送的天赋碎片会直接加入受赠方的天赋中.", "公会捐献");
        }

        private void OnRequestButtonClick(GameObject btn)
        {
            // With zero chances left, a short message says today's requests are used up and the
            // popup is not opened.
            if (GuildDataManager.Instance.MyCurrentGuildStatus.GiftInfo.RequestChanceRemain == 0)
            {
                string[] tip1 = { "你今天的请求机会已经用尽" };
                MessageHelper.ShowShortMessage(tip1);
                return;
            }
            MMUIManager.Instance.OpenWindow("GuildGeniusRequestPopup");
        }

        private void OnBackButtonClick(GameObject btn)
        {
            // Closes this window before opening GuildMainWindow.
            MMUIManager.Instance.CloseWindow("GuildGiftWindow");
            MMUIManager.Instance.OpenWindow("GuildMainWindow");
        }

        /// <summary>
        /// Each call adds a new effect under itemParent at local position (1,1,1) and leaves it
        /// there. Its render queue is tied to the help button's UIWidget, so btn_help needs that
        /// component.
        /// </summary>
        public void TriggerGoldFx()
        {
            GameObject TempObj = (GameObject)Instantiate(goldFx);
            TempObj.transform.parent = itemParent.transform;
            TempObj.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
            TempObj.transform.localPosition = new UnityEngine.Vector3(1f, 1f, 1f);
            TempObj.GetComponent<RenderQueueModifier>().m_target = btn_help.GetComponent<UIWidget>();
        }
        #endregion

        #region normal methods
        /// <summary>
        /// Skips everything when the player is not in a guild. The count label reads like
        /// 今日剩余请求次数:1/1, with 1 as the fixed total. The icon sprite is the prefix plus GuildIconID,
        /// so ID 3 gives 5.8_tb_3.
        /// </summary>
        public void RefreshWindow()
        {
            if (!GuildDataManager.Instance.MyCurrentGuildStatus.IsInGuild)
            {
                return;
            }
			requestAvailable.text = "今日剩余请求次数:" + GuildDataManager.Instance.MyCurrentGuildStatus.GiftInfo.RequestChanceRemain.ToString() + "/1";
            guildIcon.spriteName = "5.8_tb_" + GuildDataManager.Instance.MyCurrentGuildStatus.BasicGuildData.GuildIconID.ToString();
            curgold.text = GuildDataManager.Instance.MyGuildGoldNumber.ToString();
            this.RefreshRequestScroll();
        }

        public void RefreshRequestScroll()
        {
            // Requests keep their list order; an empty RequestList gives the scroll an empty list.
            List<LoopItemData> tempListData = new List<LoopItemData>();
            List<GeniusGiftRequestData> requestDataList = GuildDataManager.Instance.MyCurrentGuildStatus.GiftInfo.RequestList;

            for (int i = 0; i < requestDataList.Count; i++)
            {
                GiftRequestData requestData = new GiftRequestData(requestDataList[i]);
                tempListData.Add(requestData);
            }
            // CommonInitOrReset takes the data list and the per-row callback, and rows are filled
            // through OnInitRequestData.
            requestScroll.gameObject.GetComponent<LoopScrollView>().CommonInitOrReset(tempListData, this.OnInitRequestData);
        }

        private void OnInitRequestData(LoopItemObject request, LoopItemData itemData)
        {
            // An item that is not a GiftRequestData makes the as-cast yield null, and reading data
            // then throws NullReferenceException.
            GiftRequestData iteminfo = itemData as GiftRequestData;
            GeniusRequestItemUI temp = request.widget.GetComponent<GeniusRequestItemUI>();
            temp.InitItem(iteminfo.data);
        }
        #endregion
    }
}
