/*
 * Draws the hero's three skill slots and the list of skills still to unlock, and redraws them on
 * user-data events. OnInitialize wires each slot's change and level-up buttons and subscribes to
 * UserDataEventManager; OnDestroy unsubscribes. RefreshUI reads HeroInfo.SkillSlotInfo for the
 * slots. For the loop view, whose rows are SkillUnlockItemUI, it takes SkillManager's list for the
 * hero type minus the skills already owned. Changes made in ChooseSkillPopup or by an unlock come
 * back through the "EquipSkill" and "GainSkill" keys.
 */
using System.Collections;
using System.Collections.Generic;
using FensaVel;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// The hero's skill window: the three skill slots, each with its skill, a level-up paid with
    /// honour and a button that opens ChooseSkillPopup for that slot; below them the hero type's
    /// skills not owned yet, which are unlocked with total honour.
    /// </summary>
    public class SkillWindowUI : MMUIBaseWindow, IValueChangeEventListener
    {
        const int SlotNum = 3;

        UILabel label_honour;
        GameObject btn_back;
        /// <summary>
        /// The slot arrays are indexed 1 to SlotNum, matching "slot1" to "slot3" and the indexes
        /// used on SkillSlotInfo; index 0 stays empty.
        /// </summary>
        UILabel[] label_name = new UILabel[SlotNum + 1];
        UILabel[] label_level = new UILabel[SlotNum + 1];
        UILabel[] label_cost = new UILabel[SlotNum + 1];
        GameObject[] btn_change = new GameObject[SlotNum + 1];
        GameObject[] btn_levelUp = new GameObject[SlotNum + 1];
        LoopScrollView unlockLoopScrollView;

        public override void LoadContent()
        {
            base.LoadContent();
            label_honour = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_honour");
            btn_back = MMUIHelper.FindDeepChild(gameObject, "btn_back").gameObject;
            for (int i = 1; i <= SlotNum; i++)
            {
                GameObject slot = MMUIHelper.FindDeepChild(gameObject, "slot" + i).gameObject;
                label_name[i] = MMUIHelper.FindDeepChild<UILabel>(slot, "label_name");
                label_level[i] = MMUIHelper.FindDeepChild<UILabel>(slot, "label_level");
                label_cost[i] = MMUIHelper.FindDeepChild<UILabel>(slot, "label_cost");
                btn_change[i] = MMUIHelper.FindDeepChild(slot, "btn_change").gameObject;
                btn_levelUp[i] = MMUIHelper.FindDeepChild(slot, "btn_levelUp").gameObject;
            }
            unlockLoopScrollView = MMUIHelper.FindDeepChild<LoopScrollView>(gameObject, "contentPanel");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_back).onClick = go => MMUIManager.Instance.OpenWindow("CastleWindow");
            for (int i = 1; i <= SlotNum; i++)
            {
                // Each pass takes its own copy of the index. Without it, the lambdas would share
                // the for variable, which ends at 4, and every button would ask for slot 4.
                int slotId = i;
                UIEventListener.Get(btn_change[i]).onClick = go =>
                    MMUIManager.Instance.OpenWindow("ChooseSkillPopup", MMUIHelper.Hash("SlotId", slotId));
                UIEventListener.Get(btn_levelUp[i]).onClick = go => LevelUpSkill(slotId);
            }
            Register(Singleton<UserDataEventManager>.Instance);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            UnRegister(Singleton<UserDataEventManager>.Instance);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            RefreshUI();
        }

        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            // Only these five keys trigger a redraw, and only while the window is active;
            // OnWindowOpen covers changes made while it was hidden.
            if (gameObject.activeSelf && (key == "Skill_LevelUp" || key == "GainSkill" || key == "EquipSkill" ||
                key == "CurrentHonourChange" || key == "ResetSkill"))
            {
                RefreshUI();
            }
        }

        void RefreshUI()
        {
            HeroInfo hero = User.Me.CurHero;
            label_honour.text = hero.CurrentHonour.ToString();
            for (int i = 1; i <= SlotNum; i++)
            {
                SkillInfo skill = hero.SkillSlotInfo[i];
                // Level-up shows only for a filled slot whose skill can level and is not past the
                // hero's level. LevelUpSkill repeats the same test before calling LevelUp.
                btn_levelUp[i].SetActive(skill != null && skill.CanLevelUp && !skill.IsOverHeroLevel);
                if (skill == null)
                {
                    label_name[i].text = "";
                    label_level[i].text = "";
                    label_cost[i].text = "";
                    continue;
                }
                label_name[i].text = skill.SkillName;
                label_level[i].text = MMUIHelper.BuildString(skill.CurrentLevel, Localization.Get("lv"));
                // The cost is looked up by the current level, so a skill at level 3 shows
                // SkillLevelUpDic[3].
                label_cost[i].text = CommonData.Instance.SkillLevelUpDic[skill.CurrentLevel].ToString();
            }

            // A skill counts as locked when it is in the hero type's list but the hero does not
            // own it (ContainsSkill); SkillUnlockComparer sets the order.
            List<SkillInfo> lockedList = Singleton<SkillManager>.Instance.GetHeroAllSkillList(hero.HeroType)
                .FindAll(skill => !hero.ContainsSkill(skill));
            lockedList.Sort(new SkillUnlockComparer());
            List<LoopItemData> itemDatas = new List<LoopItemData>();
            foreach (SkillInfo skill in lockedList)
            {
                // The unlock rows reuse SkillItemUI's wrapper type as loop data, and
                // OnInitUnlockData casts back to it, so both sides must keep the same type.
                itemDatas.Add(new SkillItemUI.SkillItemUIData(skill));
            }
            // CommonInitOrReset receives the whole list on each redraw, with OnInitUnlockData
            // filling each row.
            unlockLoopScrollView.CommonInitOrReset(itemDatas, OnInitUnlockData);
        }

        void OnInitUnlockData(LoopItemObject itemObj, LoopItemData itemData)
        {
            itemObj.widget.GetComponent<SkillUnlockItemUI>().SetSkillData(((SkillItemUI.SkillItemUIData)itemData).SkillData);
        }

        void LevelUpSkill(int slotId)
        {
            SkillInfo skill = User.Me.CurHero.SkillSlotInfo[slotId];
            if (skill != null && skill.CanLevelUp && !skill.IsOverHeroLevel)
            {
                skill.LevelUp();
            }
        }
    }
}
