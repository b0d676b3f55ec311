/*
 * StageShell is a singleton that runs one stage session: it loads the scene, spawns the main hero
 * and later encounters, and holds the flags that say which encounter is pending or being fought.
 * Initialize starts a chain of loaders, and onMapLoadProgress maps each loader's 0–1 progress into
 * its slice of one overall bar before starting the next loader. The Start…Fight, StartSecret and
 * ghost methods set a pending flag and raise a StageDataEventManager event. OnEnemyBorn then turns
 * the first pending flag, in a fixed order, into its fighting flag and spawns the enemies through
 * GenEnemyes. Other methods read the same public flags as guards, and ResetGame clears them.
 */
using System;
using System.Collections.Generic;
using IxdeZo.Camera;
using IxdeZo.Data;
using IxdeZo.Utils;
using IxdeZo.Visual;
using FensaVel.UI;
using UnityEngine;
using IxdeZo.Role;
using IxdeZo.Skill;
using IxdeZo.AI;
using IxdeZo.Fashion;
using UHUD;
using IxdeZo.DataInterface;
using XLua;

namespace IxdeZo.Stage{
	[Hotfix(HotfixFlag.Stateless),LuaCallCSharp(GenFlag.No)]
	public class StageShell : IxdeZo.Utils.Singleton<StageShell>
    {
        #region 关卡状态标识
        /// <summary>
        /// A pending flag marks an encounter that has been requested but not spawned yet;
        /// OnEnemyBorn clears it and sets the matching m_Fighting… flag when it generates the
        /// enemies.
        /// </summary>
        public bool m_PendingSecretBoss = false;
        public bool m_PendingBoss = false;
        /// <summary>
        /// Outside secret stages, OnEnemyBorn spawns a pending special enemy only when this is
        /// below 1, and each common wave lowers it by one. Example: a pending boss with value 2
        /// gets two common waves (2→1→0), and the boss spawns on the third call. The value can also
        /// drop below zero, which still passes the test.
        /// </summary>
        public int m_PendingBossCountDown = 0;
        public bool m_PendingDungeonBoss = false;
		public bool m_PendingPVPEnemey = false;
		public bool m_PendingInvadingGhostEnemey = false;
		public bool m_PendingGhostEnemey = false;
		public bool m_PendingGuildBoss = false;
        /// <summary>
        /// GenEnemyes sorts this list in place by distance to the main hero, so its order changes
        /// on every spawn. It must hold at least as many positions as there are enemies in a wave.
        /// </summary>
        public List<Vector3> EnemyPosList = new List<Vector3>();
        /// <summary>
        /// Set at the end of Start and cleared by ResetGame; CanBeInvaded refuses while it is
        /// false.
        /// </summary>
        public bool IsStart = false;
        /// <summary>
        /// Tracks PauseGame and ResumeGame, which also set Time.timeScale to 0 and 1.
        /// </summary>
        public bool GamePaused = false;
        #endregion
        /// <summary>
        /// Set by Start, so that every later Initialize call takes the FakeInitilize path and does
        /// not rebuild the phase list or reload.
        /// </summary>
        private bool isInitialized = false;

        #region 加载进度回调定义

        /// <summary>
        /// Receives the overall 0–1 progress computed in onMapLoadProgress.
        /// </summary>
        private Action<float> _loadProgressAction = null;

        /// <summary>
        /// One range per loader in the chain, indexed by loadIndex; Initialize fills it only once.
        /// </summary>
        private List<LoadPhasePair> loadPhasePairs = new List<LoadPhasePair>();

        /// <summary>
        /// A slice [StartValue, EndValue] of the overall progress bar for one loading step.
        /// </summary>
        private class LoadPhasePair
        {
            public float StartValue;
            public float EndValue;
            
            public LoadPhasePair(float start,float end)
            {
                StartValue = start;
                EndValue = end;
            }
        }

       /// <summary>
       /// Index of the loader that is running now and of its slice in loadPhasePairs; it advances
       /// each time a loader reports progress of 1 or more.
       /// </summary>
       int loadIndex = 0;

        #endregion

        #region 秘境副本相关
        /// <summary>
        /// Set by StartSecret and cleared by PendingExitSecret or ResetGame. While it is set,
        /// GetChallengeAvailable refuses.
        /// </summary>
        public bool m_pendingStartSecret = false;
        public enum StageType
        {
            Normal = 0,
            Secret = 1
        }
        /// <summary>
        /// Chooses the branch in OnEnemyBorn and the scene-switch event in SwitchVisualScene; Start
        /// and ExitSecret set it back to Normal.
        /// </summary>
        public StageType CurrentStageType = StageType.Normal;
        /// <summary>
        /// Set by PendingExitSecret, or by StartSecretBossFight with isLast; cleared by ExitSecret
        /// and ResetGame.
        /// </summary>
        public bool m_PendingExitSecrect = false;
        #endregion

        #region 目前只有一个Boss的情况下使用的变量
        /// <summary>
        /// Each Start…Fight method and both ghost-fight starts set this to true.
        /// </summary>
        public bool ShowBossIntroFlag = true;
        #endregion

        #region 鬼影相关
        /// <summary>
        /// A ghost counts as present only while this is non-null and active. Both AddGhostHero and
        /// RemoveCurrentGhost test it that way, so a recycled ghost can be replaced.
        /// </summary>
        private GameObject ghostHero;
        /// <summary>
        /// Keeps the data passed to AddGhostHero; the spawned role itself is built from a
        /// GhostHeroData that uses only its RoleName.
        /// </summary>
        private IRoleBehaviorData ghostHeroData;
        /// <summary>
        /// Filled by OnGetGhostResponse before AddGhostHero uses it as the ghost's owner name.
        /// </summary>
        private string ghostUserName;
        #endregion

        #region 公会相关
        /// <summary>
        /// Seconds spent in the current guild boss fight. StartGuildBossFight resets it, and Update
        /// adds to it.
        /// </summary>
        private float guildBossFightTime = 0;
        /// <summary>
        /// Assigned when OnEnemyBorn spawns the guild boss; EndGuildBossFight switches that role's
        /// attacks and skill AI off through it.
        /// </summary>
        private RoleCpt currentGuildBossRoleCpt = null;
        #endregion

        /// <summary>
        /// Refuses a new challenge, and shows a short message, when a secret stage is in any phase
        /// or a PVP fight is pending or running. Secret checks come first, so with both active the
        /// player sees the secret message.
        /// </summary>
        public bool GetChallengeAvailable()
        {
            if (m_pendingStartSecret || m_PendingSecretBoss || m_FightingSecretBoss || m_FightingSecretMonsterGroup)
            {
                MessageHelper.ShowShortMessage(Localization.Get("pleaseQuitSecret"));
                return false;
            }

            if(CurrentStageType == StageType.Secret)
            {
                MessageHelper.ShowShortMessage(Localization.Get("pleaseQuitSecret"));
                return false;
            }

			if (m_PendingPVPEnemey || m_FightingPVPEnemey)
			{
				MessageHelper.ShowShortMessage(Localization.Get("pleaseendPvp"));
				return false;
			}


            return true;
        }

        /// <summary>
        /// Source of all role data for spawns; Start falls back to RoleDataManager.Instance when
        /// nothing was set.
        /// </summary>
        public IRoleManagerLogic RoleManagerLogic { get; set; }

        /// <summary>
        /// True once RoleManagerLogic is set, which Start guarantees.
        /// </summary>
        public bool Playing => RoleManagerLogic != null;

        #region Boss相关
        /// <summary>
        /// Cleared at the end of every OnEnemyBorn call, and by ExitSecret and ResetGame.
        /// </summary>
        public bool m_PendingEnemyBorn = false;
        public bool m_FightingBoss = false;
        public bool m_FightingDungeonBoss = false;
		public bool m_FightingPVPEnemey = false;
		public bool m_InvadingGhostEnemey = false;
		public bool m_DefendingGhostEnemey = false;
		public bool m_FightingMonsterGroup = false;
        public bool m_FightingSecretMonsterGroup = false;
        public bool m_FightingSecretBoss = false;
		public bool m_FightingGuildBoss = false;

        /// <summary>
        /// Covers six pending flags; a pending secret boss is not included.
        /// </summary>
        public bool PendingAnyBoss
        {
            get
            {
				return m_PendingPVPEnemey ||m_PendingBoss || m_PendingDungeonBoss || m_PendingInvadingGhostEnemey || m_PendingGhostEnemey || m_PendingGuildBoss;        
            }
        }

        public bool PendingBoss
        {
            get
            {
                return m_PendingBoss;
            }
        }
        #endregion

        #region 场景初始化

        /// <summary>
        /// 背景初始化
        /// </summary>
        public void Initialize(Action<float> onLoadProgress)
        {
	        // Login runs on every call, before the repeat check, so repeat initializations also
	        // log in.
	        MonoSingleton<KTManager>.Instance.Login();
            Debug.Log("SCENE INITIALIZE======>");

            // Repeat calls hand the callback to FakeInitilize and return, so the phase list is not
            // appended a second time.
            if (isInitialized)
            {
                MonoSingleton<FakeOutter>.Instance.FakeInitilize(onLoadProgress);
                return;
            }
            {
                // Five slices with widths 0.3, 0.2, 0.15, 0.2 and 0.15, for the map, role, effect,
                // UI and bullet loaders in that order.
                loadPhasePairs.Add(new LoadPhasePair(0.0f, 0.3f));
                loadPhasePairs.Add(new LoadPhasePair(0.3f, 0.5f));
                loadPhasePairs.Add(new LoadPhasePair(0.5f, 0.65f));
                loadPhasePairs.Add(new LoadPhasePair(0.65f, 0.85f));
                loadPhasePairs.Add(new LoadPhasePair(0.85f, 1f));
                _loadProgressAction = onLoadProgress;
            }

            VisualSceneMgr.Instance.Init();
            // The map loader is phase 0; its progress goes to onMapLoadProgress, which starts the
            // later loaders.
            MonoSingleton<MapBuilder>.Instance.InitializeMap(onMapLoadProgress);
        }

        /// <summary>
        /// Maps a loader's progress linearly into the current slice. Example: loadIndex 2
        /// (0.5–0.65) with progress 0.4 gives 0.5 + 0.15 × 0.4 = 0.56.
        /// </summary>
        private void onMapLoadProgress(float progress)
        {
            float val = loadPhasePairs[loadIndex].StartValue + (loadPhasePairs[loadIndex].EndValue - loadPhasePairs[loadIndex].StartValue)*progress;
            _loadProgressAction?.Invoke(val);

            // When a loader finishes, the index moves on and the next loader starts with this same
            // method as its callback. After the bullet loader finishes, loadIndex becomes 5, no
            // case matches and the chain ends, with 1.0 as the last value reported.
            if (progress >= 1f)
            {
                loadIndex++;

                switch (loadIndex)
                {
                    case 1:
                        RoleLib.Instance.Init(onMapLoadProgress);
                        break;
                    case 2:
                        GameObjectLib<FxObjectLib>.Instance.Init(onMapLoadProgress);
                        break;
                    case 3:
                        UIResourcesPreload.Instance.Init(onMapLoadProgress);
                        break;
                    	case 4:
                        GameObjectLib<BulletObjLib>.Instance.Init(onMapLoadProgress);
                        break;
                }
            }
        }

        //Give a gameobject to hero component
        public void Start()
        {
            //从全局数据管理器类实现小怪生成类
            if (RoleManagerLogic == null)
            {
                // The logic is assigned lazily, so an implementation set before Start is kept.
                this.RoleManagerLogic = RoleDataManager.Instance;

            }

            // From now on Initialize treats the scene as already loaded.
            this.isInitialized = true;
            //初始化设置当前模式为普通模式
            CurrentStageType = StageType.Normal;
			// Keeps the screen from dimming while the stage runs.
			Screen.sleepTimeout = SleepTimeout.NeverSleep;

			// Clears existing roles before the main hero is created.
			RoleManager.Instance.Reset();
            IRoleBehaviorData roleBehaviorData = RoleManagerLogic.GiveMeAHero();
            var go = RoleManager.Instance.CreateRole(roleBehaviorData);
            // The hero is placed at a born point in a random room and flagged as main hero before
            // its AI starts.
            Vector3 bornPoint = MoveAPI.GetBornPointByRandomRoom();
            go.transform.position = bornPoint;
            go.GetComponent<Hero>().IsMainHero = true;
            go.GetComponent<AICpt>().OnStart();

            // Snap makes the camera jump to the new hero, and theater mode is turned off.
            HeroCamera.Instance.snap = true;
            HeroCamera.Instance.TheaterModeOff();

            go.GetComponent<Hero>().InitializePets();
            VisualSceneMgr.Instance.RandomVisualScene();
            // The AI was started just above and is stopped here, so heroes stay idle until
            // StartHeroAI is called.
            StopHeroAI();
            IsStart = true;

            MonoSingleton<BGMManager>.Instance.StartANormalBGM();
        }

		public void AddFriendHero()
        {
            // Only the first entry of GiveMeFriendHero is used.
            IRoleBehaviorData roleBehaviorData = RoleManagerLogic.GiveMeFriendHero()[0];
            var go = RoleManager.Instance.CreateRole(roleBehaviorData);
            go.tag = "Untagged";
            // The look comes from SecretStageManager's current teammate, and the owner name from
            // MyTeammate.
            go.GetComponent<FashionCpt>().SetFashion(FashionManager.Instance.GetFashionCptData(Singleton<SecretStageManager>.Instance.CurrentTeamMate), 0);
            var friend = go.GetComponent<Hero>();
            friend.m_LifeBarOn = false;
            friend.IsFriendHero = true;
            friend.OwnerName = Singleton<SecretStageManager>.Instance.MyTeammate.Name;
            friend.UpdateOwerName();
            // Skill AI is attached to the friend but left disabled.
            var autoSkill = friend.gameObject.AddComponent<SkillAICpt>();
            autoSkill.Initialize(friend);
            autoSkill.enabled = false;
            // The hero with the shorter shoot range leads. Example: my range 5 and the friend's 3
            // make the friend the main hero, placed one unit in front of me (transform.forward has
            // length 1), and my hero follows. Otherwise the friend follows, placed one unit behind
            // me.
            if(RoleManager.Instance.Me.RoleBehaviorData.ShootRange > friend.RoleBehaviorData.ShootRange)
            {
                friend.SetMainHero();
                friend.GetComponent<AICpt>().OnFriendHeroCreate = true;
                friend.GetComponent<AICpt>().pendingClearStage = true;
                RoleManager.Instance.MyHero().SetFollowHero();
                // The camera is re-targeted because the main hero has changed.
                HeroCamera.Instance.ResetHero();
                Vector3 bornPoint = (RoleManager.Instance.Me).transform.forward;
                go.transform.position = RoleManager.Instance.Me.transform.position + bornPoint;
            }
            else
            {
                friend.SetFollowHero();
                Vector3 bornPoint = (RoleManager.Instance.Me).transform.forward;
                go.transform.position = RoleManager.Instance.Me.transform.position - bornPoint;
            }
            
            friend.InitializePets();  
        }

        #region 秘境相关
        /// <summary>
        /// Marks the secret start as pending, raises the prepare event and recycles any visible
        /// ghost.
        /// </summary>
        public void StartSecret()
        {
            m_pendingStartSecret = true;
            Singleton<StageDataEventManager>.Instance.OnValueChange(null, null, "PrepareEnterSecret");
            RemoveCurrentGhost();
        }

        /// <summary>
        /// A pending secret start is cancelled, and the exit is marked pending until ExitSecret
        /// completes it.
        /// </summary>
        public void PendingExitSecret()
        {
            if(m_pendingStartSecret)
            {
               m_pendingStartSecret = false;
            }
            m_PendingExitSecrect = true;
            Singleton<StageDataEventManager>.Instance.OnValueChange(null, null, "PrepareQuitSecret");
        }

        /// <summary>
        /// Returns to a normal stage and clears the secret boss, secret monster, exit and
        /// enemy-born flags.
        /// </summary>
        public void ExitSecret()
        {
            CurrentStageType = StageType.Normal;
            //清理秘境Boss战斗标识
            m_FightingSecretBoss = false;
            //清理秘境小怪标识
            m_FightingSecretMonsterGroup = false;
            //清理秘境Boss生成标识
            m_PendingSecretBoss = false;
            //清理撤退到正常副本标识
            m_PendingExitSecrect = false;
            //清理强制进入秘境标识
            m_PendingEnemyBorn = false;

        }
        #endregion

        #region 自动技能相关
        /// <summary>
        /// The skill AI component is added and initialized the first time, then only re-enabled on
        /// later calls.
        /// </summary>
        public void EnableAutoSkill()
        {
            if (RoleManager.Instance.MyHero().GetComponent<SkillAICpt>() == null)
            {
                RoleManager.Instance.MyHero().gameObject.AddComponent<SkillAICpt>().Initialize(RoleManager.Instance.MyHero());
            }
            else
            {
                RoleManager.Instance.MyHero().GetComponent<SkillAICpt>().enabled = true;
            }
        }

        /// <summary>
        /// Does nothing if the hero never got a skill AI component.
        /// </summary>
        public void DisableAutoSkill()
        {
            if (RoleManager.Instance.MyHero().GetComponent<SkillAICpt>() != null)
            {
                RoleManager.Instance.MyHero().GetComponent<SkillAICpt>().enabled = false;
            }
        }
        #endregion

	    #region 鬼影相关
	    /// <summary>
	    /// No ghost is requested while one is visible, while any ghost encounter is pending or
	    /// running, or while a PVP, normal boss or dungeon boss fight is pending or running.
	    /// </summary>
	    public void RequestAGhost()
	    {
		    if ((ghostHero != null && ghostHero.activeSelf) || m_PendingGhostEnemey || m_PendingInvadingGhostEnemey || m_InvadingGhostEnemey || m_DefendingGhostEnemey
				|| m_PendingPVPEnemey || m_FightingPVPEnemey || m_PendingBoss || m_FightingBoss || m_PendingDungeonBoss || m_FightingDungeonBoss)
			    return;
		   Singleton<InvadeDataManager>.Instance.AskServerForAnInvade();
	    }

	    /// <summary>
	    /// A failed response is ignored. The user name is stored first because AddGhostHero reads
	    /// it.
	    /// </summary>
	    public void OnGetGhostResponse(GetGhostResponse res)
	    {
		    if (!res.IsSuccess)
			    return;
		    ghostUserName = res.UserName;
		    AddGhostHero(res.GhostHeroData);
	    }

	    /// <summary>
	    /// Only one live ghost is allowed at a time. Its normal AICpt is disabled, and GhostAI
	    /// moves it from MoveAPI's current room towards MoveAPI's target room, both read right
	    /// after GetRandomRoomPoint.
	    /// </summary>
	    public void AddGhostHero(IRoleBehaviorData heroData)
	    {
		    if (ghostHero != null && ghostHero.activeSelf)
			    return;
		    ghostHeroData = heroData;
		    IRoleBehaviorData roleBehaviorData = new GhostHeroData(heroData.RoleName);
		    var newGhost = RoleManager.Instance.CreateRole(roleBehaviorData);
		    ghostHero = newGhost;
		    newGhost.GetComponent<AICpt>().enabled = false;
		    var newGhostHero = newGhost.GetComponent<Hero>();
		    newGhostHero.IsGhostHero = true;
		    newGhostHero.OwnerName = ghostUserName;
		    newGhostHero.UpdateOwerName();           
		    newGhost.transform.position = MoveAPI.GetRandomRoomPoint();
		    GhostAI ghostAI = newGhost.GetComponent<GhostAI>();
		    ghostAI._currentRoom = MoveAPI._currentRoom;
		    ghostAI.MoveTo(MoveAPI._targetRoom);

		}

	    /// <summary>
	    /// Recycling through GhostAI leaves ghostHero set but inactive, which the activeSelf checks
	    /// treat as no ghost.
	    /// </summary>
	    public void RemoveCurrentGhost()
	    {
		    if (ghostHero != null && ghostHero.activeSelf)
			    ghostHero.GetComponent<GhostAI>().Recycle();
	    }

	    /// <summary>
	    /// Clicks count only while the fight window is open and no popup is shown.
	    /// </summary>
	    public void OnGhostHeroClick()
	    {
		    if (!Singleton<MMUIManager>.Instance.IsWindowOpen("FightWindow") || Singleton<MMUIManager>.Instance.IsAnyPopupShow)
			    return;
		    Singleton<MMUIManager>.Instance.OpenWindow("InvadeInfoPopup");
		    Debug.Log($"Ghost hero clicked");
	    }

	    /// <summary>
	    /// Duplicate starts are ignored. OnEnemyBorn later spawns CurInvadeHeroInfo and moves to
	    /// m_InvadingGhostEnemey.
	    /// </summary>
	    public void StartFightGhostEnemey()
	    {
		    if (m_PendingGhostEnemey)
			    return;
			RemoveCurrentGhost();
		    m_PendingGhostEnemey = true;
		    ShowBossIntroFlag = true;
		    Singleton<StageDataEventManager>.Instance.OnValueChange(null, null, "PrepareForGhostEnemey");
	    }

		/// <summary>
		/// The defending variant: OnEnemyBorn spawns CurInvaderHeroInfo and moves to
		/// m_DefendingGhostEnemey.
		/// </summary>
		public void StartDefendGhostEnemey()
		{
			if (m_PendingInvadingGhostEnemey)
				return;
			RemoveCurrentGhost();
			m_PendingInvadingGhostEnemey = true;
			ShowBossIntroFlag = true;
			Singleton<StageDataEventManager>.Instance.OnValueChange(null, null, "PrepareForInvadingGhostEnemey");
		}

		/// <summary>
		/// 当前场景可被入侵防守类型
		/// </summary>
		/// <returns></returns>
	    public bool CanBeInvaded()
	    {
		    // The stage must have started, be a normal stage and have a max stage above 10.
		    // Example: a max stage of 10 returns false; 11 returns true if the other two
		    // conditions hold.
		    if (!IsStart || CurrentStageType != StageType.Normal || User.Me.CurHero.CurMaxStage <= 10)
			    return false;
		    return true;
	    }

	    #endregion

	    #region 游戏逻辑
	    /// <summary>
	    /// Clears every pending and fighting flag, IsStart and the guild boss reference, then
	    /// recycles all roles and resets the camera, music and life bar.
	    /// </summary>
	    public void ResetGame()
        {
            m_PendingSecretBoss = false;
            m_PendingBoss = false;
            m_PendingBossCountDown = 0;
            m_PendingDungeonBoss = false;
			m_PendingPVPEnemey = false;
		    m_PendingInvadingGhostEnemey = false;
		    m_PendingGhostEnemey = false;
			m_pendingStartSecret = false;
            m_PendingExitSecrect = false;
            m_PendingEnemyBorn = false;
            m_FightingBoss = false;
            m_FightingDungeonBoss = false;
			m_FightingPVPEnemey = false;
			m_FightingMonsterGroup = false;
            m_FightingSecretMonsterGroup = false;
            m_FightingSecretBoss = false;
		    m_InvadingGhostEnemey = false;
		    m_DefendingGhostEnemey = false;
			m_PendingGuildBoss = false;
			m_FightingGuildBoss = false;
			currentGuildBossRoleCpt = null;

			IsStart = false;

			// Roles are copied first, so the loop stays valid even if Recycle removes a role from
			// RoleManager's collection.
			List<RoleCpt> ll = new List<RoleCpt>();
			foreach (var role in RoleManager.Instance.Roles())
			{
				ll.Add(role);
			}

			foreach (var role in ll)
			{
				role.Recycle();
			}

			HeroCamera.Instance.ResetHero();
            MonoSingleton<BGMManager>.Instance.StartPreBGM();
            MonoSingleton<UHUDLifeBar>.Instance.RemoveDark();

        }

        /// <summary>
        /// Uses Time.deltaTime, so the guild timer stops while timeScale is 0. Once it passes 30
        /// seconds, EndGuildBossFight clears m_FightingGuildBoss, so the fight ends only once.
        /// </summary>
        public void Update()
        {
            if (m_FightingGuildBoss)
            {
                guildBossFightTime += Time.deltaTime;
                if (guildBossFightTime > 30f)
                {
                    EndGuildBossFight();
                }
            }
        }

        public void PauseGame()
        {
            GamePaused = true;
            // A timeScale of 0 freezes scaled time, and with it the guild boss timer in Update.
            Time.timeScale = 0;
        }

        public void ResumeGame()
        {
            GamePaused = false;
            Time.timeScale = 1;
        }

        public void OnChatRoomShow()
        {
            HeroCamera.Instance.OnChatRoomShow();
        }

        public void OnChatRoomClose()
        {
            HeroCamera.Instance.OnChatRoomClose();
        }

        public void StopHeroAI()
        {
            foreach (var hero in RoleManager.Instance.AllHero())
            {
                hero.StopAI();
            }
        }

        public void StartHeroAI()
        {
            foreach (var hero in RoleManager.Instance.AllHero())
            {
                hero.StartAI();
            }
        }

		public void StopMonsterAI()
		{
			foreach (var monster in RoleManager.Instance.Monsters())
			{
				monster.StopAI();
			}
		}

		public void StartMonsterAI()
		{
			foreach (var monster in RoleManager.Instance.Monsters())
			{
				monster.StartAI();
			}
		}

        /// <summary>
        /// Skills are always triggered on RoleManager's Me role.
        /// </summary>
        public void UseHeroSkill(RoleSkillData sd)
        {
            RoleManager.Instance.Me.TriggerSkill(sd);
        }

        /// <summary>
        /// Monsters are copied before recycling, for the same reason as in ResetGame.
        /// </summary>
        public void ClearAllMonsters()
        {
            List<Monster> ll = new List<Monster>();
            foreach (Monster m in RoleManager.Instance.Monsters())
            {
                ll.Add(m);
            }

            foreach (Monster monster in ll)
            {
                monster.Recycle();
            }
        }
        #endregion

        #region Boss战
        /// <summary>
        /// Unlike the other starts, this one also refuses while a normal boss is already being
        /// fought.
        /// </summary>
        public void StartBossFight()
        {
            if (m_FightingBoss || m_PendingBoss)
            {
                return;
            }
            
            m_PendingBoss = true;
            ShowBossIntroFlag = true;
            Singleton<StageDataEventManager>.Instance.OnValueChange(null, null, "PrepareForBoss");
            RemoveCurrentGhost();
        }

        public void StartDungeonBossFight()
        {
            if (m_PendingDungeonBoss)
            {
                return;
            }
            
            m_PendingDungeonBoss = true;
            ShowBossIntroFlag = true;
            Singleton<StageDataEventManager>.Instance.OnValueChange(null, null, "PrepareForDungeonBoss");
            RemoveCurrentGhost();
        }

		public void StartPVPFight()
		{
			if (m_PendingPVPEnemey)
			{
				return;
			}

			m_PendingPVPEnemey = true;
			ShowBossIntroFlag = true;
			Singleton<StageDataEventManager>.Instance.OnValueChange(null, null, "PrepareForPVPBoss");
			RemoveCurrentGhost();
		}

        /// <summary>
        /// With isLast, the stage is also marked to exit the secret area.
        /// </summary>
        public void StartSecretBossFight(bool isLast = false)
        {
            if (m_PendingSecretBoss)
            {
                return;
            }

            m_PendingSecretBoss = true;
            ShowBossIntroFlag = true;
            if(isLast)
            {
                m_PendingExitSecrect = true;
            }
            Singleton<StageDataEventManager>.Instance.OnValueChange(null, null, "PrepareForSecretBoss");
            RemoveCurrentGhost();
        }

        public void StartGuildBossFight()
        {
            if (m_PendingGuildBoss)
            {
                return;
            }
            // The timer is reset before the fight is flagged, so the countdown starts from 30.
            guildBossFightTime = 0f;
            m_PendingGuildBoss = true;
            ShowBossIntroFlag = true;
            Singleton<StageDataEventManager>.Instance.OnValueChange(null, null, "PrepareForGuildBoss");
            RemoveCurrentGhost();
        }

        /// <summary>
        /// Remaining guild fight time, for example 30 − 12.5 = 17.5. After the fight ends the timer
        /// stops, so the value stays at or just below zero until the next start.
        /// </summary>
        public float GuildBossFightCountDown
        {
            get
            {
                return 30f - guildBossFightTime;
            }
        }
        #endregion
        /// <summary>
        /// Changes visuals, then raises the stage-clear event that matches the secret or normal
        /// stage type.
        /// </summary>
        public void SwitchVisualScene()
        {
            VisualSceneMgr.Instance.RandomVisualScene();
            if(CurrentStageType == StageType.Secret)
            {
                Singleton<StageDataEventManager>.Instance.OnValueChange(null, null, "SwitchSceneOnSecretStageClear");
            }
            else
            {
                Singleton<StageDataEventManager>.Instance.OnValueChange(null, null, "SwitchSceneOnStageClear");
            }
            
        }

        /// <summary>
        /// Each pet's offset to its target is recorded before the hero moves and applied again
        /// afterwards. Example: a pet at (2,0,1) next to a hero at (0,0,0) keeps the offset
        /// (2,0,1), so after the hero moves to (10,0,5) the pet lands at (12,0,6).
        /// </summary>
        public void SwitchSceneOnHeroDead()
        {
            ClearAllMonsters();
            Vector3 bornPoint = MoveAPI.GetBornPointByRandomRoom();
            
            foreach (var pet in RoleManager.Instance.MainHero().Pets.Values)
            {
                pet.OffsetToMaster = pet.transform.position - pet.TargetRoleCpt.transform.position;
            }

            RoleManager.Instance.MainHero().transform.position = bornPoint;
            
            foreach (var pet in RoleManager.Instance.MainHero().Pets.Values)
            {
                pet.transform.position = pet.TargetRoleCpt.transform.position + pet.OffsetToMaster;
            }
            
            // Raises the stage-clear event first, then the hero-dead event.
            SwitchVisualScene();
            Singleton<StageDataEventManager>.Instance.OnValueChange(null, null, "SwitchSceneOnHeroDead");
        }

        /// <summary>
        /// Same move as on death, but only the hero is repositioned, and only the stage-clear event
        /// is raised.
        /// </summary>
        public void SwitchSceneOnHeroRevive()
        {
            ClearAllMonsters();
            Vector3 bornPoint = MoveAPI.GetBornPointByRandomRoom();
            RoleManager.Instance.MainHero().transform.position = bornPoint;
            SwitchVisualScene();
        }

        /// <summary>
        /// Requires currentGuildBossRoleCpt, which OnEnemyBorn's guild branch assigns. Both sides
        /// stop attacking.
        /// </summary>
        private void EndGuildBossFight()
        {
            m_FightingGuildBoss = false;
            currentGuildBossRoleCpt.GetComponent<SkillAICpt>().enabled = false;
            currentGuildBossRoleCpt.AttackOff();
            RoleManager.Instance.MyHero().AttackOff();
            RoleManager.Instance.MyHero().EndGuildBossFight();
        }

        public void OnGotoNextRoom()
        {

        }

        public void OnEnemyBorn()
        {
            // In a secret stage, a pending secret boss wins; otherwise a secret monster group
            // spawns.
            if(CurrentStageType == StageType.Secret)
            {
                if(m_PendingSecretBoss)
                {
                    Singleton<StageDataEventManager>.Instance.OnValueChange(null, null, "CreateSecretBoss");
                    GenEnemyes(RoleManagerLogic.GiveMeSecretBoss(), isBoss:true);  
                    m_PendingSecretBoss = false;
                    m_FightingSecretBoss = true;

                    MonoSingleton<BGMManager>.Instance.StartABossBGM();

                    // Skill cooldowns are refreshed when the secret boss appears.
                    Singleton<RoleSkillAndTalentManager>.Instance.RefreshHeroSkillCD();
                }
                else 
                {
                    GenEnemyes(RoleManagerLogic.GiveMeSomeSecretMonster());
                    m_FightingSecretMonsterGroup = true;
                    Singleton<StageDataEventManager>.Instance.OnValueChange(null, null, "CreateSecretCommonMonster");
                }
            }
            else
            {
				// Checked in order: ghost fight, ghost defence, dungeon boss, PVP, guild boss,
				// normal boss, then a common wave. Only the first pending match spawns on each
				// call.
				if (m_PendingGhostEnemey && m_PendingBossCountDown < 1)

				{
					List<IRoleBehaviorData> roleBehaviorData = new List<IRoleBehaviorData>();
					// The invade hero info is wrapped as role data and spawned as a boss under
					// that user's hero name.
					roleBehaviorData.Add(new RoleData(Singleton<InvadeDataManager>.Instance.CurInvadeHeroInfo));
					var mon = GenEnemyes(roleBehaviorData, Singleton<InvadeDataManager>.Instance.CurInvadeHeroInfo.UserHeroName, isBoss: true);
					mon[0].GetComponent<FashionCpt>().SetFashion(FashionManager.Instance.GetFashionCptData(Singleton<InvadeDataManager>.Instance.CurInvadeHeroInfo), 0);
					// The ghost gets the PVPExtraHP buff and is then restored through
					// TriggerRestoreToFull before its pets spawn.
					MonoSingleton<RoleBuffManager>.Instance.AddABuff(mon[0], mon[0], RoleBuffEffect.PVPExtraHP, false, 0, 1, 0);
					MonoSingleton<RoleBuffManager>.Instance.TriggerRestoreToFull(mon[0], 0.3f);
					mon[0].InitializePets();
					m_PendingGhostEnemey = false;
					m_InvadingGhostEnemey = true;
					m_PendingBossCountDown = 0;


				}
				else if (m_PendingInvadingGhostEnemey && m_PendingBossCountDown < 1)
				{
					List<IRoleBehaviorData> roleBehaviorData = new List<IRoleBehaviorData>();
					roleBehaviorData.Add(new RoleData(Singleton<InvadeDataManager>.Instance.CurInvaderHeroInfo));
					var mon = GenEnemyes(roleBehaviorData, Singleton<InvadeDataManager>.Instance.CurInvaderHeroInfo.UserHeroName, isBoss: true);
					mon[0].GetComponent<FashionCpt>().SetFashion(FashionManager.Instance.GetFashionCptData(Singleton<InvadeDataManager>.Instance.CurInvaderHeroInfo), 0);
					MonoSingleton<RoleBuffManager>.Instance.AddABuff(mon[0], mon[0], RoleBuffEffect.PVPExtraHP, false, 0, 1, 0);
					MonoSingleton<RoleBuffManager>.Instance.TriggerRestoreToFull(mon[0], 0.3f);
					mon[0].InitializePets();
					m_PendingInvadingGhostEnemey = false;
					m_DefendingGhostEnemey = true;
					m_PendingBossCountDown = 0;

				}
				else if (m_PendingDungeonBoss && m_PendingBossCountDown < 1)
                {
                    // Unlike the other special branches, this one does not reset
                    // m_PendingBossCountDown.
                    GenEnemyes(RoleManagerLogic.GiveMeDungeonBoss(), isBoss:true);
                    m_PendingDungeonBoss = false;
                    m_FightingDungeonBoss = true;
                }
				else if (m_PendingPVPEnemey && m_PendingBossCountDown < 1)
				{
					var mon = GenEnemyes(RoleManagerLogic.GiveMePVPEnemey(), Singleton<PvpManager>.Instance.CurrentOpponent.UserHeroName, isBoss:true);
					mon[0].GetComponent<FashionCpt>().SetFashion(FashionManager.Instance.GetFashionCptData(Singleton<PvpManager>.Instance.CurrentOpponent), 0);
					// The sixth buff argument, 1 in the ghost branches, becomes 1 plus
					// PVPDefenceHPBonus here. Example: a bonus of 0.5 gives 1.5.
					MonoSingleton<RoleBuffManager>.Instance.AddABuff(mon[0], mon[0], RoleBuffEffect.PVPExtraHP, false, 0, 1 + Singleton<CommonData>.Instance.PVPDefenceHPBonus, 0);
					MonoSingleton<RoleBuffManager>.Instance.TriggerRestoreToFull(mon[0], 0.3f);
					mon[0].InitializePets();
					m_PendingPVPEnemey = false;
					m_FightingPVPEnemey = true;
					m_PendingBossCountDown = 0;

				}
                else if (m_PendingGuildBoss && m_PendingBossCountDown < 1)
                {
                    var mon = GenEnemyes(RoleManagerLogic.GiveMeGuildBoss(), isBoss:true);
                    mon[0].GetComponent<FashionCpt>().SetFashion(FashionManager.Instance.GetFashionCptData(Singleton<GuildDataManager>.Instance.CurSelectGuildBoss), 1);
                    int bossLevel = Singleton<GuildDataManager>.Instance.CurSelectGuildBoss.LevelID;
                    // LevelID is used 1-based: level 3 reads list element 2. Its HPRemain becomes
                    // the boss's CurHPRatio, so the boss starts at the guild's remaining health.
                    float bossHp = Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.BossInfo.GuildBossDataList[bossLevel-1].HPRemain;
                    mon[0].RoleData.CurHPRatio = bossHp;
                    m_PendingGuildBoss = false;
                    m_FightingGuildBoss = true;
                    m_PendingBossCountDown = 0;
                    // Kept for EndGuildBossFight when the 30-second timer runs out.
                    currentGuildBossRoleCpt = mon[0];
				}
                else if(m_PendingBoss && m_PendingBossCountDown < 1)
                {
                        var mon = GenEnemyes(RoleManagerLogic.GiveMeBoss(), isBoss:true);
                    // Logs boss stats at error level. Max HP is MaxHP × CurMaxHPRatio ×
                    // GameModeMaxHPRatio, for example 1000 × 1.5 × 2 = 3000, and the attack value
                    // logged depends on the damage type.
                    Debug.LogError("Boss" + mon[0].gameObject.name + " MaxHP = " + (mon[0].RoleData.Mydata.MaxHP * mon[0].RoleData.CurMaxHPRatio * mon[0].RoleData.GameModeMaxHPRatio));
                    if (mon[0].RoleData.Mydata.DamageType == DamageType.MagicDamage)
                    {
                       Debug.LogError("Boss" + mon[0].gameObject.name + " Atk = " + (mon[0].RoleData.CurrentMagAttack));
                    }
                    else
                    {
                        Debug.LogError("Boss" + mon[0].gameObject.name + " Atk = " + (mon[0].RoleData.CurrentPhyAttack));

                    }
                    Debug.LogError("Boss" + mon[0].gameObject.name + " AtkInterval = " + (mon[0].RoleBehaviorData.AttackInterval));
                    Debug.LogError("Boss" + mon[0].gameObject.name + " AtkType = " + (mon[0].RoleData.Mydata.DamageType));
                    Debug.LogError("Boss" + mon[0].gameObject.name + " Armour = " + (mon[0].RoleData.Mydata.Armour));
                    Debug.LogError("Boss" + mon[0].gameObject.name + " MagicRes = " + (mon[0].RoleData.Mydata.MagicRes));
                    m_PendingBoss = false;
                    m_FightingBoss = true;
                    m_PendingBossCountDown = 0;
                }
                else
                {
                    // Above stage 8, Random.Range(0,100) returns an integer from 0 to 99, so a
                    // GoldExpMonsterBornRatio of 15 gives a 15% chance. When it hits, coin and exp
                    // monsters are then equally likely.
                    if(User.Me.CurHero.CurMaxStage > 8
                        && UnityEngine.Random.Range(0,100) < MonoSingleton<UniData>.Instance.GoldExpMonsterBornRatio)
                    {
                        if(UnityEngine.Random.Range(0,2) == 0)
                        {
                            GenEnemyes(RoleManagerLogic.GiveMeCoinMonster());
                        }
                        else
                        {
                            GenEnemyes(RoleManagerLogic.GiveMeExpMonster());
                        }
                    }
                    else
                    {
                        GenEnemyes(RoleManagerLogic.GiveMeSomeMonster());
                    }           
                    Singleton<StageDataEventManager>.Instance.OnValueChange(null, null, "CreateCommonMonster");
                    m_FightingMonsterGroup = true;
                    // Each common wave counts down towards a pending special spawn.
                    m_PendingBossCountDown -= 1;
                }
            }
            m_PendingEnemyBorn = false;
        }

        /// <summary>
        /// Ranged roles (ShootRange &gt; 0) fill the farthest slots from the end inward, and melee
        /// roles fill upward from index Count − count, so together they use exactly the count
        /// farthest positions without overlap. Example: 6 positions with roles melee, ranged, melee
        /// get indices 3, 5 and 4. The owner name is applied only to monsters flagged IsBoss.
        /// </summary>
        private List<RoleCpt> GenEnemyes(List<IRoleBehaviorData> roles, string owerName = "", bool isBoss = false)
        {
            // The shared EnemyPosList is sorted in place and returned as the same list.
            List<Vector3> list = SortDistance(EnemyPosList, RoleManager.Instance.MainHero());
            int normal = 0;
            int ranger = 0;
            var count = roles.Count;
            var ll = new List<RoleCpt>();
            for (int i = 0;i<roles.Count;i++)
            {
                IRoleBehaviorData roleRoleBehaviorData = roles[i];
                GameObject go = RoleManager.Instance.CreateRole(roleRoleBehaviorData, isBoss);
                if(roleRoleBehaviorData.ShootRange > 0)
                {
                    Vector3 bornPoint = list[list.Count - 1 - ranger];
                    go.transform.position = bornPoint;
                    ranger++;
                }
                else
                {
                    Vector3 bornPoint = list[normal + (list.Count - count)];
                    go.transform.position = bornPoint; 
                    normal++;
                }
                
                var monster = go.GetComponent<Monster>();
                monster.LookAtHero();
                if (monster.IsBoss)
                {
                    monster.OwnerName = owerName;
                    monster.UpdateOwerName();
                }

                if (isBoss)
                {
                    // Boss spawns get their pets here.
                    go.GetComponent<RoleCpt>().InitializePets();
                }
                ll.Add(monster);
            }

            return ll;
        }

        /// <summary>
        /// Sorts in ascending order of squared distance, which avoids square roots without changing
        /// the order. List.Sort is not stable, so equally distant points may end up in any order.
        /// </summary>
        private List<Vector3> SortDistance(List<Vector3> posList, RoleCpt role)
        {
            posList.Sort((Vector3 first, Vector3 next) =>
            { 
                if ((first - role.transform.position).sqrMagnitude > (next - role.transform.position).sqrMagnitude)
                {
                    return 1;
                }
                else if ((first - role.transform.position).sqrMagnitude < (next - role.transform.position).sqrMagnitude)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
                 
            });
            return posList;
        }
        #endregion
    }
}
