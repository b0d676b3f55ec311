/*
 * Popup shown before entering a team secret stage. It shows the player's own hero card, the chosen
 * teammate or an empty slot, and the stage's name, unlock level and layer progress. The stage
 * arrives through the SecretInfo entry of the open hash. OnInitialize wires the buttons and
 * subscribes to UserDataEventManager, and OnDestroy unsubscribes. A selectTeamMate change redraws
 * the popup while it is active, and the go button starts the stage through SecretStageManager.
 */
using UnityEngine;
using System.Collections;
using IxdeZo.Data;

using FensaVel;
using FensaVel.UI;

namespace IxdeZo.UI
{
    public class ChooseTeamPopupUI : MMUIBaseWindow, IValueChangeEventListener
	{
		GameObject myItem;
		GameObject myTeamMateItem;
		GameObject emptyTeammate;
		UILabel label_secretName;
		UILabel label_unlockLevel;
		UILabel label_currentLayer;
		GameObject btn_close;
		GameObject btn_go;
		public TeamSecretInfo thisSecretInfo;
		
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
			// Changes that arrive while the popup is hidden are ignored, since the next open
			// redraws anyway.
			if (this.gameObject.activeSelf &&
			    key == "selectTeamMate")
			{
				RefreshUI();

			}
		}
	    
		public override void LoadContent()
		{
			myItem = MMUIHelper.FindDeepChild(gameObject, "myItem").gameObject;
			myTeamMateItem = MMUIHelper.FindDeepChild(gameObject,"myTeamMateItem").gameObject;
			emptyTeammate = MMUIHelper.FindDeepChild(gameObject,"emptyTeammate").gameObject;

			label_secretName = MMUIHelper.FindDeepChild<UILabel>(gameObject,"label_secretName");
			label_unlockLevel = MMUIHelper.FindDeepChild<UILabel>(gameObject,"label_unlockLevel");
			label_currentLayer = MMUIHelper.FindDeepChild<UILabel>(gameObject,"label_currentLayer");

			btn_close = MMUIHelper.FindDeepChild(gameObject,"btn_close").gameObject;
			btn_go 	  = MMUIHelper.FindDeepChild(gameObject,"btn_go").gameObject;
		}

		public override void OnInitialize()
		{
			// The handlers below use the buttons found by LoadContent, which therefore has to run
			// first.
			base.OnInitialize();

			Register(Singleton<UserDataEventManager>.Instance);
			UIEventListener.Get(btn_close).onClick = 
				(go) =>
				{
					Singleton<MMUIManager>.Instance.CloseWindow("ChooseSecretPopup");
				};

			// The empty slot is itself the button that opens the teammate picker.
			UIEventListener.Get(emptyTeammate).onClick = 
				(go) =>
				{
					Singleton<MMUIManager>.Instance.OpenWindow("TeamPlayerPopup");
				};

			UIEventListener.Get(btn_go).onClick = GoSecret;
		}
		
		public override void OnDestroy()
		{
			UnRegister(Singleton<UserDataEventManager>.Instance);
		}
		
		public override void OnWindowOpen(System.Collections.Hashtable hash, MMUIWindowInfo windowInfoData)
		{
			base.OnWindowOpen(hash, windowInfoData);

			// If the key is missing, the stage from the previous open is kept. RefreshUI needs
			// thisSecretInfo to be set, or reading its title throws.
			if(hash.Contains("SecretInfo"))//关卡信息
			{
				thisSecretInfo = hash["SecretInfo"] as TeamSecretInfo;
			}
			RefreshUI();
			
		}
		
		public void RefreshUI()
		{
			// Builds a friend entry for the local player from the current hero, so both slots can
			// use the same MyTeamItemUI widget. Its time stamp is the current local time.
			FriendInfo thisFriend = new FriendInfo(
				User.Me.CurHero.HeroUUID,
				User.Me.CurHero.UserHeroName,
				User.Me.CurHero.HeroType,
				User.Me.CurHero.TotalPower,
				(int)User.Me.CurHero.CurLevel, 
				System.DateTime.Now, 
				(int)Singleton<MonthCardManager>.Instance.CurrentUserType - 1, 
				(int)Singleton<PrivilegeManager>.Instance.UserPrivilege,
				(int)Singleton<UpgradeManager>.Instance.currentLevel
				);   
			myItem.GetComponent<MyTeamItemUI>().SetThisFriendInfo(thisFriend);
			// A teammate with zero power counts as no teammate, so a placeholder entry still shows
			// the empty slot.
			if(Singleton<SecretStageManager>.Instance.MyTeammate == null || Singleton<SecretStageManager>.Instance.MyTeammate.Power == 0)
			{
				emptyTeammate.SetActive(true);
				myTeamMateItem.SetActive(false);
			}
			else
			{
				emptyTeammate.SetActive(false);
				myTeamMateItem.SetActive(true);
				myTeamMateItem.GetComponent<MyTeamItemUI>().SetThisFriendInfo(Singleton<SecretStageManager>.Instance.MyTeammate);
			}
			label_secretName.text = thisSecretInfo.SecretTitle;
			label_unlockLevel.text = thisSecretInfo.OpenLevel.ToString() + "级";
			// Layer progress reads current/total, so 3 of 10 layers shows 3/10.
			label_currentLayer.text = thisSecretInfo.CurrentLayer.ToString()  + "/" + thisSecretInfo.TotalLayer.ToString();
		}

		public void GoSecret(GameObject btn)
		{
			Singleton<SecretStageManager>.Instance.StartSecret(thisSecretInfo);
		}
	} 
}
