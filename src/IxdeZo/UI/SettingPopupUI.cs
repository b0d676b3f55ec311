/*
 * Runs the settings popup, which swaps between a main page and a volume page inside one window. It
 * shows the current hero's head icon and ID, a new-mail badge, and buttons for mail, battle
 * settings and logout. LoadContent looks up child widgets by name, and OnInitialize wires them to
 * click handlers. OnInitialize also subscribes to NewLogicManager so that a "NewMail" change
 * redraws the badge while the popup is active; OnDestroy removes that subscription. Each opening
 * resets the popup to the main page and refreshes the hero info and the badge.
 */
using UnityEngine;
using System.Collections;
using FensaVel.UI;
using System;

namespace IxdeZo.UI
{
    public class SettingPopupUI : MMUIBaseWindow
    {
		UILabel label_title;
		GameObject btn_close;
		GameObject MainPage;
		GameObject VolumePage;

		UISprite heroIcon;
		UILabel  UserId;
		GameObject btn_setting;
		GameObject btn_quit;
		GameObject btn_mail;
		GameObject btn_fightSetting;

		GameObject mail_new;
		UILabel  mail_num;

		public override void LoadContent()
		{
			label_title = MMUIHelper.FindDeepChild<UILabel> (gameObject, "label_title");
			btn_close = MMUIHelper.FindDeepChild(gameObject,"btn_close").gameObject;
			MainPage = MMUIHelper.FindDeepChild(gameObject,"MainPage").gameObject;
			VolumePage = MMUIHelper.FindDeepChild(gameObject,"VolumePage").gameObject;
			btn_quit = MMUIHelper.FindDeepChild(gameObject,"btn_quit").gameObject;
			btn_setting = MMUIHelper.FindDeepChild(gameObject,"btn_setting").gameObject;
			btn_mail = MMUIHelper.FindDeepChild(gameObject,"btn_mail").gameObject;
			// The head icon and ID label sit under the logout button, so they are searched from
			// that button rather than from the window root.
			heroIcon = MMUIHelper.FindDeepChild<UISprite>(btn_quit,"icon_head");
			UserId = MMUIHelper.FindDeepChild<UILabel>(btn_quit,"label_id");
			mail_new = MMUIHelper.FindDeepChild(btn_mail,"haveNew").gameObject;
			mail_num = MMUIHelper.FindDeepChild<UILabel>(mail_new,"label_isNew");
			btn_fightSetting = MMUIHelper.FindDeepChild(gameObject,"btn_fightSetting").gameObject;
		}

		public void HandlerNewLogic(string key)
		{
			if (key == "NewMail" && isActiveAndEnabled) {
				RefreshNewLogic ();
			}
		}
		
		public override void OnInitialize()
		{
			base.OnInitialize();

			UIEventListener.Get (btn_close).onClick = ClosePage;
			UIEventListener.Get (btn_quit).onClick = QuitGame;
			UIEventListener.Get (btn_setting).onClick = OpenVolumePage;
			UIEventListener.Get (btn_mail).onClick = OpenMail;
			UIEventListener.Get (btn_fightSetting).onClick = FightSetting;
			Data.NewLogicManager.Instance.NewLogicEvent += new Data.NewLogicManager.NewLogicEventHandler (HandlerNewLogic);
		}

		public override void OnDestroy()
		{
			// Removing a newly built delegate works because delegates for the same method and
			// target compare equal.
			Data.NewLogicManager.Instance.NewLogicEvent -= new Data.NewLogicManager.NewLogicEventHandler (HandlerNewLogic);
		}

		public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
		{
			base.OnWindowOpen(hash, windowInfoData);
			// Any button other than btn_setting selects the main page, so passing btn_quit makes
			// every opening start on the main page.
			OpenVolumePage (btn_quit);
			RefreshUI ();
			RefreshNewLogic ();
		}

		public void RefreshUI()
		{
			heroIcon.spriteName = HeroUIUtil.GetHeroHeadIconName(User.Me.CurHero);
			UserId.text = string.Format ("ID:{0}",User.Me.CurHero.HeroUUID);
		}

		public void RefreshNewLogic()
		{
			mail_new.gameObject.SetActive (Data.NewLogicManager.Instance.hasNewMail);
			if (Data.NewLogicManager.Instance.hasNewMail) {
				// The text is set only when the badge is shown; while the badge is hidden, the
				// label keeps its last value.
				mail_num.text = "new";
			}
		}

		public void ClosePage(GameObject btn)
		{
			MMUIManager.Instance.CloseWindow ("SettingPopup");
		}

		public void OpenVolumePage(GameObject btn)
		{
			// The page is chosen by the clicked object's name, so renaming btn_setting in the
			// prefab would send that button to the main page.
			if (btn.name == "btn_setting") {
				MainPage.SetActive (false);
				VolumePage.SetActive (true);
				VolumePage.GetComponent<VolumeSettingPageUI> ().RefreshUI ();
				label_title.text = Localization.Get ("setting");
			} else {
				MainPage.SetActive (true);
				VolumePage.SetActive (false);
				label_title.text = Localization.Get ("mainMenu");
			}

		}

		public void OpenMail(GameObject btn)
		{
			MMUIManager.Instance.OpenWindow ("MailBoxPopup");
		}

		public void QuitGame(GameObject btn)
		{
			System.Action sureLogOut = () =>
			{
				MMUIManager.Instance.CloseWindow("SettingPopup");
				MMSDKBrige.LogoutCharacter();
			};
			System.Action notSureLogOut = () =>
			{
				MMUIManager.Instance.CloseWindow("SettingPopup");
			};
			// Both answers close this popup; only "action_yes" also logs the character out.
			MMUIManager.Instance.OpenWindow("NormalMessagePopup", MMUIHelper.Hash("content", Localization.Get("sureQuit"), "action_yes", sureLogOut, "action_no", notSureLogOut));
		}

		void FightSetting(GameObject button)
		{
			MMUIManager.Instance.OpenWindow ("FightSettingPopup");
		}
    }
}
