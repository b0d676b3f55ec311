/*
 * Shows the guild gold, the total HP and damage bonuses, and a row per tech level in two lists,
 * and sends learn requests through GuildDataManager. Each open, and each "learnNewGuildTech" or
 * "GuildGold" event while the window is active, rebuilds both lists from scratch out of
 * MyCurrentGuildStatus.TechInfo by cloning one template row. Each row's learn button is bound to
 * its own item and to the list it came from, so the order check compares only levels of the same
 * bonus. The chosen item is stored in GuildDataManager.LearningTech before the request is sent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// The guild tech: one row per level of GuildTechSettingList for the HP bonus and one for the
    /// damage bonus. A level is learned with guild gold, in order, up to the guild's level.
    /// </summary>
    public class GuildTechWindowUI : MMUIBaseWindow, FensaVel.IValueChangeEventListener
    {
        GameObject btn_back;
        UILabel label_guildGold;
        UILabel label_hpBonus;
        UILabel label_dmgBonus;
        Transform hpList;
        Transform dmgList;
        /// <summary>
        /// Template row cloned by FillList; clones are set active explicitly, so the template
        /// itself may stay inactive.
        /// </summary>
        GameObject techItem;

        public override void LoadContent()
        {
            btn_back = MMUIHelper.FindDeepChild(gameObject, "btn_back").gameObject;
            label_guildGold = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_guildGold");
            label_hpBonus = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_hpBonus");
            label_dmgBonus = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_dmgBonus");
            hpList = MMUIHelper.FindDeepChild(gameObject, "hpList");
            dmgList = MMUIHelper.FindDeepChild(gameObject, "dmgList");
            techItem = MMUIHelper.FindDeepChild(gameObject, "techItem").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            Register(UserDataEventManager.Instance);
            UIEventListener.Get(btn_back).onClick = OnBackButtonClick;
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
            if (gameObject.activeSelf && (key == "learnNewGuildTech" || key == "GuildGold"))
            {
                InitWindow();
            }
        }
        #endregion

        void InitWindow()
        {
            GuildTechInfo tech = GuildDataManager.Instance.MyCurrentGuildStatus.TechInfo;
            label_guildGold.text = GuildDataManager.Instance.MyGuildGoldNumber.ToString();
            // Bonuses are fractions shown as percentages, e.g. 0.05 shows "+5%".
            label_hpBonus.text = "+" + (tech.HPbonusValue * 100f).ToString() + "%";
            label_dmgBonus.text = "+" + (tech.DMGbonusValue * 100f).ToString() + "%";
            FillList(hpList, tech.HPTechDataList, "HP");
            FillList(dmgList, tech.DMGTechDataList, "DMG");
        }

        void FillList(Transform list, List<GuildTechItemData> items, string prefix)
        {
            // Removes the rows of the last redraw first, so repeated redraws do not stack rows.
            MMUIHelper.DestroyAllChildren(list);
            foreach (GuildTechItemData item in items)
            {
                GameObject go = (GameObject)GameObject.Instantiate(techItem);
                // Names carry the list prefix, e.g. "HP3", and the button becomes "btn_learnHP3",
                // so names stay distinct across both lists.
                go.name = prefix + item.techLevel;
                go.transform.parent = list;
                go.SetActive(true);
                go.transform.FindChild("label_level").GetComponent<UILabel>().text = "Lv" + item.techLevel;
                go.transform.FindChild("label_value").GetComponent<UILabel>().text = "+" + (item.value * 100f).ToString() + "%";
                // A learned level shows "已学习" and hides its button; an unlearned one shows its
                // guild gold cost.
                go.transform.FindChild("label_cost").GetComponent<UILabel>().text = item.isPurchased ? "已学习" : "公会币*" + item.costGold;
                GameObject btn = go.transform.FindChild("btn_learn").gameObject;
                btn.name = "btn_learn" + prefix + item.techLevel;
                btn.SetActive(!item.isPurchased);
                // The lambda captures this local and the list, so each button reports its own item
                // and its own list.
                GuildTechItemData learning = item;
                UIEventListener.Get(btn).onClick = b => OnLearnButtonClick(learning, items);
            }
        }

        /// <summary>Checks the order, the guild's level and the guild gold before asking the server.</summary>
        void OnLearnButtonClick(GuildTechItemData item, List<GuildTechItemData> items)
        {
            // Any lower level in the same list still unlearned blocks the request, e.g. learning
            // level 3 while level 2 is unlearned; levels are compared by techLevel, not by list
            // order.
            foreach (GuildTechItemData lower in items)
            {
                if (lower.techLevel < item.techLevel && !lower.isPurchased)
                {
                    MessageHelper.ShowShortMessage(new string[] { "请先学习前一级科技" });
                    return;
                }
            }
            // A techLevel above the guild level is refused, e.g. level 4 in a level-3 guild; equal
            // levels pass.
            if (item.techLevel > GuildDataManager.Instance.MyCurrentGuildStatus.BasicGuildData.GuildLevel)
            {
                MessageHelper.ShowShortMessage(new string[] { "公会等级不足" });
                return;
            }
            // The gold check passes when the guild gold equals the cost exactly.
            if (GuildDataManager.Instance.MyGuildGoldNumber < item.costGold)
            {
                MessageHelper.ShowShortMessage(new string[] { "公会币不足" });
                return;
            }
            GuildDataManager.Instance.LearningTech = item;
            // The bonus type goes to the server as its ToString name, together with the level.
            GuildDataManager.Instance.LearnNewGuildTech(item.techLevel, item.bonusType.ToString());
        }

        void OnBackButtonClick(GameObject btn)
        {
            // Closes this window and returns to the guild main window by name.
            MMUIManager.Instance.CloseWindow("GuildTechWindow");
            MMUIManager.Instance.OpenWindow("GuildMainWindow");
        }
    }
}
