/*
 * Holds the current battle state and turns stage value-change events into it.
 * UIResponceOnValueChange receives string keys from StageDataEventManager, sets CurStageState,
 * re-raises a StageStateEvent whose key sometimes differs from the incoming one, and logs a
 * user-behavior entry through ServerManager. PVP, invade and guild-boss fights also add a buff
 * when they start and remove it when they end. Clear and hero-death keys return to Normal only
 * when the state is not one of the six preparation states, so a pending preparation survives them.
 * StageManager reads CurStageState to decide whether kills count.
 */
namespace IxdeZo.Data
{
    using FensaVel;
    using UnityEngine;
    using XLua;

    [LuaCallCSharp, Hotfix]
    public class StageStateManager : Singleton<StageStateManager>, IValueChangeEventListener
    {
        /// <summary>
        /// True for the six preparation states. PrepairForQuitSecret is not among them, so clear
        /// keys still reset it to Normal.
        /// </summary>
        public bool IsInPrepareStage
        {
            get
            {
                return ((((this.CurStageState == StageState.PrepairForBoss) || (this.CurStageState == StageState.PrepairForDungeonBoss)) || ((this.CurStageState == StageState.PrepairForEnterSecret) || (this.CurStageState == StageState.PrepairForInvade))) || ((this.CurStageState == StageState.PrepairForPVPBoss) || (this.CurStageState == StageState.PrepaireForGuildBoss)));
            }
        }

        public override void InitNewHeroData()
        {
            this.CurStageState = StageState.Normal;
        }

        public event StageStateEventHandler StageStateEvent;

        /// <summary>
        /// The null check means raising the event with no subscribers does nothing.
        /// </summary>
        public void InvokeStageStateEvent(string key)
        {
            if (this.StageStateEvent != null)
            {
                this.StageStateEvent(key);
            }
        }

        /// <summary>
        /// Set only inside this class: by InitNewHeroData, Refresh and the event handler.
        /// </summary>
        public StageState CurStageState { get; private set; }

        public override void InitEventListener()
        {
            // Listens only to StageDataEventManager, the same source StageManager subscribes to.
            this.Register(Singleton<StageDataEventManager>.Instance);
        }

        /// <summary>
        /// Forces Normal whatever the current state is, without raising StageStateEvent.
        /// </summary>
        public void Refresh()
        {
            this.CurStageState = StageState.Normal;
        }

        /// <summary>
        /// Register and UnRegister must be given the same source; a delegate built from the same
        /// method on the same instance removes the earlier subscription.
        /// </summary>
        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += new ValueChangeDelete(this.UIResponceOnValueChange);
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= new ValueChangeDelete(this.UIResponceOnValueChange);
        }

        /// <summary>
        /// Each key is tested by its own if, but the keys are all different, so each call takes at
        /// most one branch; an unknown key changes nothing.
        /// </summary>
        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            if (key == "PrepareForBoss")
            {
                // The state is set before the event is raised, so listeners that read
                // CurStageState already see the new value.
                this.CurStageState = StageState.PrepairForBoss;
                this.InvokeStageStateEvent("PrepareForBoss");
                MonoSingleton<ServerManager>.Instance.UserBehavior("战斗事件", "准备挑战普通关卡" + User.Me.CurHero.CurMaxStage.ToString());
            }
            if(key == "PrepareForDungeonBoss")
            {
                this.CurStageState = StageState.PrepairForDungeonBoss;
                this.InvokeStageStateEvent("PrepareForDungeonBoss");
                // Reads DungeonManager.CurSelect, so a dungeon must be selected first; DungeonId 3
                // with LevelId 2 is logged as 3.2.
                string dungeon = string.Format("{0}.{1}", Singleton<DungeonManager>.Instance.CurSelect.DungeonId.ToString(), Singleton<DungeonManager>.Instance.CurSelect.LevelId.ToString());
                MonoSingleton<ServerManager>.Instance.UserBehavior("战斗事件", "准备挑战地牢" + dungeon);
            }
            if (key == "PrepareForPVPBoss")
            {
                this.CurStageState = StageState.PrepairForPVPBoss;
                this.InvokeStageStateEvent("PrepareForPVPBoss");
                MonoSingleton<ServerManager>.Instance.UserBehavior("战斗事件", "准备挑战竞技场对手");
            }
            if (key == "CreateBoss")
            {
                // Analytics records the level start with CurMaxStage, the stage StageManager
                // loaded as current.
                DataAnalysisManager.SharedInstance.OnLevelBegin((int)User.Me.CurHero.CurMaxStage);
                this.CurStageState = StageState.ChallengeBoss;
                // The outgoing key is ChallengeBoss, not CreateBoss, so listeners must use the
                // outgoing names.
                this.InvokeStageStateEvent("ChallengeBoss");
                MonoSingleton<ServerManager>.Instance.UserBehavior("战斗事件", "开始挑战普通关卡" + User.Me.CurHero.CurMaxStage.ToString());
            }
            if (key == "CreateDungeonBoss")
            {
                this.CurStageState = StageState.ChallengeDungeonBoss;
                this.InvokeStageStateEvent("ChallengeDungeonBoss");
                string dungeon = string.Format("{0}.{1}", Singleton<DungeonManager>.Instance.CurSelect.DungeonId.ToString(), Singleton<DungeonManager>.Instance.CurSelect.LevelId.ToString());
                DataAnalysisManager.SharedInstance.OnDungeonBegin(dungeon);
                MonoSingleton<ServerManager>.Instance.UserBehavior("战斗事件", "开始挑战地牢" + dungeon);
            }
            if (key == "CreatePVPBoss")
            {
                // The PVP HP buff is applied before the state changes and is removed on PvpClear.
                Singleton<RoleSkillAndTalentManager>.Instance.DealPVPHPBuff();
                this.CurStageState = StageState.ChallengePVPBoss;
                DataAnalysisManager.SharedInstance.OnPVPBegin();
                this.InvokeStageStateEvent("ChallengePVPBoss");
                MonoSingleton<ServerManager>.Instance.UserBehavior("战斗事件", "开始挑战竞技场对手");
            }
            if (key == "PrepareEnterSecret")
            {
                this.CurStageState = StageState.PrepairForEnterSecret;
                this.InvokeStageStateEvent("PrepareForEnterSecret");
                // Reads SecretStageManager.CurrentSecretInfo, which must be set before any secret
                // key arrives; the text combines the secret title and the current layer.
                string secretTitle = string.Format("{0}第{1}层", Singleton<SecretStageManager>.Instance.CurrentSecretInfo.SecretTitle, Singleton<SecretStageManager>.Instance.CurrentSecretInfo.CurrentLayer.ToString());
                MonoSingleton<ServerManager>.Instance.UserBehavior("战斗事件", "准备进入秘境" + secretTitle);
            }
            if (key == "EnterSecret")
            {
                this.CurStageState = StageState.ChallengeSecret;
                this.InvokeStageStateEvent("EnterSecret");
                string secretTitle = string.Format("{0}第{1}层", Singleton<SecretStageManager>.Instance.CurrentSecretInfo.SecretTitle, Singleton<SecretStageManager>.Instance.CurrentSecretInfo.CurrentLayer.ToString());
                MonoSingleton<ServerManager>.Instance.UserBehavior("战斗事件", "进入秘境" + secretTitle);
            }
            // Secret-boss preparation reuses ChallengeSecret, so IsInPrepareStage stays false
            // during it.
            if (key == "PrepareForSecretBoss")
            {
                this.CurStageState = StageState.ChallengeSecret;
                this.InvokeStageStateEvent("PrepareForSecretBoss");
                string secretTitle = string.Format("{0}第{1}层", Singleton<SecretStageManager>.Instance.CurrentSecretInfo.SecretTitle, Singleton<SecretStageManager>.Instance.CurrentSecretInfo.CurrentLayer.ToString());
                MonoSingleton<ServerManager>.Instance.UserBehavior("战斗事件", "准备挑战秘境" + secretTitle + "bossId" + Singleton<SecretStageManager>.Instance.CurrentSecretInfo.CurrentBossID.ToString());
            }
            if (key == "CreateSecretBoss")
            {
                this.CurStageState = StageState.ChallengeSecret;
                this.InvokeStageStateEvent("ChallengeSecretBoss");

                string secretTitle = string.Format("{0}第{1}层", Singleton<SecretStageManager>.Instance.CurrentSecretInfo.SecretTitle, Singleton<SecretStageManager>.Instance.CurrentSecretInfo.CurrentLayer.ToString());
                MonoSingleton<ServerManager>.Instance.UserBehavior("战斗事件", "开始挑战秘境" + secretTitle + "bossId" + Singleton<SecretStageManager>.Instance.CurrentSecretInfo.CurrentBossID.ToString());
            }
            // Keeps a preparation state in place: a hero dying in PrepairForBoss stays in
            // PrepairForBoss, while one dying in ChallengeBoss goes back to Normal.
            if (key == "SwitchSceneOnHeroDead")
            {
                if (!this.IsInPrepareStage)
                {
                    this.CurStageState = StageState.Normal;
                }
                this.InvokeStageStateEvent("SwitchSceneOnHeroDead");
                MonoSingleton<ServerManager>.Instance.UserBehavior("战斗事件", "英雄死亡");
            }
            // StageManager raises this key from OnStageClear on the same source and also resets
            // its kill count on it.
            if (key == "StageClear")
            {
                if (!this.IsInPrepareStage)
                {
                    this.CurStageState = StageState.Normal;
                }
                this.InvokeStageStateEvent("StageClear");
                MonoSingleton<ServerManager>.Instance.UserBehavior("战斗事件", "挑战普通关卡" + User.Me.CurHero.CurMaxStage.ToString() + "成功");
            }
            if(key=="DungeonStageClear")
            {
                if (!this.IsInPrepareStage)
                {
                    this.CurStageState = StageState.Normal;
                }
                this.InvokeStageStateEvent("DungeonStageClear");
                string dungeon = string.Format("{0}.{1}", Singleton<DungeonManager>.Instance.CurSelect.DungeonId.ToString(), Singleton<DungeonManager>.Instance.CurSelect.LevelId.ToString());
                MonoSingleton<ServerManager>.Instance.UserBehavior("战斗事件", "挑战地牢" + dungeon + "成功");
                    }
            // Cancels the PVP HP buff even when the state stays in a preparation state.
            if (key == "PvpClear")
            {
                Singleton<RoleSkillAndTalentManager>.Instance.CancelPVPHPBuff();
                if (!this.IsInPrepareStage)
                {
                    this.CurStageState = StageState.Normal;
                }
                this.InvokeStageStateEvent("PvpStageClear");
                MonoSingleton<ServerManager>.Instance.UserBehavior("战斗事件", "挑战竞技场对手成功");
            }
            if (key == "PrepareQuitSecret")
            {

                this.CurStageState = StageState.PrepairForQuitSecret;
                this.InvokeStageStateEvent("PrepareQuitSecret");
                MonoSingleton<ServerManager>.Instance.UserBehavior("战斗事件", "准备退出秘境");
            }
            // ExitSecret runs before the state goes to Normal. Unlike the clear keys, quitting
            // resets the state even from a preparation state.
            if ((key == "QuitSecret") || (key == "QuitSecretOnDead"))
            {


                IxdeZo.Utils.Singleton<IxdeZo.Stage.StageShell>.Instance.ExitSecret();
                this.CurStageState = StageState.Normal;
                this.InvokeStageStateEvent("QuitSecret");
                MonoSingleton<ServerManager>.Instance.UserBehavior("战斗事件", "退出秘境");
            }
            // Raised without a log entry, unlike the other clear keys.
            if (key == "SwitchSceneOnStageClear")
            {
                if (!this.IsInPrepareStage)
                {
                    this.CurStageState = StageState.Normal;
                }
                this.InvokeStageStateEvent("SwitchSceneOnStageClear");
            }
            // Both invade preparation keys lead to the same state and outgoing event; they differ
            // only in the logged text.
            if(key == "PrepareForGhostEnemey")
            {
                this.CurStageState = StageState.PrepairForInvade;
                this.InvokeStageStateEvent("PrepareInvade");
                MonoSingleton<ServerManager>.Instance.UserBehavior("战斗事件", "准备入侵别的玩家");
            }
            if (key == "PrepareForInvadingGhostEnemey")
            {
                this.CurStageState = StageState.PrepairForInvade;
                this.InvokeStageStateEvent("PrepareInvade");
                MonoSingleton<ServerManager>.Instance.UserBehavior("战斗事件", "准备被别的玩家入侵");
            }
            // Attack and defence fights share ChallengeInvade and the PVP HP buff, which is
            // cancelled on both DefeatInvadeEnemey and LoseInvade.
            if (key == "CreateGhostBoss")
            {
                this.CurStageState = StageState.ChallengeInvade;
                Singleton<RoleSkillAndTalentManager>.Instance.DealPVPHPBuff();
                this.InvokeStageStateEvent("StartInvadeFight");
                MonoSingleton<ServerManager>.Instance.UserBehavior("战斗事件", "开始入侵战斗");
            }
            if (key == "CreateInvadingGhostBoss")
            {
                this.CurStageState = StageState.ChallengeInvade;
                Singleton<RoleSkillAndTalentManager>.Instance.DealPVPHPBuff();
                this.InvokeStageStateEvent("StartInvadeFight");
                MonoSingleton<ServerManager>.Instance.UserBehavior("战斗事件", "开始防御战斗");
            }
            // Always returns to Normal, even from a preparation state.
            if (key == "DefeatInvadeEnemey")
            {
                Singleton<RoleSkillAndTalentManager>.Instance.CancelPVPHPBuff();
                this.CurStageState = StageState.Normal;
                this.InvokeStageStateEvent("InvadeFightEnd");

                MonoSingleton<ServerManager>.Instance.UserBehavior("战斗事件", "入侵或防御战斗成功");
            }
            // A lost invade removes the buff but leaves CurStageState unchanged.
            if (key == "LoseInvade")
            {
                Singleton<RoleSkillAndTalentManager>.Instance.CancelPVPHPBuff();
                MonoSingleton<ServerManager>.Instance.UserBehavior("战斗事件", "入侵或防御战斗失败");
            }
            // Reports failure and notifies listeners but leaves the state as it was; StageManager,
            // subscribed to the same source, also reacts to this key.
            if (key == "StageFail")
            {
                DataAnalysisManager.SharedInstance.OnLevelFailed((int)User.Me.CurHero.CurMaxStage);
                this.InvokeStageStateEvent("StageFail");
                MonoSingleton<ServerManager>.Instance.UserBehavior("战斗事件", "挑战普通关卡" + User.Me.CurHero.CurMaxStage.ToString() + "失败");
            }

            // Changes no state; it reports to analytics and the server using the same dungeon text
            // as the success branch.
            if (key == "DungeonFail")
            {
                string dungeon = string.Format("{0}.{1}", Singleton<DungeonManager>.Instance.CurSelect.DungeonId.ToString(), Singleton<DungeonManager>.Instance.CurSelect.LevelId.ToString());
                DataAnalysisManager.SharedInstance.OnDungeonFailed(dungeon);
                MonoSingleton<ServerManager>.Instance.UserBehavior("战斗事件", "挑战地牢" + dungeon + "失败");
            }
            // Guild-boss preparation counts for IsInPrepareStage, and this branch writes no log.
            if (key == "PrepareForGuildBoss")
            {
                this.CurStageState = StageState.PrepaireForGuildBoss;
                this.InvokeStageStateEvent("PrepareForGuildBoss");
            }
            if (key == "CreateGuildBoss")
            {
                // The encourage buff is given the guild boss's EncourageCount and is cancelled on
                // GuildBossClear.
                Singleton<RoleSkillAndTalentManager>.Instance.DealEncourageBuff(Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.BossInfo.EncourageCount);
                this.CurStageState = StageState.ChallengeGuildBoss;
                this.InvokeStageStateEvent("ChallengeGuildBoss");
                MonoSingleton<ServerManager>.Instance.UserBehavior("战斗事件", "开始公会首领");
            }
            // Cancels the encourage buff, then returns to Normal unless a preparation state is
            // active.
            if (key == "GuildBossClear")
            {
                Singleton<RoleSkillAndTalentManager>.Instance.CancelEncourageBuff();
                if (!this.IsInPrepareStage)
                {
                    this.CurStageState = StageState.Normal;
                }
                this.InvokeStageStateEvent("GuildBossClear");
                MonoSingleton<ServerManager>.Instance.UserBehavior("战斗事件", "挑战公会BOSS成功");
            }
        }
        /// <summary>
        /// Signature for StageStateEvent listeners, which receive only the outgoing key.
        /// </summary>
        public delegate void StageStateEventHandler(string key);
    }

}
