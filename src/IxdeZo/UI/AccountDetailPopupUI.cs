/*
 * Fills the account detail popup for the current hero. LoadContent finds each widget by child name
 * and maps three pet head helpers to slot keys 1 to 3. OnInitialize hooks up the close, rename and
 * frame buttons and subscribes to the user data event manager. OnWindowOpen fills the base and
 * detail panels and rebuilds the genius row. A "ChangeName" event while the popup is active runs
 * RefreshUI again, but not RefreshGenius. The shown values are read from singleton managers and
 * User.Me.CurHero at refresh time, and OnDestroy removes the subscription.
 */
namespace IxdeZo.UI
{
    using UnityEngine;
    using System.Collections;
    using FensaVel.UI;
    using System.Collections.Generic;
    using FensaVel;
    using IxdeZo.Data;
    using CodeStage.AntiCheat.ObscuredTypes;

    public class AccountDetailPopupUI : MMUIBaseWindow, IValueChangeEventListener
    {
        GameObject baseInfo;
        GameObject detailInfo;
        GameObject closeButton;
        UISprite headIcon;
        UISprite headFrame;
        GameObject privilege;
        UILabel label_privilege;
        UILabel label_nameTitle;
        UILabel label_level;
        UILabel label_guildName;
        UISprite guild_spri;
        GameObject btn_changeName;
        GameObject btn_changeFrame;
        UISprite userTypeIcon;
        UILabel label_userType;
        UISprite rebornIcon;
        UILabel label_reborn;
        UILabel label_heroType;
        UILabel label_power;
        UILabel label_curStage;
        UILabel label_rebornInfo;
        UILabel label_bonusScore;
        UILabel label_pvpInfo;
        UILabel label_friendInfo;
        UILabel label_geniusInfo;
        UILabel label_dungeonInfo;
        UILabel label_secretStageInfo;
        UILabel label_id;
        Transform geniusPanel;
        AccountPetHeadHelper Pet1;
        AccountPetHeadHelper Pet2;
        AccountPetHeadHelper Pet3;
        public GameObject commonInfoGenius;
        public GameObject emptyGenius;
        /// <summary>
        /// Slot key k is placed at x = (k - 1) * distance + startX, so key 1 sits at -237, key 2 at
        /// -141.8 and key 3 at -46.6.
        /// </summary>
        private float startX = -237f;
        private float distance = 95.2f;
        /// <summary>
        /// Keyed by pet slot number 1 to 3 so RefreshUI can index it with the same numbers as
        /// CurrentPetSlot; filled with Add in LoadContent, which throws on a repeated key.
        /// </summary>
        Dictionary<int, AccountPetHeadHelper> Pets=new Dictionary<int,AccountPetHeadHelper>();

        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        /// <summary>
        /// Refreshes only for the "ChangeName" key and only while the popup object is active; a
        /// rename made while it is hidden shows on the next open, because OnWindowOpen calls
        /// RefreshUI again.
        /// </summary>
        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            if (gameObject.activeSelf && key == "ChangeName")
            {
                RefreshUI();
            }
        }

        /// <summary>
        /// Several lookups search under baseInfo, detailInfo or privilege rather than the window
        /// root, so those parent objects are found first.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            baseInfo = MMUIHelper.FindDeepChild(gameObject, "baseInfo").gameObject;
            detailInfo = MMUIHelper.FindDeepChild(gameObject, "detailInfo").gameObject;
            closeButton = MMUIHelper.FindDeepChild(gameObject, "closeButton").gameObject;
            headIcon = MMUIHelper.FindDeepChild<UISprite>(baseInfo, "headIcon");
            headFrame = MMUIHelper.FindDeepChild<UISprite>(baseInfo, "headFrame");
            privilege = MMUIHelper.FindDeepChild(baseInfo, "privilege").gameObject;
            label_privilege = MMUIHelper.FindDeepChild<UILabel>(privilege, "label_privilege");
            label_nameTitle = MMUIHelper.FindDeepChild<UILabel>(baseInfo, "label_nameTitle");
            label_level = MMUIHelper.FindDeepChild<UILabel>(baseInfo, "label_level");
            btn_changeName = MMUIHelper.FindDeepChild(gameObject, "btn_changeName").gameObject;
            btn_changeFrame = MMUIHelper.FindDeepChild(gameObject, "btn_changeFrame").gameObject;
            userTypeIcon = MMUIHelper.FindDeepChild<UISprite>(baseInfo, "userTypeIcon");
            label_userType = MMUIHelper.FindDeepChild<UILabel>(baseInfo, "label_userType");
            rebornIcon = MMUIHelper.FindDeepChild<UISprite>(baseInfo, "rebornIcon");
            label_reborn = MMUIHelper.FindDeepChild<UILabel>(baseInfo, "label_reborn");
            label_heroType = MMUIHelper.FindDeepChild<UILabel>(baseInfo, "label_heroType");
            label_power = MMUIHelper.FindDeepChild<UILabel>(baseInfo, "label_power");
            label_curStage = MMUIHelper.FindDeepChild<UILabel>(detailInfo, "label_curStage");
            label_rebornInfo = MMUIHelper.FindDeepChild<UILabel>(detailInfo, "label_rebornInfo");
            label_bonusScore = MMUIHelper.FindDeepChild<UILabel>(detailInfo, "label_bonusScore");
            label_pvpInfo = MMUIHelper.FindDeepChild<UILabel>(detailInfo, "label_pvpInfo");
            label_friendInfo = MMUIHelper.FindDeepChild<UILabel>(detailInfo, "label_friendInfo");
            label_geniusInfo = MMUIHelper.FindDeepChild<UILabel>(detailInfo, "label_geniusInfo");
            label_dungeonInfo = MMUIHelper.FindDeepChild<UILabel>(detailInfo, "label_dungeonInfo");
            label_secretStageInfo = MMUIHelper.FindDeepChild<UILabel>(detailInfo, "label_secretStageInfo");
            label_id = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_id");
            guild_spri = MMUIHelper.FindDeepChild<UISprite>(detailInfo, "guild_spri");
            label_guildName = MMUIHelper.FindDeepChild<UILabel>(detailInfo, "label_guildName");
            geniusPanel = MMUIHelper.FindDeepChild(gameObject, "geniusPanel");
            Pet1 = MMUIHelper.FindDeepChild<AccountPetHeadHelper>(gameObject, "Pet1");
            Pet2 = MMUIHelper.FindDeepChild<AccountPetHeadHelper>(gameObject, "Pet2");
            Pet3 = MMUIHelper.FindDeepChild<AccountPetHeadHelper>(gameObject, "Pet3");
            Pets.Add(1, Pet1);
            Pets.Add(2, Pet2);
            Pets.Add(3, Pet3);
        }

        /// <summary>
        /// Relies on closeButton, btn_changeName and btn_changeFrame already being set by
        /// LoadContent.
        /// </summary>
        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(closeButton).onClick = ClosePage;
            UIEventListener.Get(btn_changeName).onClick = ChangeName;
            UIEventListener.Get(btn_changeFrame).onClick = ChangeFrame;
            Register(Singleton<UserDataEventManager>.Instance);
        }

        /// <summary>
        /// Removes the handler added in OnInitialize, so the singleton event manager stops calling
        /// into this destroyed window.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            UnRegister(Singleton<UserDataEventManager>.Instance);
        }

        /// <summary>
        /// Each open fills the popup again from current data, so values never carry over from an
        /// earlier open.
        /// </summary>
        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            RefreshUI();
            RefreshGenius();
        }

       
        private void RefreshUI()
        {
            headIcon.spriteName = HeroUIUtil.GetHeroHeadIconName(User.Me.CurHero);
            headFrame.spriteName = HeroUIUtil.GetHeadFrameSpriteName(User.Me.CurHero.FrameID);
            // The VIP text is always written, but its container shows only when the privilege
            // value cast to int is above zero.
            label_privilege.text = "VIP" + Singleton<PrivilegeManager>.Instance.UserPrivilege.ToString();
            privilege.SetActive((int)Singleton<PrivilegeManager>.Instance.UserPrivilege > 0);
            label_nameTitle.text = User.Me.CurHero.UserHeroName;
            label_level.text = "Lv" + User.Me.CurHero.CurLevel;

            if (Singleton<MonthCardManager>.Instance.CurrentUserType == PrivilegeType.Normal)
            {
                userTypeIcon.gameObject.SetActive(false);
            }
            else
            {
                userTypeIcon.gameObject.SetActive(true);
                // The sprite suffix is the user type's int value minus one, so a type with value 2
                // gives "ding_10_1"; MonthCard gets the first caption and every other non-Normal
                // type gets the second.
                userTypeIcon.spriteName = "ding_10_" + ((int)(Singleton<MonthCardManager>.Instance.CurrentUserType - 1)).ToString();
                label_userType.text = Singleton<MonthCardManager>.Instance.CurrentUserType == PrivilegeType.MonthCard ? "月卡用户" : "至尊卡用户";
            }
            // A rebirth level of zero or below hides the icon; level 3, for example, selects
            // sprite "ding_8_3" and a label that starts with 3.
            if (Singleton<UpgradeManager>.Instance.ReBornLevel <= 0)
            {
                rebornIcon.gameObject.SetActive(false);
            }
            else
            {
                rebornIcon.gameObject.SetActive(true);
                rebornIcon.spriteName = "ding_8_" + Singleton<UpgradeManager>.Instance.ReBornLevel;
                label_reborn.text = Singleton<UpgradeManager>.Instance.ReBornLevel + "转英雄";
            }
            // The text is built first from hero type and upgrade level, then replaced by a
            // NickName from HeroTypeRewardLabelDic when currentLevel is above zero; the Find
            // matches entries on UpgradeLevel, not on currentLevel.
            label_heroType.text =HeroUIUtil.GetHeroTypeDes(User.Me.CurHero.HeroType, (int)Singleton<UpgradeManager>.Instance.UpgradeLevel);
            if ((int)Singleton<UpgradeManager>.Instance.currentLevel > 0)
            {
                label_heroType.text=Singleton<UpgradeManager>.Instance.HeroTypeRewardLabelDic[User.Me.CurHero.HeroType].Find(t=>t.Level==(int)Singleton<UpgradeManager>.Instance.UpgradeLevel).NickName;
            }
    
            label_power.text =User.Me.CurHero.TotalPower.ToString();
            label_curStage.text =Singleton<StageManager>.Instance.CurrentStage.Name;
            label_rebornInfo.text = Singleton<UpgradeManager>.Instance.UpgradeLevel.ToString();
            label_bonusScore.text = User.Me.CurHero.BonusScore.ToString();
            label_pvpInfo.text = User.Me.CurHero.TopPvpRank.ToString();
            // The friend count is shown against a cap written into the text, so 37 friends gives
            // "37/100".
            label_friendInfo.text = Singleton<FriendsManager>.Instance.FriendsList.Count.ToString()+"/100";
            label_geniusInfo.text = User.Me.CurHero.GeniusList.Count.ToString();
            label_dungeonInfo.text = Singleton<DungeonManager>.Instance.GetFarthestDungeonName();
            // Cleared first so a previous secret stage does not stay on screen; an ID of 0 means
            // there is none, and the text stays blank.
            label_secretStageInfo.text = string.Empty;
            if (Singleton<SecretStageManager>.Instance.CurrentSecretInfo.ID != 0)
            {
                label_secretStageInfo.text = Singleton<SecretStageManager>.Instance.CurrentSecretInfo.ToString();
            }
            label_id.text = "id: " + User.Me.CurHero.HeroUUID;
            // All three pet heads are first reset with null, so slots beyond CurrentPetSlot.Count
            // show as empty. The fill loop counts from 1 to match the dictionary keys, so Count
            // must not exceed 3.
            foreach(KeyValuePair<int,AccountPetHeadHelper>kvp in Pets)
            {
                kvp.Value.Refresh(null);
            }
            for (int i = 1; i <= Singleton<PetManager>.Instance.CurrentPetSlot.Count; i++)
            {
                Pets[i].Refresh(Singleton<PetManager>.Instance.CurrentPetSlot[i]);
            }
            // In a guild, the sprite name is "5.8_tb_" followed by the guild's icon ID, and the
            // label gets the guild name.
            if (Singleton<IxdeZo.Data.GuildDataManager>.Instance.MyCurrentGuildStatus.IsInGuild)
            {
                guild_spri.gameObject.SetActive(true);
                guild_spri.spriteName ="5.8_tb_"+ Singleton<IxdeZo.Data.GuildDataManager>.Instance.MyCurrentGuildStatus.BasicGuildData.GuildIconID;
                label_guildName.text = Singleton<IxdeZo.Data.GuildDataManager>.Instance.MyCurrentGuildStatus.BasicGuildData.GuildName;
            }
            else
            {
                guild_spri.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Destroys the previous genius widgets under geniusPanel, then creates one per
        /// GeniusSlotInfo entry and positions it by its slot key; a null slot value gives the empty
        /// placeholder.
        /// </summary>
        public void RefreshGenius()
        {
            MMUIHelper.DestroyAllChildren(geniusPanel);
            foreach (var kvp in User.Me.CurHero.GeniusSlotInfo)
            {
                var go = GenerateGenius(kvp.Value);
                go.transform.localPosition = new Vector3((kvp.Key - 1) * distance + startX, 0, 0);
            }
        }

        /// <summary>
        /// Clones the empty or filled prefab, parents it to geniusPanel and scales it to 0.85; the
        /// caller sets its position. A filled item is given its genius data before it is parented.
        /// </summary>
        public GameObject GenerateGenius(GeniusInfo genius)
        {
            if (genius == null)
            {
                var emptyobj=Instantiate(emptyGenius) as GameObject;
                emptyobj.transform.parent = geniusPanel;
                emptyobj.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
                return emptyobj;
            }
            var go = Instantiate(commonInfoGenius) as GameObject;
            go.GetComponent<heroInfoGeniusItem>().RefreshUI(genius);
            go.transform.parent = geniusPanel;
            go.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
            return go;
        }

        /// <summary>
        /// The name passed to CloseWindow must match the name this window is opened under.
        /// </summary>
        void ClosePage(GameObject button)
        {
            Singleton<MMUIManager>.Instance.CloseWindow("AccountDetailPopup");
        }

        void ChangeName(GameObject btn)
        {
            Singleton<MMUIManager>.Instance.OpenWindow("ChangeNamePopup");
        }

        void ChangeFrame(GameObject btn)
        {

        }
       
    }
}
