/*
 * Runs the guild hall window, which has two tabs: guild info and the member list.
 * RefreshHallWindow writes the guild's name, level, experience, leader, rank, power, entry rule,
 * description and gold into labels. It also shows or hides the rank-dependent controls and
 * rebuilds the activity log as plainly instantiated lines. The member list goes through a
 * LoopScrollView instead: GuildMemberData wrappers are unwrapped by OnInitMemberData into
 * GuildMemberInfoLineUI rows, and the list is rebuilt only while the member tab is active.
 * UserDataEventManager value changes choose which parts to refresh. The exit button asks for
 * confirmation before leaving or dissolving the guild, depending on the player's rank.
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
    /// Wraps one GuildMemberInfo so it can travel through the LoopScrollView as LoopItemData.
    /// </summary>
    public class GuildMemberData : LoopItemData
    {
        public GuildMemberInfo thisMemberInfo;
        public GuildMemberData(GuildMemberInfo info)
            : base()
        {
            this.thisMemberInfo = info;
        }
    }
    public class GuildHallWindowUI : MMUIBaseWindow, IValueChangeEventListener
    {
        #region logList

        /// <summary>
        /// Cloned once per log entry; it needs a direct child named Label that carries a UILabel.
        /// </summary>
        public GameObject LogLinePrefeb;
        public GameObject MemberInfoLinePrefeb;
        /// <summary>
        /// Log lines from the latest RefreshLogScroll; cleared on each rebuild after the scene
        /// objects are removed.
        /// </summary>
        private List<GameObject> logScrollList = new List<GameObject>();
        private List<GameObject> memberScrollList = new List<GameObject>();
        #endregion
        #region btns
        //btn_guildInfo
        private GameObject btn_guildInfo;
        //btn_guildMember
        private GameObject btn_guildMember;
        //btn_setting
        private GameObject btn_setting;
        //btn_back
        private GameObject btn_back;
        //btn_exitGuild
        private GameObject btn_exitGuild;


        /// <summary>
        /// Guild gold display; its goldLabel child is cached in curGold and is also looked up again
        /// in RefreshHallWindow.
        /// </summary>
        private GameObject btn_curGuildGold;
        private UILabel curGold;
        #endregion

        #region infoPart
        private UISprite guildBadgeIcon;
        private UILabel guildMemberCountLabel;
        private UILabel guildNameLabel;
        private UILabel guildEXPLabel;
        private UISprite guildEXPBar;
        //guildLevel
        private UILabel guildLevelLabel;
        //leaderName
        private UILabel guildLeaderLabel;
        //guildRank
        private UILabel guildRankLabel;
        //guildPower
        private UILabel guildPowerLabel;
        //memberCountlabel
        private UILabel guildMemberPartCountLabel;


        private UIScrollView memberScroll;
        private GameObject memberItemParent;
        private UIScrollView logScroll;
        private GameObject logItemParent;
        private UILabel entryLabel;
        private UILabel guildDes;
        #endregion

        #region parts
        /// <summary>
        /// Tab roots: a tab click leaves exactly one of them shown, and memberPart being active
        /// gates member-list rebuilds.
        /// </summary>
        private GameObject infoPart;
        private GameObject memberPart;

        #endregion
        #region life cycle
        public GuildHallWindowUI()
            : base()
        {
        }

        /// <summary>
        /// Binds every button that LoadContent found, so LoadContent must have run first.
        /// </summary>
        public override void OnInitialize()
        {
            base.OnInitialize();
            this.Register(UserDataEventManager.Instance);
            UIEventListener.Get(btn_back).onClick = OnBackButtonClick;
            UIEventListener.Get(btn_curGuildGold).onClick = OnGuildGoldButtonClick;
            UIEventListener.Get(btn_exitGuild).onClick = OnExitGuildButtonClick;
            UIEventListener.Get(btn_guildInfo).onClick = ChangeToInfoPart;
            UIEventListener.Get(btn_guildMember).onClick = ChangeToMemberPart;
            UIEventListener.Get(btn_setting).onClick = OnSettingButtonClick;
        }

        /// <summary>
        /// Refreshes the info part, then the members only if the member scroll is showing;
        /// RefreshMemberScroll also checks memberPart on its own.
        /// </summary>
        public override void OnWindowOpen(System.Collections.Hashtable hash, FensaVel.UI.MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            RefreshHallWindow();
            if (memberScroll.gameObject.activeSelf) this.RefreshMemberScroll();
        }
        #endregion
        #region ui callback
        public override void LoadContent()
        {
            //btn_guildInfo
            btn_guildInfo = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_guildInfo").gameObject;
            //btn_guildMember
            btn_guildMember = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_guildMember").gameObject;
            //btn_setting
            btn_setting = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_setting").gameObject;
            //btn_back
            btn_back = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_back").gameObject;
            //btn_exitGuild
            btn_exitGuild = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_exitGuild").gameObject;
            //btn_curGuildGold
            btn_curGuildGold = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_curGuildGold").gameObject;

            // FindChild looks only at direct children, so goldLabel must sit directly under the
            // gold button.
            curGold = btn_curGuildGold.transform.FindChild("goldLabel").gameObject.GetComponent<UILabel>();

            guildBadgeIcon = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "guildIcon").gameObject.GetComponent<UISprite>();
            guildMemberCountLabel = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "membercount").gameObject.GetComponent<UILabel>();
            guildNameLabel = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "guildName").gameObject.GetComponent<UILabel>();
            guildEXPLabel = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "explabel").gameObject.GetComponent<UILabel>();
            guildEXPBar = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "fillbar").gameObject.GetComponent<UISprite>();
            //guildLevel
            guildLevelLabel = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "guildLevel").gameObject.GetComponent<UILabel>();
            //leaderName
            guildLeaderLabel = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "leaderName").gameObject.GetComponent<UILabel>();
            //guildRank
            guildRankLabel = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "guildRank").gameObject.GetComponent<UILabel>();
            //guildPower
            guildPowerLabel = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "guildPower").gameObject.GetComponent<UILabel>();
            //memberCountlabel
            guildMemberPartCountLabel = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "memberCountlabel").gameObject.GetComponent<UILabel>();


            //memberScroll
            memberScroll = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "memberScroll").gameObject.GetComponent<UIScrollView>();
            // Each scroll's item parent is its direct child named itemParent.
            memberItemParent = memberScroll.transform.FindChild("itemParent").gameObject;
            //logScroll
            logScroll = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "logScroll").gameObject.GetComponent<UIScrollView>();
            logItemParent = logScroll.transform.FindChild("itemParent").gameObject;
            //entryTypeLabel
            entryLabel = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "entryTypeLabel").gameObject.GetComponent<UILabel>();
            //guildDesLabel
            guildDes = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "guildDesLabel").gameObject.GetComponent<UILabel>();



            //GuildInfo
            infoPart = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "GuildInfo").gameObject;

            //GuildMember
            memberPart = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "GuildMember").gameObject;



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
        /// Handles keys only while active. The three refresh keys are exclusive branches:
        /// RefreshGuildData redraws info, log and members, RefreshGuildMemberData redraws only the
        /// members, and RefreshGuildLogData only the log. GuildGold is tested separately and only
        /// rewrites the gold label.
        /// </summary>
        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            if (gameObject.activeSelf)
            {

                if (key == "RefreshGuildData")
                {
                    RefreshHallWindow();
                    RefreshMemberScroll();
                }
                else if (key == "RefreshGuildMemberData")
                {
                    RefreshMemberScroll();
                }
                else if (key == "RefreshGuildLogData")
                {
                    RefreshLogScroll();
                }
                if (key == "GuildGold")
                {
                    curGold.text = newValue.ToString();
                }
            }
        }
        #endregion
        #region button call back
        /// <summary>
        /// Closes this window first, then opens GuildMainWindow.
        /// </summary>
        private void OnBackButtonClick(GameObject btn)
        {
            MMUIManager.Instance.CloseWindow("GuildHallWindow");
            MMUIManager.Instance.OpenWindow("GuildMainWindow");
        }

        private void OnGuildGoldButtonClick(GameObject btn)
        {
        }

        //退出公会 or 解除公会
        private void OnExitGuildButtonClick(GameObject btn)
        {
            //公会职位为会长
            if (GuildDataManager.Instance.MyCurrentGuildStatus.MyAuthor == GuildAuthor.Leader)
            {
                // A leader is asked to dissolve the guild and anyone else to leave it. The
                // GuildDataManager call sits in action_yes, which is handed to NormalMessagePopup
                // with the text, so nothing is sent until that popup invokes it.
                System.Action action_yes = () =>
                { 
                    GuildDataManager.Instance.DissolveGuild(); 
                };

				// The text asks the player to confirm dissolving the guild, says this cannot be
				// undone, and says no guild can be joined or created before 5:00 the next day.
				string content = "确认要解散公会吗？解散后将不可恢复且第二日5:00前无法加入或创建公会";
                MMUIManager.Instance.OpenWindow("NormalMessagePopup", FensaVel.UI.MMUIHelper.Hash(new object[] { "content", content, "action_yes", action_yes }));
            }
            else
            {
                System.Action action_yes = () =>
                { 
                    GuildDataManager.Instance.ExitGuild(); 
                };

				// The text asks the player to confirm leaving the guild and says no guild can be
				// joined or created before 5:00 the next day.
				string content = "确认要离开公会吗？离开后第二日5:00前无法加入或创建公会";
                MMUIManager.Instance.OpenWindow("NormalMessagePopup", FensaVel.UI.MMUIHelper.Hash(new object[] { "content", content, "action_yes", action_yes }));
            }
        }

        /// <summary>
        /// Shows the info part, hides the member part and highlights the info tab button; no data
        /// is reloaded here.
        /// </summary>
        private void ChangeToInfoPart(GameObject btn)
        {
            this.infoPart.SetActive(true);
            this.memberPart.SetActive(false);
            SetButtonState(this.btn_guildInfo, true);
            SetButtonState(this.btn_guildMember, false);
        }

        private void ChangeToMemberPart(GameObject btn)
        {
            this.infoPart.SetActive(false);
            this.memberPart.SetActive(true);
            SetButtonState(this.btn_guildInfo, false);
            SetButtonState(this.btn_guildMember, true);
            // Refreshes after memberPart is activated, because RefreshMemberScroll returns at once
            // while that part is hidden.
            RefreshMemberScroll();
        }

        private void OnSettingButtonClick(GameObject btn)
        {
            //修改公会信息
            MMUIManager.Instance.OpenWindow("GuildSettingPopup");
        }
        #endregion
        #region normal methods
        /// <summary>
        /// Sets both the shown sprite and UIButton.normalSprite, so the button settles on the same
        /// look after a hover or press. Active uses 5.7_button_1 with a white label; inactive uses
        /// 5.7_button_2 with a label colour of about (0.49, 0.56, 0.69). The button needs a direct
        /// child named Label.
        /// </summary>
        private void SetButtonState(GameObject obj, bool isActive)
        {
            if (isActive)
            {
                obj.GetComponent<UISprite>().spriteName = "5.7_button_1";
                obj.GetComponent<UIButton>().normalSprite = "5.7_button_1";
                obj.transform.FindChild("Label").gameObject.GetComponent<UILabel>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 1);
            }
            else
            {
                obj.GetComponent<UISprite>().spriteName = "5.7_button_2";
                obj.GetComponent<UIButton>().normalSprite = "5.7_button_2";
                obj.transform.FindChild("Label").gameObject.GetComponent<UILabel>().color = new Color(126f / 255f, 143f / 255f, 177f / 255f, 1);

            }
        }


        /// <summary>
        /// Leaves every label as it was when the player is not in a guild.
        /// </summary>
        private void RefreshHallWindow()
        {
            if (!GuildDataManager.Instance.MyCurrentGuildStatus.IsInGuild)
            {
                return;
            }
            GuildStatusInfo gsi = GuildDataManager.Instance.MyCurrentGuildStatus;
            // The icon sprite is the same prefix plus GuildIconID as in the gift window.
            this.guildBadgeIcon.spriteName = "5.8_tb_" + GuildDataManager.Instance.MyCurrentGuildStatus.BasicGuildData.GuildIconID.ToString();
            // Current over maximum members, e.g. 18/30.
            this.guildMemberCountLabel.text = GuildDataManager.Instance.MyCurrentGuildStatus.BasicGuildData.CurMemberCount.ToString() + "/" + GuildDataManager.Instance.MyCurrentGuildStatus.BasicGuildData.CurMaxMember.ToString();
            this.guildNameLabel.text = GuildDataManager.Instance.MyCurrentGuildStatus.BasicGuildData.GuildName;
            this.guildEXPLabel.text = GuildDataManager.Instance.MyCurrentGuildStatus.CurrentGuildEXP.ToString() + "/" + GuildDataManager.Instance.MyCurrentGuildStatus.EXPNeeded.ToString();
            // The fill is the plain ratio of current to needed EXP, e.g. 300 of 1200 gives 0.25.
            this.guildEXPBar.fillAmount = (float)GuildDataManager.Instance.MyCurrentGuildStatus.CurrentGuildEXP / (float)GuildDataManager.Instance.MyCurrentGuildStatus.EXPNeeded;
            // Runs after the ratio, so a max-level guild shows MAX and a full bar whatever the EXP
            // values are.
            if (GuildDataManager.Instance.MyCurrentGuildStatus.IsMaxLevel)
            {
                this.guildEXPLabel.text = "MAX";
                this.guildEXPBar.fillAmount = 1;
            }
            this.guildLevelLabel.text = GuildDataManager.Instance.MyCurrentGuildStatus.BasicGuildData.GuildLevel.ToString();
            this.guildLeaderLabel.text = GuildDataManager.Instance.MyCurrentGuildStatus.GuildLeaderName;
            this.guildRankLabel.text = GuildDataManager.Instance.MyCurrentGuildStatus.BasicGuildData.GuildRank.ToString();
            this.guildPowerLabel.text = GuildDataManager.Instance.MyCurrentGuildStatus.BasicGuildData.GuildTotalPower.ToString();
            // There is no default case, so any other entry term leaves the label with its previous
            // text. NeedPower prints the value followed by 万 (ten thousand), so 50 reads
            // 战力达到50万可加入, a power of 500,000.
            switch (gsi.BasicGuildData.EntryTerm)
            {
                case TermsOfEntry.ReceiveAll:
                    this.entryLabel.text = "任何人都可加入";
                    break;
                case TermsOfEntry.ReceiveNone:
                    this.entryLabel.text = "任何人都不可加入";
                    break;
                case TermsOfEntry.NeedPower:
                    this.entryLabel.text = "战力达到" + gsi.BasicGuildData.EntryPowerNeeded.ToString() + "万可加入";
                    break;
            }
            this.guildDes.text = gsi.GuildDes;


            // Hidden first and shown only for Leader or ViceLeader, so a rank change takes effect
            // on a later refresh.
            btn_setting.SetActive(false);
            if (gsi.MyAuthor == GuildAuthor.ViceLeader || gsi.MyAuthor == GuildAuthor.Leader)
            {
                btn_setting.SetActive(true);
            }
            btn_curGuildGold.transform.FindChild("goldLabel").gameObject.GetComponent<UILabel>().text = GuildDataManager.Instance.MyGuildGoldNumber.ToString();
			// Reset to leave guild each time, then changed to dissolve guild for a leader, which
			// matches the branch OnExitGuildButtonClick takes.
			btn_exitGuild.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = "离开公会";
            if (gsi.MyAuthor == GuildAuthor.Leader)
            {
				btn_exitGuild.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = "解散公会";
            }

            this.guildMemberPartCountLabel.text = gsi.BasicGuildData.CurMemberCount.ToString() + "/" + gsi.BasicGuildData.CurMaxMember.ToString();

            // The log is rebuilt on every hall refresh as well.
            this.RefreshLogScroll();
        }

        /// <summary>
        /// Skips the rebuild while the member tab is hidden; ChangeToMemberPart refreshes it when
        /// the tab opens.
        /// </summary>
        private void RefreshMemberScroll()
        {
            if (!this.memberPart.activeSelf)
            {
                return;
            }
            this.RefreshMember();
        }

        /// <summary>
        /// Rebuilds the log from scratch: the children of itemParent are removed, then one line is
        /// created for each GuildLogList entry, in list order.
        /// </summary>
        private void RefreshLogScroll()
        {
            FensaVel.UI.MMUIHelper.DestroyAllChildren(logScroll.transform.FindChild("itemParent"));
            this.logScrollList.Clear();
            for (int i = 0; i < GuildDataManager.Instance.MyCurrentGuildStatus.GuildLogList.Count; i++)
            {
                GameObject go = (GameObject)GameObject.Instantiate(LogLinePrefeb);
                go.transform.parent = logScroll.transform.FindChild("itemParent");
                go.transform.localScale = new Vector3(1, 1, 1);
                // Lines stack downward 28 units apart, starting at y 70.6, so entry 3 lands at y
                // -13.4.
                go.transform.localPosition = new Vector3(-64, 70.6f - 28 * i, 0);
                GuildCommonAction act = GuildDataManager.Instance.MyCurrentGuildStatus.GuildLogList[i].Action;
                string name = GuildDataManager.Instance.MyCurrentGuildStatus.GuildLogList[i].Name;
                // The text is the member name plus a phrase for the action: created, demoted,
                // left, promoted, kicked or joined. An action with no case keeps the prefab's own
                // label text.
                switch (act)
                {
                    case GuildCommonAction.Create:
						go.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = name + "创建了公会.";
                        break;
                    case GuildCommonAction.Demoted:
						go.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = name + "被降职了.";
                        break;
                    case GuildCommonAction.Exit:
						go.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = name + "退出了公会.";
                        break;
                    case GuildCommonAction.Promoted:
						go.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = name + "被提升了.";
                        break;

                    case GuildCommonAction.Kicked:
						go.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = name + "被踢出了公会.";
                        break;
                    case GuildCommonAction.Join:
						go.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = name + "加入了公会.";
                        break;
                }
                this.logScrollList.Add(go);
            }
        }

        /// <summary>
        /// Wraps every member in list order and lets the loop scroll create or reuse rows through
        /// OnInitMemberData.
        /// </summary>
        public void RefreshMember()
        {
            List<LoopItemData> tempListData = new List<LoopItemData>();
            List<GuildMemberInfo> memberInfoList = GuildDataManager.Instance.MyCurrentGuildStatus.GuildMemberList;

            for (int i = 0; i < memberInfoList.Count; i++)
            {
                GuildMemberData memberInfo = new GuildMemberData(memberInfoList[i]);
                tempListData.Add(memberInfo);
            }
            memberScroll.gameObject.GetComponent<LoopScrollView>().CommonInitOrReset(tempListData, this.OnInitMemberData);
        }

        private void OnInitMemberData(LoopItemObject member, LoopItemData itemData)
        {
            // An item that is not a GuildMemberData becomes null here and throws
            // NullReferenceException when thisMemberInfo is read.
            GuildMemberData item_data = itemData as GuildMemberData;
            GuildMemberInfoLineUI info = member.widget.GetComponent<GuildMemberInfoLineUI>();
            info.InitMemberLine(item_data.thisMemberInfo);
        }
        #endregion
    }

}
