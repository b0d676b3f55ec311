/*
 * Runs the game's lifecycle as a scene singleton. Init sets logging, frame rate and language, and
 * asks the asset bundle manager to update unless a reload is in progress. CompleteUpdate applies
 * the Lua hot fix, sets up local tables, event listeners, data logic and pre-game music, opens the
 * login window and connects to the current district's server. StartGame leads to hero selection or
 * creation. StartLoadMainScene feeds stage loading progress into OnLoadProgress, which starts the
 * stage and sets IsGameStart. That static flag gates saving on pause and quit and the logout
 * request, and ReloadGame clears it to return to login.
 */
using IxdeZo.AB;
using IxdeZo.Data;
using IxdeZo.Stage;
using IxdeZo.Utils;
using LitJson;
using FensaVel;
using FensaVel.Guider;
using FensaVel.UI;
using UnityEngine;
using IxdeZo.Lua;

namespace IxdeZo
{
    public class GameManager : MonoSingleton<GameManager>
    {
        public static int LocalVersionCode = 7;
        public static string LocalVersionName = "Ver1.1";

        bool IsInFocus = false;

        /// <summary>
        /// This flag is static, so it outlives the instance. ReloadGame sets it so that a later
        /// Init skips the asset bundle check.
        /// </summary>
        public static bool IsReload = false;
        /// <summary>
        /// Set only when the main stage starts in OnLoadProgress, and cleared by ReloadGame. While
        /// it is false, the pause, quit and logout paths do nothing or fall back to the login
        /// window.
        /// </summary>
        public static bool IsGameStart = false;

        /// <summary>
        /// StartLoadMainScene stores this callback. It is invoked after progress reaches exactly 1
        /// and the 0.2 s delay has passed.
        /// </summary>
        System.Action onLoadComplete;

        /// <summary>
        /// GameEntry.Start calls this method. Logging is switched off globally and the frame rate
        /// is capped at 30 before anything else runs.
        /// </summary>
        public void Init()
        {
            Debug.logger.logEnabled = false;
            Application.targetFrameRate = 30;
            Localization.language = "Chinese";
            // On a first launch the asset bundle update runs. After ReloadGame has set IsReload,
            // this step is skipped.
            if (IsReload == false)
            {
                CheckAssetBundle();
            }
        }

        void OnApplicationQuit()
        {
            // While IsGameStart is false, quitting on the login or loading screens skips
            // SaveAllData.
            if (IsGameStart == false)
                return;
            Singleton<LocalDataManager>.Instance.SaveAllData();
        }

        void OnApplicationPause(bool pauseStatus)
        {
            if (IsGameStart == false)
                return;
            // Going to the background saves all local data. Returning to the foreground reconnects
            // to the server and does not save.
            if (pauseStatus == true)
            {
                Singleton<LocalDataManager>.Instance.SaveAllData();
            }
            else
            {
                MonoSingleton<ServerManager>.Instance.Reconnect();
            }
        }

        #region public method

        public void StartGame()
        {
            IsInFocus = true;
            // The window switch is delayed by the same 0.15 s that the fade uses.
            AlphaMaskTransition.Create().SimpleFadeInOut(0.15f);
            TimeHelper.StartDelayAction(() =>
            {
                // A player with at least one hero gets the selection window. An empty hero list
                // leads to hero creation.
                if (User.Me.HeroBaseList.Count > 0)
                    Singleton<MMUIManager>.Instance.OpenWindow("SelectHeroWindow");
                else
                    Singleton<MMUIManager>.Instance.OpenWindow("CreateHeroWindow");
            }, 0.15f);
        }

        public void StartLoadMainScene(System.Action onComplete)
        {
            // Local data is refreshed before the stage shell starts loading and reporting progress
            // to OnLoadProgress.
            Singleton<LocalDataManager>.Instance.Refresh();
            Utils.Singleton<StageShell>.Instance.Initialize(OnLoadProgress);
            // This is stored after Initialize is called. It is read only inside the delayed action
            // in OnLoadProgress, not when Initialize returns.
            onLoadComplete = onComplete;
        }

        public void ReloadGame()
        {
            AlphaMaskTransition.Create().SimpleFadeInOut(0.3f);
            // IsReload stops the next Init from checking asset bundles again. Clearing IsGameStart
            // stops pause and quit from saving the data that is reset just below.
            IsReload = true;
            IsGameStart = false;
            Singleton<LocalDataManager>.Instance.ResetData();
            Singleton<MMUIManager>.Instance.OpenWindow("LoginWindow");
            Singleton<MMUIManager>.Instance.CloseWindow("MenuFixWindow");
            MessageHelper.ShowShortMessage("账号注销成功!");
            // The root panel is refreshed after the window swap. Any guide overlay children are
            // destroyed before the stage shell is reset.
            MMUIManager.UIRoot.GetComponent<UIPanel>().Refresh();
            if (Singleton<GuiderManager>.Instance.GuiderPanel != null)
            {
                MMUIHelper.DestroyAllChildren(Singleton<GuiderManager>.Instance.GuiderPanel);
            }
            Utils.Singleton<StageShell>.Instance.ResetGame();
        }

        public void SendLogoutRequest()
        {
            // Before the game has started there is no current hero to send, so the login window
            // opens directly.
            if (IsGameStart == false)
            {
                Singleton<MMUIManager>.Instance.OpenWindow("LoginWindow");
                return;
            }
            JsonData jsonData = new JsonData();
            // The request sends the current hero's UUID under myUUID as the logout command.
            jsonData["myUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("logout", jsonData, "logout");
        }

        /// <summary>
        /// Every progress value goes to the load-progress event tagged Main. Only a value of
        /// exactly 1 finishes loading. For example, 0.5 and 0.99 only update the event. Then 1
        /// fades for 0.2 s, starts the stage, sets IsGameStart, closes LoadingPopup and calls the
        /// stored callback.
        /// </summary>
        public void OnLoadProgress(float progress)
        {
            Singleton<LoadProgressEvent>.Instance.InvokeLoadProgressChange(progress, "Main");
            if (progress == 1)
            {
                AlphaMaskTransition.Create().SimpleFadeInOut(0.2f);
                TimeHelper.StartDelayAction(() =>
                {
                    Utils.Singleton<StageShell>.Instance.Start();
                    IsGameStart = true;
                    Singleton<MMUIManager>.Instance.CloseWindow("LoadingPopup");

                    if (onLoadComplete != null)
                        onLoadComplete();
                }, 0.2f);
            }
        }

        #endregion

        #region private method

        public void CheckAssetBundle()
        {
            // The bundles this update prepares are read later by InitLocalData through
            // AssetBundleData.
            Singleton<AssetBundleManager>.Instance.UpdateAssetBundle();
        }

        public void CompleteUpdate()     // 资源准备完成
        {
            // DistrictManager.CurDistrict must already be set, because its DisUrl is used for the
            // server connection. The hot fix runs before any game system is initialized.
            MonoSingleton<LuaBehavManager>.Instance.DoHotFix();
            InitGame();
            Singleton<MMUIManager>.Instance.OpenWindow("LoginWindow");
            MonoSingleton<ServerManager>.Instance.Connect(DistrictManager.CurDistrict.DisUrl);
        }

        void InitGame()
        {
            // The steps run in this order: local tables first, then event listeners, then data
            // logic binding, and last the pre-login music.
            InitLocalData();
            InitEventListener();
            InitDataLogic();
            StartPreBGM();
        }

        void InitLocalData()
        {
            // The localdata and unidata prefabs are instantiated from the data bundle before any
            // manager's InitLocalData runs. The returned objects are not used again here.
            GameObject localdata = (GameObject)GameObject.Instantiate(Singleton<AssetBundleManager>.Instance.AssetBundleData.LoadAsset("localdata"));
            GameObject unidata = (GameObject)GameObject.Instantiate(Singleton<AssetBundleManager>.Instance.AssetBundleData.LoadAsset("unidata"));
            // Each manager builds its local tables in this fixed order. Managers that also listen
            // for events are wired up later in InitEventListener.
            Singleton<ItemManager>.Instance.InitLocalData();
            Singleton<CommonData>.Instance.InitLocalData();
            Singleton<ArtifactManager>.Instance.InitLocalData();
            Singleton<EquipManager>.Instance.InitLocalData();
            Singleton<EquipRefineManager>.Instance.InitLocalData();
            Singleton<FashionManager>.Instance.InitLocalData();
            Singleton<GeniusManager>.Instance.InitLocalData();
            Singleton<SkillManager>.Instance.InitLocalData();
            Singleton<MMUIManager>.Instance.InitLocalData();
            Singleton<MonsterSkillManager>.Instance.InitLocalData();
            Singleton<PetManager>.Instance.InitLocalData();
            Singleton<MonsterManager>.Instance.InitLocalData();
            Singleton<StageManager>.Instance.InitLocalData();
            Singleton<StoreManager>.Instance.InitLocalData();
            Singleton<DungeonManager>.Instance.InitLocalData();
            Singleton<EDTaskManager>.Instance.InitLocalData();
            Singleton<HeroManager>.Instance.InitLocalData();
            Singleton<UpgradeManager>.Instance.InitLocalData();
            Singleton<RandomNameManager>.Instance.InitLocalData();
            Singleton<SignUpManager>.Instance.InitLocalData();
            Singleton<DailyDataManager>.Instance.InitLocalData();
            Singleton<EDActivityManager>.Instance.InitLocalData();
            Singleton<PurchaseActivityManager>.Instance.InitLocalData();
            Singleton<GuiderManager>.Instance.InitLocalData();
            Singleton<PurchaseManager>.Instance.InitLocalData();
            Singleton<GameStatisticsData>.Instance.InitLocalData();
            Singleton<SecretStageManager>.Instance.InitLocalData();
            Singleton<PrivilegeManager>.Instance.InitLocalData();
            Singleton<EDDropManager>.Instance.InitLocalData();
            Singleton<EDTotalRankManager>.Instance.InitLocalData();
            Singleton<OffLineRewardManager>.Instance.InitLocalData();
            Singleton<HappySevenDayManager>.Instance.InitLocalData();
            Singleton<PetDropManager>.Instance.InitLocalData();
            Singleton<PetDrawingManager>.Instance.InitLocalData();
            Singleton<PetStoreManager>.Instance.InitLocalData();
            Singleton<GuildStoreManager>.Instance.InitLocalData();
            Singleton<TimeLimitedGiftManager>.Instance.InitLocalData();
            Singleton<DevelopFundManager>.Instance.InitLocalData();
            Singleton<GuildTaskManager>.Instance.InitLocalData();
            Singleton<GuildDataManager>.Instance.InitLocalData();
            Singleton<JewelManager>.Instance.InitLocalData();
            Singleton<JewelDropManager>.Instance.InitLocalData();
        }

        void InitEventListener()
        {
            // The popup manager is initialized first, then each manager registers its listeners.
            MonoSingleton<PopupManager>.Instance.Init();
            Singleton<UpgradeManager>.Instance.InitEventListener();
            Singleton<GameStatisticsData>.Instance.InitEventListener();
            Singleton<EDActivityManager>.Instance.InitEventListener();
            Singleton<EDTaskManager>.Instance.InitEventListener();
            Singleton<StoreManager>.Instance.InitEventListener();
            Singleton<AccountManager>.Instance.InitEventListener();
            Singleton<FriendsManager>.Instance.InitEventListener();
            Singleton<DailyDataManager>.Instance.InitEventListener();
            Singleton<SignUpManager>.Instance.InitEventListener();
            Singleton<MailBoxManager>.Instance.InitEventListener();
            Singleton<StageManager>.Instance.InitEventListener();
            Singleton<GuiderManager>.Instance.InitEventListener();
            Singleton<SDKPayMentManager>.Instance.InitEventListener();
            Singleton<MonthCardManager>.Instance.InitEventListener();
            Singleton<PvpManager>.Instance.InitEventListener();
            Singleton<GeniusStoreManager>.Instance.InitEventListener();
            Singleton<AnnouncementManager>.Instance.InitEventListener();
            Singleton<PurchaseManager>.Instance.InitEventListener();
            Singleton<SecretStageManager>.Instance.InitEventListener();
            Singleton<ChatRoomDataManager>.Instance.InitEventListener();
            Singleton<PrivilegeManager>.Instance.InitEventListener();
            Singleton<InvadeDataManager>.Instance.InitEventListener();
            Singleton<DressStoreManager>.Instance.InitEventListener();
            Singleton<EDTotalRankManager>.Instance.InitEventListener();
            Singleton<OffLineRewardManager>.Instance.InitEventListener();
            Singleton<TurnPlateManager>.Instance.InitEventListener();
            Singleton<HappySevenDayManager>.Instance.InitEventListener();
            Singleton<PetManager>.Instance.InitEventListener();
            Singleton<NewLogicManager>.Instance.InitEventListener();
            Singleton<StageStateManager>.Instance.InitEventListener();
            Singleton<PurchaseActivityManager>.Instance.InitEventListener();
            Singleton<GuildDataManager>.Instance.InitEventListener();
            Singleton<TimeLimitedGiftManager>.Instance.InitEventListener();
            Singleton<DevelopFundManager>.Instance.InitEventListener();
            Singleton<DamageAccount>.Instance.InitEventListener();
            Singleton<GuildStoreManager>.Instance.InitEventListener();
            Singleton<GuildTaskManager>.Instance.InitEventListener();
            Singleton<FightPowerAccountManager>.Instance.InitEventListener();
        }

        private void StartPreBGM()
        {
            MonoSingleton<BGMManager>.Instance.StartPreBGM();
        }

        void InitDataLogic()
        {
            // The same DataLogicManager instance is passed as both arguments of InitRoleDataLogic.
            MonoSingleton<RoleDataManager>.Instance.InitRoleDataLogic(Singleton<DataLogicManager>.Instance, Singleton<DataLogicManager>.Instance);
        }
        #endregion
    }
}
