/*
 * Lets a hero without a guild search or list guilds to join, or fill in the form for a new guild.
 * LoadContent finds the widgets, and OnInitialize subscribes to UserDataEventManager and wires the
 * buttons. Each opening resets the window before asking GuildDataManager for the recommended list.
 * Results come back as value changes: "RefreshGuildList" rebuilds the bars from CurShowDataList,
 * and "ChooseAnGuildIcon" sets the badge. The create button sends the form to GuildDataManager
 * only after every local check passes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// The guild entrance for a hero with no guild: a join page listing the recommended or searched
    /// guilds, and a create page with name, badge, joining rule, minimum power and description.
    /// </summary>
    public class GuildCreateJoinWindowUI : MMUIBaseWindow, IValueChangeEventListener
    {
        /// <summary>
        /// Not found by LoadContent, so it must be assigned on the component, and it must carry
        /// GuildInfoShowBarUI.
        /// </summary>
        public GameObject GuildInfoBarPrefeb;
        /// <summary>
        /// Holds the bars of the latest rebuild; it is cleared together with the destruction of
        /// itemParent's children.
        /// </summary>
        private List<GameObject> guildBarList = new List<GameObject>();

        private GameObject btn_back;
        private GameObject btn_joinPage;
        private GameObject btn_createPage;
        private GameObject joinPart;
        private GameObject createPart;

        private UIInput searchInput;
        private GameObject btn_search;
        private GameObject btn_refresh;
        private GameObject itemParent;
        private UILabel emptyLabel;

        /// <summary>
        /// Form state read by OnCreateButtonClick. It changes only through SetBadge and
        /// SetEntryMode, which keep the icon and the ticks in step with it.
        /// </summary>
        private int curBadgeID = 1;
        private TermsOfEntry curEntryMode = TermsOfEntry.ReceiveAll;
        private UIInput nameInput;
        private UISprite guildBadgeIcon;
        private GameObject btn_chooseBadge;
        private GameObject btn_acceptAll;
        private GameObject btn_acceptNone;
        private GameObject btn_needPower;
        private UIInput guildPowerNeedInput;
        private UIInput guildDesInput;
        private UILabel costLabel;
        private GameObject btn_create;

        public override void OnInitialize()
        {
            base.OnInitialize();
            Register(UserDataEventManager.Instance);
            UIEventListener.Get(btn_back).onClick = OnBackButtonClick;
            UIEventListener.Get(btn_joinPage).onClick = ChangeToJoinPart;
            UIEventListener.Get(btn_createPage).onClick = ChangeToCreatePart;
            UIEventListener.Get(btn_search).onClick = OnSearchButtonClick;
            UIEventListener.Get(btn_refresh).onClick = OnRefreshButtonClick;
            UIEventListener.Get(btn_chooseBadge).onClick = OnChooseBadgeBtnClick;
            UIEventListener.Get(btn_acceptAll).onClick = go => SetEntryMode(TermsOfEntry.ReceiveAll);
            UIEventListener.Get(btn_acceptNone).onClick = go => SetEntryMode(TermsOfEntry.ReceiveNone);
            UIEventListener.Get(btn_needPower).onClick = go => SetEntryMode(TermsOfEntry.NeedPower);
            UIEventListener.Get(btn_create).onClick = OnCreateButtonClick;
        }

        /// <summary>
        /// Opens on the join page and asks the server for the recommended guilds; the create page
        /// starts from badge 1, open to all, with the price from the guild settings.
        /// </summary>
        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // The argument is ignored; a button is passed only to fit the click handler's
            // signature.
            ChangeToJoinPart(btn_joinPage);
            SetBadge(1);
            SetEntryMode(TermsOfEntry.ReceiveAll);
            // The label shows the same value that the diamond check in OnCreateButtonClick
            // compares against.
            costLabel.text = CreateGuildCost().ToString();
            GuildDataManager.Instance.RefreshJoinGuildList();
        }

        public override void LoadContent()
        {
            btn_back = MMUIHelper.FindDeepChild(gameObject, "btn_back").gameObject;
            btn_joinPage = MMUIHelper.FindDeepChild(gameObject, "btn_joinPage").gameObject;
            btn_createPage = MMUIHelper.FindDeepChild(gameObject, "btn_createPage").gameObject;
            joinPart = MMUIHelper.FindDeepChild(gameObject, "JoinPart").gameObject;
            createPart = MMUIHelper.FindDeepChild(gameObject, "CreatePart").gameObject;

            searchInput = MMUIHelper.FindDeepChild(gameObject, "searchInput").gameObject.GetComponent<UIInput>();
            btn_search = MMUIHelper.FindDeepChild(gameObject, "btn_search").gameObject;
            btn_refresh = MMUIHelper.FindDeepChild(gameObject, "btn_refresh").gameObject;
            itemParent = MMUIHelper.FindDeepChild(gameObject, "itemParent").gameObject;
            emptyLabel = MMUIHelper.FindDeepChild(gameObject, "emptyLabel").gameObject.GetComponent<UILabel>();

            nameInput = MMUIHelper.FindDeepChild(gameObject, "nameInput").gameObject.GetComponent<UIInput>();
            guildBadgeIcon = MMUIHelper.FindDeepChild(gameObject, "badgeIcon").gameObject.GetComponent<UISprite>();
            btn_chooseBadge = MMUIHelper.FindDeepChild(gameObject, "btn_chooseBadge").gameObject;
            // The three options map in order to ReceiveAll, ReceiveNone and NeedPower, and each
            // must have a child named "tik".
            btn_acceptAll = MMUIHelper.FindDeepChild(gameObject, "option1").gameObject;
            btn_acceptNone = MMUIHelper.FindDeepChild(gameObject, "option2").gameObject;
            btn_needPower = MMUIHelper.FindDeepChild(gameObject, "option3").gameObject;
            // Read only when NeedPower is the chosen entry mode.
            guildPowerNeedInput = MMUIHelper.FindDeepChild(gameObject, "needpowerinput").gameObject.GetComponent<UIInput>();
            guildDesInput = MMUIHelper.FindDeepChild(gameObject, "inputDes").gameObject.GetComponent<UIInput>();
            costLabel = MMUIHelper.FindDeepChild(gameObject, "costLabel").gameObject.GetComponent<UILabel>();
            btn_create = MMUIHelper.FindDeepChild(gameObject, "btn_create").gameObject;
        }

        #region IValueChangeEventListener
        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        /// <summary>
        /// A new search result rebuilds the guild list; a badge picked in ChooseGuildBadgePopup
        /// arrives by its sprite name "5.8_tb_N".
        /// </summary>
        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            if (gameObject.activeSelf)
            {
                // Both keys are checked separately, so one change can never trigger the other
                // handler.
                if (key == "RefreshGuildList")
                {
                    RefreshGuildList();
                }
                if (key == "ChooseAnGuildIcon")
                {
                    // For example, "5.8_tb_7" yields badge 7. int.Parse throws if anything other
                    // than a number is left after the prefix is removed.
                    SetBadge(int.Parse(newValue.ToString().Replace("5.8_tb_", "")));
                }
            }
        }
        #endregion

        private void OnBackButtonClick(GameObject btn)
        {
            MMUIManager.Instance.CloseWindow("GuildCreateJoinWindow");
        }

        private void ChangeToJoinPart(GameObject btn)
        {
            joinPart.SetActive(true);
            createPart.SetActive(false);
        }

        private void ChangeToCreatePart(GameObject btn)
        {
            joinPart.SetActive(false);
            createPart.SetActive(true);
        }

        private void OnSearchButtonClick(GameObject btn)
        {
            // Trimming makes input of only spaces count as empty, so no search is sent.
            string search = searchInput.value.Trim();
            if (search == "")
            {
                MessageHelper.ShowShortMessage(new string[] { "请输入公会名称" });
                return;
            }
            GuildDataManager.Instance.SearchGuild(search);
        }

        private void OnRefreshButtonClick(GameObject btn)
        {
            GuildDataManager.Instance.RefreshJoinGuildList();
        }

        private void OnChooseBadgeBtnClick(GameObject btn)
        {
            MMUIManager.Instance.OpenWindow("ChooseGuildBadgePopup");
        }

        private void SetBadge(int badgeID)
        {
            curBadgeID = badgeID;
            // The sprite name uses the same prefix that the handler above strips from a chosen
            // badge.
            guildBadgeIcon.spriteName = "5.8_tb_" + badgeID.ToString();
        }

        /// <summary>The three options act as a radio group: only the chosen one shows its tick.</summary>
        private void SetEntryMode(TermsOfEntry entry)
        {
            curEntryMode = entry;
            btn_acceptAll.transform.FindChild("tik").gameObject.SetActive(entry == TermsOfEntry.ReceiveAll);
            btn_acceptNone.transform.FindChild("tik").gameObject.SetActive(entry == TermsOfEntry.ReceiveNone);
            btn_needPower.transform.FindChild("tik").gameObject.SetActive(entry == TermsOfEntry.NeedPower);
        }

        /// <summary>The diamonds a new guild costs: the CreateGuildCost setting, else the 1000 the createAGuild reply charges.</summary>
        private int CreateGuildCost()
        {
            // The default stays if no setting matches, and the last matching setting wins if
            // several do. The cast drops any fraction, so 1500.9 gives 1500.
            float cost = 1000;
            foreach (GuildCommonSetting setting in MonoSingleton<LocalData>.Instance.GuildCommonSettingList)
            {
                if (setting.ValueDescribe == "CreateGuildCost")
                {
                    cost = setting.CostValue;
                }
            }
            return (int)cost;
        }

        /// <summary>
        /// Checks the name, description, power and diamonds on the client; the server checks that
        /// the name is free and pays nothing, the reply's handler takes the diamonds.
        /// </summary>
        private void OnCreateButtonClick(GameObject btn)
        {
            string name = nameInput.value.Trim();
            // The name is trimmed, but the description is sent as typed.
            string des = guildDesInput.value;
            int needPower = 0;
            if (name == "")
            {
                MessageHelper.ShowShortMessage(new string[] { "公会名称不能为空" });
                return;
            }
            // Both the name and the description are checked against the forbidden words; either
            // one failing stops the request.
            if (Singleton<RandomNameManager>.Instance.IsNameContainForbiddenWord(name) || Singleton<RandomNameManager>.Instance.IsNameContainForbiddenWord(des))
            {
                MessageHelper.ShowShortMessage(new string[] { "公会名称和简介不能包含敏感字符哟" });
                return;
            }
            // needPower stays 0 for the other modes. In NeedPower mode, empty or non-numeric text
            // such as "12k" fails TryParse and stops the request.
            if (curEntryMode == TermsOfEntry.NeedPower && !int.TryParse(guildPowerNeedInput.value, out needPower))
            {
                MessageHelper.ShowShortMessage(new string[] { "请输入所需战力" });
                return;
            }
            // The cast drops any fraction of the hero's diamonds before comparing them with the
            // same cost the label shows.
            if ((int)User.Me.CurHero.Diamond < CreateGuildCost())
            {
                MessageHelper.ShowShortMessage(new string[] { "钻石不足" });
                return;
            }
            // Nothing is charged here, and the window stays on the create page until the server
            // replies.
            GuildDataManager.Instance.AskToCreateGuild(name, curBadgeID, curEntryMode, needPower, des);
        }

        /// <summary>One GuildInfoShowBar per guild of the last search, 110 apart from the top.</summary>
        private void RefreshGuildList()
        {
            // Old bars are destroyed first so a new result replaces the list instead of adding to
            // it.
            MMUIHelper.DestroyAllChildren(itemParent.transform);
            guildBarList.Clear();
            List<GuildShowData> showList = GuildDataManager.Instance.CurShowDataList;
            for (int i = 0; i < showList.Count; i++)
            {
                GameObject go = GameObject.Instantiate(GuildInfoBarPrefeb);
                go.transform.parent = itemParent.transform;
                go.transform.localScale = Vector3.one;
                // For example, the fourth guild (i = 3) is placed at y = -330.
                go.transform.localPosition = new Vector3(0, -110 * i, 0);
                go.GetComponent<GuildInfoShowBarUI>().InitGuildInfoShowBar(showList[i]);
                guildBarList.Add(go);
            }
            // The empty notice shows only when the last result has no guilds.
            emptyLabel.gameObject.SetActive(showList.Count == 0);
        }
    }
}
