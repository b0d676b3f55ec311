/*
 * Sends account requests to the server through ServerManager and handles their replies: login,
 * hero creation, hero selection and renaming. Replies arrive at OnServerMessage, which
 * InitEventListener subscribes, and are routed by event name to a private handler. Successful
 * handlers update User.Me, sync server time and raise TimeRelateEvent, then usually start the main
 * scene load with the UI steps passed as a callback. Failures show either the server's error text
 * or a warning popup whose confirm button quits the application.
 */
using System;
using LitJson;
using IxdeZo;
using UnityEngine;
using XLua;

namespace IxdeZo.Data
{
    [LuaCallCSharp, Hotfix]
	public class AccountManager : Singleton<AccountManager>
	{
		/// <summary>
		/// Replies reach the handlers only after this has run. Running it twice would subscribe
		/// OnServerMessage twice, and each reply would be handled twice.
		/// </summary>
		public override void InitEventListener ()
		{
			MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += OnServerMessage;
		}

		/// <summary>
		/// 获取设备Id
		/// </summary>
		/// <value>The device identifier.</value>
		public string DeviceId
		{
			get
			{
				return SystemInfo.deviceUniqueIdentifier;
			}
		}

        public delegate void TimeRelateEventHandler(JsonData data);

        /// <summary>
        /// Fired with the full reply after createHero, selectHero or refresh succeeds, once the
        /// server time has been refreshed.
        /// </summary>
        public event TimeRelateEventHandler TimeRelateEvent;

        public void OnTimeRelateEvent(JsonData data)
        {
            // An event with no subscribers is null, hence the check.
            if (TimeRelateEvent != null)
            {
                TimeRelateEvent(data);
            }
        }

        public void Login(string userName, LoginType loginType)
		{
            // Stores the current district id before the login request goes out.
            DistrictManager.SaveCurDisId();

			JsonData param = new JsonData();
			param["userName"] = userName;
			param["versionCode"] = GameManager.LocalVersionCode;
			param["deviceId"] = DeviceId;
			// ToString sends the enum member name, for example "Guest", rather than its number.
			param["loginType"] = loginType.ToString();

			MonoSingleton<ServerManager>.Instance.Send("login", param, "login");
		}

		public void CreateHero(HeroType type, string userHeroName)
		{
			JsonData param = new JsonData();
			param["userId"] = User.Me.UserId;
			param["heroType"] = type.ToString();
			// The new hero's id is one past the heroes already known; with two in HeroBaseList it
			// is 3.
			param["userHeroId"] = User.Me.HeroBaseList.Count + 1;
			param["userHeroName"] = userHeroName;
			param["versionCode"] = GameManager.LocalVersionCode;


			MonoSingleton<ServerManager>.Instance.Send("createHero", param, "createHero");
		}

		public void SelectHero(HeroBaseData hero)
		{
			JsonData param = new JsonData();
			param["HeroUUID"] = hero.HeroUUID;
            // True when the local data for this hero fails validation. HandleSelectHero reads the
            // echoed NeedAllData to choose between loading local data and applying recoveryData.
            param["NeedAllData"] = !Singleton<ServerDataManager>.Instance.ValidateLocalData(hero.HeroUUID);
			param["versionCode"] = GameManager.LocalVersionCode;
			param["deviceId"] = DeviceId;

			MonoSingleton<ServerManager>.Instance.Send("selectHero", param, "selectHero");
		}

		public void AskForChangeName(string newName)
		{
			JsonData param = new JsonData();
			param["HeroUUID"] = User.Me.CurHero.HeroUUID;
			param["NewName"] = newName;

			// Diamonds are charged in HandleChangeName, and only when the reply reports success.
			MonoSingleton<ServerManager>.Instance.Send("changeName", param, "changeName");
		}

		public void OnServerMessage(string eventName, JsonData data)
		{
			// The event names are distinct, so at most one branch runs; names not listed here are
			// ignored.
			if (eventName == "login")
			{
				HandleLogin(data);
			}
			if (eventName == "createHero")
			{
				HandleCreateHero(data);
			}
			if (eventName == "selectHero")
			{
				HandleSelectHero(data);
			}
			if (eventName == "refresh")
			{
				HandleRefresh(data);
			}
            if (eventName == "logout")
            {
                HandleLogout(data);
            }

			if (eventName == "changeName")
			{
				HandleChangeName(data);
			}
		}

		#region Handle Server Message

		private void HandleLogout( JsonData data )
		{
			bool isSuccess = (bool)data["isSuccess"];

			if( isSuccess )
			{
                // A failed logout leaves the game as it is.
                GameManager.Instance.ReloadGame();
            }
		}

		private void HandleLogin(JsonData data)
		{
			bool isSuccess = (bool)data["isSuccess"];
			if (isSuccess)
			{
				JsonData userData = data["userHeroInfo"];
				// The hero list is replaced wholesale from userHeroInfo.
				User.Me.HeroBaseList = JsonHelper.JsonToClasses<HeroBaseData>(userData.ToJson());
				User.Me.UserId = data["userId"].ToString();
				bool isRegister = (bool)data["isRegister"];
                // StartGame runs before the analytics calls. isRegister only decides whether the
                // register or the login statistic is sent, since SetAccount is identical in both
                // branches.
                GameManager.Instance.StartGame();
                if (isRegister)
                {
                    DataAnalysisManager.SharedInstance.SetAccount(User.Me.UserId, MMSDKBrige.Instance.SDKUserName, 1, "default");
                    SDKBridge.MiStatistics_Register(User.Me.UserId);
                }
                else
                {
                    DataAnalysisManager.SharedInstance.SetAccount(User.Me.UserId, MMSDKBrige.Instance.SDKUserName, 1, "default");
                    SDKBridge.MiStatistics_Login(User.Me.UserId, "1");
                }
			}
			else
			{
				Debug.Log("loginFail");
				int errorCode = (int)data["errorCode"];
				// Code 0 means an outdated client version, -1 a suspended account and 1 server
				// maintenance. Each shows a popup that quits on confirm; any other code is only
				// logged.
				if (errorCode == 0)
				{
                    Action confirmAction = () =>
                    {
                        Application.Quit();
                    };
                    Singleton<FensaVel.UI.MMUIManager>.Instance.OpenWindow("WarnMessagePopup", FensaVel.UI.MMUIHelper.Hash("content", "版本已过期，请下载最新版本进行游戏", "action_confirm", confirmAction));
				}
				else if (errorCode == -1)
				{
                    Action confirmAction = () =>
                    {
                        Application.Quit();
                    };
                    Singleton<FensaVel.UI.MMUIManager>.Instance.OpenWindow("WarnMessagePopup", FensaVel.UI.MMUIHelper.Hash("content", "该账号已封停，如有疑问请联系客服！", "action_confirm", confirmAction));
                    
				}
				else if (errorCode == 1)
				{
                    Action confirmAction = () =>
                    {
                        Application.Quit();
                    };
                    Singleton<FensaVel.UI.MMUIManager>.Instance.OpenWindow("WarnMessagePopup", FensaVel.UI.MMUIHelper.Hash("content", "服务器维护中，稍候再来试试吧！", "action_confirm", confirmAction));
				}
			}
		}

		public enum LoginType
		{
			Guest = 0,
			iOS = 1,
			YouKu = 10,
			XiaoMi = 11
		}

		private void HandleCreateHero(JsonData data)
		{
            bool isSuccess = (bool)data["isSuccess"];
			if (isSuccess)
			{
				// Enum.Parse throws if the server's HeroType text is not a member name of
				// HeroType.
				HeroType type = (HeroType)Enum.Parse(typeof(HeroType), data["HeroType"].ToString());
				string uhn = data["UserHeroName"].ToString();
				string uuid = data["HeroUUID"].ToString();
				User.Me.CreateNewHero(type, uhn, uuid);

				MonoSingleton<ServerManager>.Instance.RefreshTime(data["curTime"].ToString());
                OnTimeRelateEvent(data);
                // The window swap is handed to StartLoadMainScene as a callback instead of running
                // here.
                Action action = () =>
                {
                    //UI
                    Singleton<FensaVel.UI.MMUIManager>.Instance.CloseWindow("CreateHeroWindow");
                    Singleton<FensaVel.UI.MMUIManager>.Instance.OpenWindow("MenuFixWindow");
                };
                GameManager.Instance.StartLoadMainScene(action);
			}
			else
			{
				Debug.Log("Fail to create new hero");

                // On failure the server's own error text is shown.
                MessageHelper.ShowShortMessage(data["error"].ToString());
			}
		}

		private void HandleSelectHero(JsonData data)
		{
            bool isSuccess = (bool)data["isSuccess"];
			if (isSuccess)
			{
				HeroType type = (HeroType)Enum.Parse(typeof(HeroType), data["HeroType"].ToString());
				string uhn = data["UserHeroName"].ToString();
				string uuid = data["HeroUUID"].ToString();
				User.Me.SelectHero(type, uhn, uuid);

                bool needAllData = (bool)data["NeedAllData"];

                // False means the local copy passed validation when the request was built, so
                // local data is loaded. Otherwise the server's recoveryData is applied and then
                // saved locally.
                if (needAllData == false)
                {
                    LocalDataManager.Instance.LoadAllData();
                }
                else
                {
                    ServerDataManager.Instance.OnGetServerData(data["recoveryData"]);
                    LocalDataManager.Instance.SaveAllData();
                }
                // LastQuitTime is set from lastTime before ProcessOfflineBonus, which runs after
                // the scene load has been started.
                OfflineBonusManager.Instance.LastQuitTime = TimeHelper.TimeStampToDateTime(data["lastTime"].ToString());
                MonoSingleton<ServerManager>.Instance.RefreshTime(data["curTime"].ToString());
                OnTimeRelateEvent(data);

                Action action = () =>
                {
                    Singleton<FensaVel.UI.MMUIManager>.Instance.OpenWindow("MenuFixWindow");
                    Singleton<FensaVel.UI.MMUIManager>.Instance.OpenWindow("FightWindow");
                    // Announcements and mail handling run only once the Welcome guide is finished.
                    if (Singleton<FensaVel.Guider.GuiderManager>.Instance.FOGuiderList.Find(guider => guider.Tag == FensaVel.Guider.GuiderTag.Welcome).IsFinished)
                    {
                        Singleton<AnnouncementManager>.Instance.GetAnnouncementWhenLogin( data );
                        Singleton<FensaVel.UI.MMUIManager>.Instance.OpenWindow("AnnouncementPopup");
                        Singleton<SDKPayMentManager>.Instance.HandleMailDealMails();
                    }
                };

                GameManager.Instance.StartLoadMainScene(action);

                OfflineBonusManager.Instance.ProcessOfflineBonus();
			}
			else
			{
                int errorCode = (int)data["errorCode"];
				// Only code 2, meaning the hero is logged in on another client, shows a popup;
				// every failure is logged.
				if (errorCode == 2)
				{
                    Action action = () =>
                    {
                        Application.Quit();
                    };
                    Singleton<FensaVel.UI.MMUIManager>.Instance.OpenWindow("WarnMessagePopup", FensaVel.UI.MMUIHelper.Hash("content", "当前角色已在其他客户端登录！", "action_confirm", action));
				}
				Debug.Log("Fail to select this hero");
			}
		}

		private void HandleRefresh(JsonData data)
		{
            bool isSuccess = (bool)data["isSuccess"];

			if (isSuccess)
			{
				OfflineBonusManager.Instance.LastQuitTime = TimeHelper.TimeStampToDateTime(data["lastTime"].ToString());

				MonoSingleton<ServerManager>.Instance.RefreshTime(data["curTime"].ToString());
                OnTimeRelateEvent(data);
                Singleton<SDKPayMentManager>.Instance.HandleMailDealMails();
				Debug.Log("Refresh Success");

				// The offline bonus popup opens only when ProcessOfflineBonus returns more than 1.
				if (OfflineBonusManager.Instance.ProcessOfflineBonus() > 1)
				{
                    Singleton<FensaVel.UI.MMUIManager>.Instance.OpenWindow("OfflineBonusPopup", FensaVel.UI.MMUIHelper.Hash("BonusData", OfflineBonusManager.Instance.CachedOfflineBonus, "Title", Localization.Get("offlineBonus")));
				}
			}
			else
			{
                int errorCode = (int)data["errorCode"];
				// Uses the same suspended and maintenance codes as login; other codes are only
				// logged.
				if (errorCode == -1)
				{
                    Action action = () =>
                    {
                        Application.Quit();
                    };
                    Singleton<FensaVel.UI.MMUIManager>.Instance.OpenWindow("WarnMessagePopup", FensaVel.UI.MMUIHelper.Hash("content", "该账号已封停，如有疑问请联系客服！", "action_confirm", action));
				}
				else if (errorCode == 1)
				{
                    Action action = () =>
                    {
                        Application.Quit();
                    };
                    Singleton<FensaVel.UI.MMUIManager>.Instance.OpenWindow("WarnMessagePopup", FensaVel.UI.MMUIHelper.Hash("content", "服务器维护中，稍候再来试试吧！", "action_confirm", action));
				}
				Debug.Log("Fail to refresh game data");
			}
		}

		private void HandleChangeName( JsonData data )
		{
            // Parses the text of isSuccess instead of casting it as the other handlers do.
            bool isSuccess = bool.Parse(data["isSuccess"].ToString());
            if (isSuccess)
            {
                string newName = data["newName"].ToString();

                var curHero = User.Me.CurHero;
                // On success the rename price is deducted from the local diamond count; curHero
                // and User.Me.CurHero are the same hero.
                curHero.Diamond -= CommonData.Instance.ChangeNamePrice;
                User.Me.CurHero.UserHeroName = newName;

                // Listeners of UserDataEventManager learn of the rename through the "ChangeName"
                // key, with null old and new values.
                UserDataEventManager.Instance.OnValueChange(null, null, "ChangeName");
            }
            else
            {
                string error = data["error"].ToString();
                MessageHelper.ShowShortMessage(error);
            }
		}

		#endregion
	}
}
