/*
 * Shows the current hero's skills that are not yet selected in a looping scroll list, so the
 * player can pick one for a slot. Opening the window with a "SlotId" entry stores the slot and
 * fills the list, and OnInitSkillData binds each visible row with that slot. While the window is
 * active, an "EquipSkill" change from the user-data event manager rebuilds the list. The
 * subscription made in OnInitialize is removed in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using FensaVel;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    public class ChooseSkillPopup : MMUIBaseWindow,IValueChangeEventListener
    {
		LoopScrollView skillLoopScrollView;
		UnityEngine.GameObject btn_close;
		/// <summary>
		/// Slot index from the last opening that carried "SlotId"; every row receives it, so a
		/// choice targets this slot.
		/// </summary>
		int skillSlot;

		public override void LoadContent ()
		{
			base.LoadContent ();
			skillLoopScrollView = MMUIHelper.FindDeepChild<LoopScrollView>(gameObject, "contentPanel");
			btn_close = MMUIHelper.FindDeepChild(gameObject,"btn_close").gameObject;
		}

		public override void OnInitialize()
		{
			base.OnInitialize();
			Register(Singleton<UserDataEventManager>.Instance);
			UIEventListener.Get (btn_close).onClick = (UnityEngine.GameObject go) => {
				MMUIManager.Instance.CloseWindow("ChooseSkillPopup");
			};
		}
		
		#region MMUIBaseWindow
		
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
			// Refreshes only while the window is shown; a hidden window rebuilds its list the next
			// time it opens with a slot.
			if(key == "EquipSkill" && gameObject.activeSelf)
			{
				RefreshAvailableSkill();
			}
		}
		
		public override void OnDestroy ()
		{
			base.OnDestroy ();
			UnRegister(Singleton<UserDataEventManager>.Instance);
		}
		#endregion

		#region MMUIWindow
		public override void OnWindowOpen (Hashtable hash, MMUIWindowInfo windowInfoData)
		{
			base.OnWindowOpen (hash, windowInfoData);
			
			// Without "SlotId", the previous slot and list stay as they were. The value must be a
			// boxed int, or the cast throws.
			if (hash.ContainsKey("SlotId"))
			{
				skillSlot = (int)hash["SlotId"];
				RefreshAvailableSkill();
			}
		}
		#endregion
		
		public void RefreshAvailableSkill()
		{
			List<LoopItemData> skillItemUIDatas = new List<LoopItemData>();
			// Keeps only skills whose IsSelect is false, so a skill that is already selected drops
			// out on the next refresh.
			List<SkillInfo> skillInfoList = User.Me.CurHero.SkillList.FindAll(skill=> skill.IsSelect == false);
			for (int i = 0; i < skillInfoList.Count; i++)
			{
				SkillInfo skillInfo = skillInfoList[i];
				LoopItemData skillItemUIData = new SkillItemUI.SkillItemUIData(skillInfo);
				skillItemUIDatas.Add(skillItemUIData);
			}
			skillLoopScrollView.CommonInitOrReset(skillItemUIDatas ,OnInitSkillData);
		}
		
		void OnInitSkillData(LoopItemObject skillObj, LoopItemData itemData)
		{
			SkillItemUI.SkillItemUIData skillItemUIData = itemData as SkillItemUI.SkillItemUIData;
			SkillItemUI skillItemUI = skillObj.widget.GetComponent<SkillItemUI>();
			skillItemUI.SetSkillData(skillItemUIData.SkillData,skillSlot);
		}
		
	}
}
