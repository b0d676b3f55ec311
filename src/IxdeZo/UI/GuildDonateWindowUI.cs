/*
 * Shows the guild donation levels, the chances left today and today's log, and sends a donation
 * request through GuildDataManager. LoadContent finds each level's widgets under the children
 * "donate1" to "donate3", and OnInitialize subscribes to UserDataEventManager and wires the
 * buttons. Every open, and every "RefreshGuildDonateData" event while the window is active,
 * redraws from GuildDataManager's DonateInfo and the level settings found by their ValueDescribe.
 * A donate click checks the chances and the currency locally, then stores the chosen setting on
 * the manager before calling GuildDonate.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// The guild's daily donation: the three donate levels of GuildCommonSettingList ("Donate1" costs
    /// gold, the others diamonds), the chances left today and today's donate log.
    /// </summary>
    public class GuildDonateWindowUI : MMUIBaseWindow, FensaVel.IValueChangeEventListener
    {
        /// <summary>
        /// Both the size of the widget arrays and the highest level looked up as "Donate" + level,
        /// so levels run 1 to 3.
        /// </summary>
        const int DonateLevelCount = 3;

        GameObject btn_back;
        UILabel label_remain;
        UILabel label_log;
        /// <summary>
        /// Index i holds the widgets of level i + 1, so label_cost[0] belongs to "donate1".
        /// </summary>
        UILabel[] label_cost = new UILabel[DonateLevelCount];
        UILabel[] label_get = new UILabel[DonateLevelCount];
        GameObject[] btn_donate = new GameObject[DonateLevelCount];

        public override void LoadContent()
        {
            btn_back = MMUIHelper.FindDeepChild(gameObject, "btn_back").gameObject;
            label_remain = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_remain");
            label_log = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_log");
            for (int i = 0; i < DonateLevelCount; i++)
            {
                // Each item's children are found under it, and the button name carries the level
                // too, e.g. "btn_donate2" under "donate2"; FindChild returns null for a missing
                // child, so the GetComponent or gameObject access after it throws.
                Transform item = MMUIHelper.FindDeepChild(gameObject, "donate" + (i + 1));
                label_cost[i] = item.FindChild("label_cost").GetComponent<UILabel>();
                label_get[i] = item.FindChild("label_get").GetComponent<UILabel>();
                btn_donate[i] = item.FindChild("btn_donate" + (i + 1)).gameObject;
            }
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            // Subscribes before any event can arrive, so later data changes reach
            // UIResponceOnValueChange.
            Register(UserDataEventManager.Instance);
            UIEventListener.Get(btn_back).onClick = OnBackButtonClick;
            for (int i = 0; i < DonateLevelCount; i++)
            {
                // A new local on each pass, so each lambda keeps its own level; a C# for loop
                // shares one i, so capturing i would make every button pass 3.
                int level = i + 1;
                UIEventListener.Get(btn_donate[i]).onClick = btn => OnDonateButtonClick(level);
            }
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            InitWindow();
        }

        #region IValueChangeEventListener implementation
        public void Register(FensaVel.IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(FensaVel.IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            // Ignores events while the window is inactive and all other keys; the next open
            // redraws anyway.
            if (gameObject.activeSelf && key == "RefreshGuildDonateData")
            {
                InitWindow();
            }
        }
        #endregion

        /// <summary>
        /// Returns the first setting whose ValueDescribe equals "Donate" + level, e.g. level 2
        /// matches "Donate2", or null when none matches.
        /// </summary>
        static GuildCommonSetting DonateSetting(int level)
        {
            foreach (GuildCommonSetting setting in MonoSingleton<LocalData>.Instance.GuildCommonSettingList)
            {
                if (setting.ValueDescribe == "Donate" + level)
                {
                    return setting;
                }
            }
            return null;
        }

        void InitWindow()
        {
            // Every number comes from the guild status held by GuildDataManager, so the window
            // shows whatever that status last held.
            GuildDonateInfo info = GuildDataManager.Instance.MyCurrentGuildStatus.DonateInfo;
            label_remain.text = info.RemainChance.ToString();
            for (int i = 0; i < DonateLevelCount; i++)
            {
                GuildCommonSetting setting = DonateSetting(i + 1);
                // Slot 0 is labelled gold and the others diamonds, e.g. a CostValue of 50 at index
                // 1 shows "钻石*50".
                label_cost[i].text = (i == 0 ? "金币" : "钻石") + "*" + setting.CostValue;
                label_get[i].text = "公会币*" + setting.GetValue1 + " 公会经验*" + setting.GetValue2;
            }
            StringBuilder log = new StringBuilder();
            foreach (GuildDonateLogData line in info.DonateLogDataList)
            {
                // One line per log entry: the donor's name, then the level donated.
                log.Append(line.Name).Append(" 捐献").Append(line.DonateLevel).Append("\n");
            }
            // Drops the last newline so the label ends without an empty line; an empty log gives
            // an empty label.
            label_log.text = log.ToString().TrimEnd('\n');
        }

        /// <summary>Pays nothing yet: the manager takes the cost when the server accepts the donation.</summary>
        void OnDonateButtonClick(int level)
        {
            // No chances left, zero or fewer, stops the request before the currency is checked.
            if (GuildDataManager.Instance.MyCurrentGuildStatus.DonateInfo.RemainChance <= 0)
            {
                MessageHelper.ShowShortMessage(new string[] { "今日已经进行过捐献" });
                return;
            }
            GuildCommonSetting setting = DonateSetting(level);
            // Level 1 compares gold, cast to float, and the others diamonds, cast to int, against
            // CostValue; e.g. 40 diamonds against a cost of 50 for level 2 shows the diamond
            // message.
            if (level == 1 ? (float)User.Me.CurHero.Gold < setting.CostValue : (int)User.Me.CurHero.Diamond < setting.CostValue)
            {
                MessageHelper.ShowShortMessage(new string[] { level == 1 ? "金币不足！" : "钻石不足！" });
                return;
            }
            // Set before GuildDonate is called, so the manager already holds the chosen setting
            // when it handles the request.
            GuildDataManager.Instance.donatingInfo = setting;
            // The two reward values are cast to int before they are sent.
            GuildDataManager.Instance.GuildDonate(level, (int)setting.GetValue1, (int)setting.GetValue2);
        }

        void OnBackButtonClick(GameObject btn)
        {
            // Both windows are addressed by name, so this pair must match the names the windows
            // are registered under.
            MMUIManager.Instance.CloseWindow("GuildDonateWindow");
            MMUIManager.Instance.OpenWindow("GuildMainWindow");
        }
    }
}
