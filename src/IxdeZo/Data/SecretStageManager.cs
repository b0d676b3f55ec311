/*
 * Tracks one hero's progress through layered secret stages, with one TeamSecretInfo per team-stage
 * config entry. Server messages, login or refresh time events and stage-state events drive resets
 * and the choice of teammate. Fight results advance layers, roll bosses and grant rewards.
 * CurrentSecretInfo is the stage in play and LastTimeSecretInfo is a copy taken at the last reset,
 * which lets a new run start near the previous layer. InitLocalData must fill AllSecretInfoList
 * before Load or LoadFromServer, because both match saved entries to it by ID. Every change is
 * written locally and sent to the server through Save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XLua;
using LitJson;
using IxdeZo.Stage;
using IxdeZo.Utils;
using FensaVel.UI;
using FensaVel;
namespace IxdeZo.Data
{
    /// <summary>
    /// The XLua attributes let Lua scripts call these members and let xLua hotfix patch them.
    /// </summary>
    [LuaCallCSharp]
    [Hotfix(HotfixFlag.Stateless)]
    public class SecretStageManager : Singleton<SecretStageManager>
    {
        #region data
        //所有秘境挑战数据列表
        public List<TeamSecretInfo> AllSecretInfoList = new List<TeamSecretInfo>();
        /// <summary>
        /// A copy of CurrentSecretInfo taken by ResetSecretData. GoSecretFight compares its ID with
        /// the chosen stage, and JumpToLayer starts from its CurrentLayer.
        /// </summary>
        public TeamSecretInfo LastTimeSecretInfo = new TeamSecretInfo();
        /// <summary>
        /// An ID of 0 is tested as "no stage chosen". After Load or LoadFromServer this is the same
        /// object as the matching AllSecretInfoList entry, so layer changes show in both.
        /// </summary>
        public TeamSecretInfo CurrentSecretInfo = new TeamSecretInfo();
        //当前波次怪物
        public int CurrentMonsterWaves = 0;
        //是否可以进行刷新
        public bool IsResetAvailable = false;
        //答应的好友
        public FriendInfo MyTeammate = new FriendInfo();
        //答应的好友UUID
        string MyTeammateUUID;
        //当前队友
        public TeamPlayerInfo CurrentTeamMate;
        /// <summary>
        /// Set by JumpToLayer and run on the "EnterSecret" stage event. The action sets this field
        /// to null when it runs, so it fires once.
        /// </summary>
        public Action ShowJumpToReward;
        #endregion
        #region init
        /// <summary>
        /// Builds one TeamSecretInfo per entry of LocalData.TeamStageDataList, in the same order,
        /// after clearing any old entries.
        /// </summary>
        public override void InitLocalData()
        {
            AllSecretInfoList.Clear();
            for (int i = 0; i < LocalData.Instance.TeamStageDataList.Count; i++)
            {
                AllSecretInfoList.Add(new TeamSecretInfo(LocalData.Instance.TeamStageDataList[i]));
            }
        }

        /// <summary>
        /// Subscribes to the three inputs that change this state: server replies, login or refresh
        /// time events, and stage state changes.
        /// </summary>
        public override void InitEventListener()
        {
            ServerManager.Instance.OnServerMessageEvent += OnServerMessage;
            AccountManager.Instance.TimeRelateEvent += HandlerLoginOrRefresh;
            StageStateManager.Instance.StageStateEvent += HandleStageStateEvent;
        }
        /// <summary>
        /// Runs InitLocalData first so the list holds new objects rather than ones
        /// CurrentSecretInfo might still reference, then clears every per-hero field.
        /// </summary>
        public override void InitNewHeroData()
        {
            InitLocalData();
            LastTimeSecretInfo = new TeamSecretInfo();
            CurrentSecretInfo = new TeamSecretInfo();
            CurrentMonsterWaves = 0;
            IsResetAvailable = false;
            MyTeammate = new FriendInfo();
            MyTeammateUUID = string.Empty;
            CurrentTeamMate = null;
        }
        #endregion

        #region server stuff------------------------------------------------------------------------------------
        /// <summary>
        /// On "QuitSecret" it zeroes the wave counter and offers a friend request for the teammate
        /// if they are not already in the friend list. On "EnterSecret" it pays out any pending
        /// jump reward.
        /// </summary>
        void HandleStageStateEvent(string key)
        {
            //如果退出秘境先保存好状态
            if (key == "QuitSecret")
            {
                CurrentMonsterWaves = 0;
                FriendInfo myFriend = FriendsManager.Instance.FriendsList.Find((FriendInfo t) => t.UUID == MyTeammate.UUID);
                if (myFriend == null)
                {
                    MMUIManager.Instance.OpenWindow("FriendApplyPopup", MMUIHelper.Hash("friend", MyTeammate));
                }
            }
            if (key == "EnterSecret")
            {
                if (ShowJumpToReward != null)
                {
                    ShowJumpToReward();
                }
            }
        }
        /// <summary>
        /// "chooseTeammate" is the reply to StartChooseTeammate. "needRefreshCommonData" triggers
        /// the reset.
        /// </summary>
        public void OnServerMessage(string key, JsonData json)
        {
            if (key == "chooseTeammate")
            {
                HandlerChooseFriend(json);
            }
            if (key == "needRefreshCommonData")
            {
                ResetSecretData();
            }
        }
        //后台完成刷新
        public void ResetSecretData()
        {
            // A reset cannot run inside a secret stage, so it is only flagged and saved.
            // HandlerLoginOrRefresh calls back in while the flag is set, and each later call
            // repeats the deferral until the player is out of the stage.
            if (StageShell.Instance.CurrentStageType == global::IxdeZo.Stage.StageShell.StageType.Secret)
            {
                IsResetAvailable = true;
                UserDataEventManager.Instance.OnValueChange(null, null, "ResetSecret");
                Save();
                return;
            }
            // Taken before clearing so a later pick of the same stage can resume near this layer
            // through JumpToLayer.
            LastTimeSecretInfo=CurrentSecretInfo.GetCopy();

            foreach (var item in AllSecretInfoList)
            {
                item.ResetSecret();
            }
            IsResetAvailable = false;
            // ChooseSecret and GoSecretFight test CurrentSecretInfo.ID against 0 to detect this
            // emptied state, which lets any stage be picked again.
            CurrentSecretInfo = new TeamSecretInfo();
            UserDataEventManager.Instance.OnValueChange(null, null, "ResetSecret");
            Save();

        }
        #endregion

        #region 选择答应的队友
        /// <summary>
        /// A pending deferred reset wins over the event data. Otherwise the explicit LitJson cast
        /// expects "needRefreshCommonData" to be a boolean field.
        /// </summary>
        public void HandlerLoginOrRefresh(JsonData data)
        {
            if (IsResetAvailable)
            {
                ResetSecretData();
                return;
            }
            var isNeedRefresd = (bool)data["needRefreshCommonData"];
            if (isNeedRefresd)
            {
                ResetSecretData();
            }

        }
        public void SelectTeamMate(FriendInfo friend)
        {
            StartChooseTeammate(friend);
        }
        /// <summary>
        /// Does nothing for an empty UUID. The server's reply comes back through OnServerMessage as
        /// "chooseTeammate" and is handled by HandlerChooseFriend.
        /// </summary>
        void StartChooseTeammate(FriendInfo friend)
        {
            if (string.IsNullOrEmpty(friend.UUID))
            {
                return;
            }
            JsonData data = new JsonData();
            data["myUUID"] = User.Me.CurHero.HeroUUID;
            data["teammateUUID"] = friend.UUID;
            ServerManager.Instance.Send("chooseTeammate", data, "chooseTeammate");
        }
        void HandlerChooseFriend(JsonData data)
        {
            // isSuccess is read through its string form, so bool.Parse accepts "True" or "true"
            // from either a JSON boolean or a string.
            var isSuccess = bool.Parse(data["isSuccess"].ToString());
            if (isSuccess)
            {
                JsonData teammateData = data["teammate"];
                // Enum.Parse accepts either the enum name or its numeric text and throws on an
                // unknown value. The hero template for that type is copied, then overlaid with the
                // server data.
                HeroType Ht = (HeroType)Enum.Parse(typeof(HeroType), teammateData["HeroType"].ToString());
                TeamPlayerInfo tpf = new TeamPlayerInfo(HeroManager.Instance.HeroTypeDic[Ht].GetCopy());
                tpf.RefreshTeamData(teammateData);
                // These four values are used only to build a FriendInfo when the teammate is not
                // in the friend list.
                int upgradeLevel = int.Parse(teammateData["UpgradeLevel"].ToString());
                int cardType = int.Parse(teammateData["CardType"].ToString());
                int privilege = int.Parse(teammateData["Privilege"].ToString());
                int power = int.Parse(teammateData["Power"].ToString());
                //赋值信息------------------
                CurrentTeamMate = tpf;
                // Prefers the existing friend entry. Otherwise it creates an entry from the reply,
                // with DateTime.Now as its time value.
                MyTeammate = FriendsManager.Instance.FriendsList.Find((FriendInfo t) => t.UUID == CurrentTeamMate.HeroUUID);
                if (MyTeammate == null)
                {
                    MyTeammate = new FriendInfo(CurrentTeamMate.HeroUUID, CurrentTeamMate.UserHeroName, CurrentTeamMate.HeroType, power, (int)CurrentTeamMate.CurLevel, DateTime.Now, cardType, privilege, upgradeLevel);
                }
                // This UUID is what Load restores. ChooseSecret uses it to request the teammate
                // again after a reload.
                MyTeammateUUID = MyTeammate.UUID;
                UserDataEventManager.Instance.OnValueChange(null, null,"selectTeamMate");
            }
            else
            {
                // On failure the server's "error" text is shown as it is.
                MessageHelper.ShowShortMessage(data["error"].ToString());
            }
        }

        #endregion

        #region 选择秘境
        //选择秘境
        public void ChooseSecret(TeamSecretInfo secretStage)
        {
            // Only one stage can be in progress per reset. For example, with stage 3 in progress,
            // picking stage 5 shows a message naming stage 3 and stops; with current ID 0, any
            // stage passes.
            if (secretStage.ID != CurrentSecretInfo.ID && CurrentSecretInfo.ID != 0)
            {
                string tip = "今天只能继续挑战{0}哦！";
                tip = string.Format(tip, CurrentSecretInfo.SecretTitle);
                MessageHelper.ShowShortMessage(tip);
                return;
            }

            // Inside a secret stage, or while preparing to enter one, it only reopens the fight
            // window.
            if (StageShell.Instance.CurrentStageType == global::IxdeZo.Stage.StageShell.StageType.Secret || StageStateManager.Instance.CurStageState==StageState.PrepairForEnterSecret)
            {
                MMUIManager.Instance.OpenWindow("FightWindow");
                return;
            }
            // A restored UUID is looked up again among friends. The server request runs only when
            // MyTeammate has non-zero Power, the same test StartSecret uses to decide whether a
            // teammate exists.
            if (!string.IsNullOrEmpty(MyTeammateUUID))
            {
                var friend = FriendsManager.Instance.FriendsList.Find((FriendInfo t) => t.UUID == MyTeammateUUID);
                if (friend != null)
                {
                    MyTeammate = friend;
                }
                if (MyTeammate != null && MyTeammate.Power != 0)
                {
                    StartChooseTeammate(MyTeammate);
                }
            }
            // The popup receives the chosen stage under the key "SecretInfo".
            MMUIManager.Instance.OpenWindow("ChooseSecretPopup", MMUIHelper.Hash("SecretInfo", secretStage));
        }

        #endregion
        //开始秘境战斗
        public void GoSecretFight(TeamSecretInfo secretStage)
        {
            //要进入一个新的秘境
            if (CurrentSecretInfo.ID == 0)
            {
                //从未挑战过
                if (LastTimeSecretInfo.ID == 0)
                {
                    // No stage has been run since the hero data began, so the chosen stage starts
                    // at layer 1.
                    CurrentSecretInfo = secretStage;
                    SelectSecretFromBegin();
                }
                //和上次是同一种类秘境，切换层数
                else if (secretStage.ID == LastTimeSecretInfo.ID)
                {

                    // Same stage as before the reset: JumpToLayer drops a few layers below the
                    // last run instead of restarting at layer 1.
                    JumpToLayer(secretStage);
                }
                else
                {
                    // A different stage from last time always starts from layer 1.
                    CurrentSecretInfo = secretStage;
                    SelectSecretFromBegin();
                }
            }
            else//开始当前副本
            {
                // A stage already in progress restarts only if no boss has been rolled yet.
                // Otherwise its saved layer and boss are kept.
                if (CurrentSecretInfo.CurrentBossID == 0)
                {
                    SelectSecretFromBegin();
                }
                else
                {
                }
            }
        }
        //离开秘境
        public void PendingQuitSecret()
        {
            // Unlike QuitSecret, this leaves CurrentMonsterWaves as it is; the "QuitSecret" stage
            // event zeroes it later.
            StageShell.Instance.PendingExitSecret();
        }
        void JumpToLayer(TeamSecretInfo secret)
        {
            // Range with int arguments excludes the maximum, so the drop is 1 to 5. Example: last
            // layer 8 with a roll of 3 gives layer 5; last layer 3 with a roll of 4 gives -1,
            // which restarts at layer 1.
            var ran = UnityEngine.Random.Range(1, 6);
            var jumpLayer = LastTimeSecretInfo.CurrentLayer - ran;
            CurrentSecretInfo = secret;
            List<CommonRewardData> rewardList = new List<CommonRewardData>();
            if (jumpLayer <= 0)
            {
                SelectSecretFromBegin();
            }
            else
            {
                // This branch does not save; the save happens when ShowJumpToReward runs.
                CurrentSecretInfo.CurrentLayer = jumpLayer;
                //获取新的BOSSID
                GetRandomBossID(CurrentSecretInfo);
            }
            // The layer number is fixed into the text now, at jump time.
            string content = "亲爱的勇士：\r\n根据你昨天的战绩我们自动把你的挑战秘境的层数设置到了第{0}层";
            content = string.Format(content, CurrentSecretInfo.CurrentLayer.ToString());
            // The payout waits until the stage is actually entered. It then pays every layer below
            // the current one, saves, and shows the text, with the reward popup opening when that
            // text is confirmed.
            ShowJumpToReward = () =>
            {
                // The outer rewardList is replaced here, so the popup callback below shows this
                // computed list.
                rewardList = GetAllCommonReward(CurrentSecretInfo);
                if (rewardList != null && rewardList.Count > 0)
                {
                    rewardList.ForEach(item=>RewardHelper.GetReward(item));
                }
                Save();
                MessageHelper.ShowNormalText(content, "自动跳层", () =>
                {
                    RewardHelper.ShowCommonRewardPopup(rewardList, 0, 0);
                });
                ShowJumpToReward = null;
            };

        }

        public void QuitSecret()
        {
            CurrentMonsterWaves = 0;
            StageShell.Instance.ExitSecret();
        }

        //获取当前普通挑战奖励
        public List<CommonRewardData> GetCommonReward(TeamSecretInfo secret)
        {
            List<CommonRewardData> rewardCommonDataList = new List<CommonRewardData>();
            // One config row, matched by stage ID and current layer, supplies the gold, the item
            // drop and the card drops.
            var secretStageData = LocalData.Instance.SecretStageDataList.Find(t => t.ID == secret.ID && t.LayerID == secret.CurrentLayer);
            int commonNum = secretStageData.RewardGoldNum;
            //物品奖励
            rewardCommonDataList.Add(new CommonRewardData(CommonRewardType.Gold, commonNum));
            int itemId = secretStageData.RewardItemID;
            float itemChance = secretStageData.ItemChance;
            // The chance is a fraction turned into a whole percent, and the roll covers 0 to 99.
            // Example: ItemChance 0.35 gives 35, which hits on rolls 0 to 34; 1.0 always hits and
            // 0 never does.
            int itemInt = (int)(100 * itemChance);
            int itemRan = UnityEngine.Random.Range(0, 100);
            if (itemRan < itemInt)
            {
                int itemValueData = 1;
                // While the activity flag is on, the item count is 2 instead of 1.
                if (Singleton<EDActivityManager>.Instance.IsSecretRewardDouble)
                {
                    itemValueData = 2;
                }
                rewardCommonDataList.Add(new CommonRewardData(CommonRewardType.Item, ItemManager.Instance.AllItemDic[itemId], itemValueData));
            }
            //魔法卡
            if (secretStageData.Card1RandomID != 0)
            {
                // The two card drops are doubled during the activity and handed straight to
                // MagicCardManager. They are not added to the returned list, so the caller's popup
                // shows only gold and the item.
                CommonRewardData mag1 = PetDropManager.Instance.GetRandomDrop(secretStageData.Card1RandomID).TheReward.GetCopy();
                CommonRewardData mag2 = PetDropManager.Instance.GetRandomDrop(secretStageData.Card2RandomID).TheReward.GetCopy();
                if (Singleton<EDActivityManager>.Instance.IsSecretRewardDouble)
                {
                    mag1.Value = mag1.Value * 2;
                    mag2.Value = mag2.Value * 2;
                }
                MagicCardManager.Instance.GetNewMagicCard(new MagicCardInfo(mag1, mag2));
            }
            return rewardCommonDataList;

        }

        /// <summary>
        /// Uses the same percent roll as GetCommonReward but returns the item itself or null, with
        /// no doubling.
        /// </summary>
        ItemInfo GetRewardItem(SecretStageData data)
        {
            int itemId = data.RewardItemID;
            float itemChance = data.ItemChance;
            int itemInt = (int)(100 * itemChance);
            int itemRan = UnityEngine.Random.Range(0, 100);
            if (itemRan < itemInt)
            {
                return ItemManager.Instance.AllItemDic[itemId];
            }
            return null;
        }
        /// <summary>
        /// Covers every layer below CurrentLayer. For example, a jump to layer 5 pays layers 1 to
        /// 4, with gold summed into one entry, one item roll per layer, and card pairs granted
        /// immediately as a side effect.
        /// </summary>
        public List<CommonRewardData> GetAllCommonReward(TeamSecretInfo secret)
        {
            var stageData = LocalData.Instance.SecretStageDataList.FindAll(t => t.ID == secret.ID && t.LayerID < secret.CurrentLayer);
            if (stageData == null)
            {
                return null;
            }
            int goldNum = 0;
            foreach (var item in stageData)
            {
                goldNum += item.RewardGoldNum;
            }
            List<CommonRewardData> commonRewardList = new List<CommonRewardData>();
            // With no gold, the list may hold only items or be empty.
            if (goldNum > 0)
            {
                commonRewardList.Add(new CommonRewardData(CommonRewardType.Gold, goldNum));
            }
            //物品
            foreach (var item in stageData)
            {
                var spellItem = GetRewardItem(item);
                if (spellItem != null)
                {
                    commonRewardList.Add(new CommonRewardData(CommonRewardType.Item, spellItem, 1));
                }
            }
            //魔法卡
            foreach (var item in stageData)
            {
                if (item.Card1RandomID != 0)
                {
                    CommonRewardData mag1 = PetDropManager.Instance.GetRandomDrop(item.Card1RandomID).TheReward.GetCopy();
                    CommonRewardData mag2 = PetDropManager.Instance.GetRandomDrop(item.Card2RandomID).TheReward.GetCopy();
                    if (Singleton<EDActivityManager>.Instance.IsSecretRewardDouble)
                    {
                        mag1.Value = mag1.Value * 2;
                        mag2.Value = mag2.Value * 2;
                    }
                    MagicCardManager.Instance.GetNewMagicCard(new MagicCardInfo(mag1, mag2));
                }
            }
            return commonRewardList;
        }
        #region stateChangeHandler

        /// <summary>
        /// Every fresh start sets layer 1, rolls that layer's boss and saves.
        /// </summary>
        private void SelectSecretFromBegin()
        {
            CurrentSecretInfo.CurrentLayer = 1;
            GetRandomBossID(CurrentSecretInfo);
            Save();
        }
        private void StartSecretStage()
        {
            MMUIManager.Instance.OpenWindow("FightWindow");
        }

        #endregion

        #region helper

        /// <summary>
        /// BossIDArray holds boss IDs separated by '#'. With three parts, Range(0, 3) picks index
        /// 0, 1 or 2 with equal chance. The picked text must parse as an int, and the layer's
        /// MonsterLevel is stored with it.
        /// </summary>
        private void GetRandomBossID(TeamSecretInfo info)
        {
            var curSecretStageData = LocalData.Instance.SecretStageDataList.Find(t => t.ID == info.ID && t.LayerID == info.CurrentLayer);
            string[] ranGroud = curSecretStageData.BossIDArray.Split('#');
            var ran = UnityEngine.Random.Range(0, ranGroud.Length);
            var index = int.Parse(ranGroud[ran]);
            info.SetBossIDandLevel(index, curSecretStageData.MonsterLevel);
        }
        /// <summary>
        /// 进入副本
        /// </summary>
        /// <returns><c>true</c>, if in was tryed, <c>false</c> otherwise.</returns>
        public bool TryGetIn()
        {
            // Entry is allowed only in the PrepairForBoss, ChallengeBoss and Free states. Every
            // other state shows a wait message and returns false.
            if (Singleton<StageStateManager>.Instance.CurStageState == StageState.PrepairForBoss ||
                Singleton<StageStateManager>.Instance.CurStageState == StageState.ChallengeBoss ||
                Singleton<StageStateManager>.Instance.CurStageState == StageState.Free)
            {
                return true;
            }

            MessageHelper.ShowShortMessage("请稍候");
            return false;
        }
        /// <summary>
        /// 开始秘境战斗
        /// </summary>
        public void StartSecret(TeamSecretInfo secret)
        {
            // A missing teammate, or one with Power 0, opens the teammate picker instead.
            // Otherwise GoSecretFight sets the layer and boss first, so the window and StageShell
            // start with them in place.
            if (MyTeammate == null || MyTeammate.Power == 0)
            {
                MMUIManager.Instance.OpenWindow("TeamPlayerPopup");
                return;
            }
            GoSecretFight(secret);
            StartSecretStage();
            StageShell.Instance.StartSecret();
        }

        /// <summary>
        /// 生成3～5个小怪
        /// </summary>
        public List<MonsterInfo> GetSomeMonsters()
        {
            // Uses the config row for the current stage and layer, so CurrentSecretInfo must
            // already be set by GoSecretFight.
            var CurrentStageData = LocalData.Instance.SecretStageDataList.Find(t => t.ID == CurrentSecretInfo.ID && t.LayerID == CurrentSecretInfo.CurrentLayer);
            List<MonsterInfo> infos = new List<MonsterInfo>();
            // The total is 3 to 5, and firstNum ranges from 1 to num-1, so each monster type
            // appears at least once. Example: num 4 with firstNum 3 gives three of the first type
            // and one of the second.
            var num = UnityEngine.Random.Range(3, 6);
            var firstNum = UnityEngine.Random.Range(1, num);
            var secondNum = num - firstNum;
            MonsterInfo M1 = MonsterManager.Instance.MonsterList.Find(m => m.ID == CurrentStageData.MonsterID1);
            MonsterInfo M2 = MonsterManager.Instance.MonsterList.Find(m => m.ID == CurrentStageData.MonsterID2);
            for (var i = 0; i < firstNum; i++)
            {
                // Each monster is a separate copy from GetCopy, set to the layer's MonsterLevel.
                MonsterInfo currentmonsterInfo = M1.GetCopy();
                currentmonsterInfo.SetLevel(CurrentStageData.MonsterLevel);
                infos.Add(currentmonsterInfo);
            }
            for (var i = 0; i < secondNum; i++)
            {
                MonsterInfo currentmonsterInfo = M2.GetCopy();
                currentmonsterInfo.SetLevel(CurrentStageData.MonsterLevel);
                infos.Add(currentmonsterInfo);
            }
            return infos;
        }
        /// <summary>
        /// 获得BOSS
        /// </summary>
        /// <returns></returns>
        public List<MonsterInfo> GetSecretBoss()
        {
            List<MonsterInfo> infos = new List<MonsterInfo>();
            infos.Clear();
            //获得Boss显示到UI
            MonsterInfo CurrentBossInfo = MonsterManager.Instance.MonsterList.Find(m => m.ID == CurrentSecretInfo.CurrentBossID);
            MonsterInfo newM = CurrentBossInfo.GetCopy();
            newM.SetLevel(CurrentSecretInfo.CurrentBossLevel);
            infos.Add(newM);
            return infos;
        }

        public void OnSecretMonsterClear()
        {
            // The boss fight starts on every second wave clear: the counter goes 0 to 1 (no
            // action), then 1 to 2, which resets it to 0 and starts the fight. The flag passed is
            // true only on the top layer.
            CurrentMonsterWaves++;
            if (CurrentMonsterWaves == 2)
            {
                CurrentMonsterWaves = 0;
                if (CurrentSecretInfo.CurrentLayer >= CurrentSecretInfo.TotalLayer)
                {
                    StageShell.Instance.StartSecretBossFight(true); ;
                }
                else
                {

                    StageShell.Instance.StartSecretBossFight(false);
                }
            }
        }
        public void OnSecretBossClear()
        {
            // The reward is computed for the layer just cleared, before CurrentLayer moves on.
            List<CommonRewardData> rewardList = GetCommonReward(CurrentSecretInfo);
            // Below the top layer, the layer advances and a new boss is rolled.
            if (CurrentSecretInfo.CurrentLayer < CurrentSecretInfo.TotalLayer)
            {
                CurrentSecretInfo.CurrentLayer++;
                //获取新的BOSSID
                GetRandomBossID(CurrentSecretInfo);
            }
            else if (CurrentSecretInfo.CurrentLayer == CurrentSecretInfo.TotalLayer)
            {
                // The first full clear of the top layer adds a pet egg from EggDropId and marks
                // HasAllPass. Later full clears add a pet gift from GiftDropId instead. Either
                // chest opens after a 0.5 second delay.
                if (!CurrentSecretInfo.HasAllPass)
                {
                    Singleton<PetDrawingManager>.Instance.AddPetEgg(CurrentSecretInfo.EggDropId);
                    CurrentSecretInfo.HasAllPass = true;
                    TimeHelper.StartDelayAction(() =>
                    {
                        List<CommonRewardData> currentList = Singleton<PetDrawingManager>.Instance.UsePetEgg();
                        RewardHelper.ShowPetChest(currentList, "PetEgg");
                    }, 0.5f);
                   
                }
                else
                {
                    Singleton<PetDrawingManager>.Instance.AddPetGift(CurrentSecretInfo.GiftDropId);
                    TimeHelper.StartDelayAction(() =>
                    {
                        List<CommonRewardData> currentList = Singleton<PetDrawingManager>.Instance.UsePetGift();
                        RewardHelper.ShowPetChest(currentList, "PetGift");
                    }, 0.5f);
                }
                // Only a top-layer clear marks the stage finished.
                CurrentSecretInfo.IsFinished = true;
            }
            // Rewards are granted before the popup shows them. The event lets listeners refresh,
            // and the save records the new layer and flags.
            foreach (CommonRewardData item in rewardList)
            {
                RewardHelper.GetReward(item);
            }
            RewardHelper.ShowCommonRewardPopup(rewardList, 0, 4);
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "SecretLayerClear");
            Save();
        }
        #endregion

        /// <summary>
        /// Writes two records: one holding the last, current and teammate data plus the reset flag,
        /// and one list of every stage's own save data. Both go to local hero storage and the
        /// server. The teammate UUID is written only when CurrentTeamMate exists.
        /// </summary>
        public void Save()
        {
            SecretStageSaveData TeamSecretData=new SecretStageSaveData();
            TeamSecretData.lastTimeData = LastTimeSecretInfo.GetSecretSaveData();
            TeamSecretData.currentData = CurrentSecretInfo.GetSecretSaveData();
            if (CurrentTeamMate != null)
            {
                TeamSecretData.TeammateUUID = CurrentTeamMate.HeroUUID;
            }
            TeamSecretData.IsResetAvailable = IsResetAvailable;
            List<SecretSaveData> AllTeamSecretData = new List<SecretSaveData>();
            foreach (var item in AllSecretInfoList)
            {
                AllTeamSecretData.Add(item.GetSecretSaveData());
            }

            LocalSaveDataManager.Instance.SaveHeroData("_SecretTeamData", TeamSecretData);
            LocalSaveDataManager.Instance.SaveHeroData("_AllSecretData", AllTeamSecretData);
            ServerDataManager.Instance.SaveTeamSecretData(TeamSecretData, AllTeamSecretData);
        }

        /// <summary>
        /// Per-stage data is applied first, then the current stage's fields are laid over its list
        /// entry. LastTimeSecretInfo is a copy with only its layer restored. If nothing was saved,
        /// CurrentSecretInfo stays empty.
        /// </summary>
        public void Load()
        {
            CurrentSecretInfo = new TeamSecretInfo();
            var ssData = LocalSaveDataManager.Instance.LoadHeroData<SecretStageSaveData>("_SecretTeamData");
            var CurrentSsData = LocalSaveDataManager.Instance.LoadHeroDataList<SecretSaveData>("_AllSecretData");
            if (CurrentSsData != null)
            {
                // Each saved entry is loaded into the list entry with the same ID.
                CurrentSsData.ForEach((t) => AllSecretInfoList.Find(m => m.ID == t.ID).LoadSaveData(t));
            }
            if (ssData != null)
            {
                IsResetAvailable = ssData.IsResetAvailable;
                var lastSecretData = AllSecretInfoList.Find(t => t.ID == ssData.lastTimeData.ID);
                if (lastSecretData != null)
                {
                    LastTimeSecretInfo = lastSecretData.GetCopy();
                    LastTimeSecretInfo.CurrentLayer = ssData.lastTimeData.CurrentLayer;
               
                }
                var currentSecretData = AllSecretInfoList.Find(t => t.ID == ssData.currentData.ID);
                if (currentSecretData != null)
                {
                    CurrentSecretInfo = currentSecretData;
                    CurrentSecretInfo.CurrentLayer = ssData.currentData.CurrentLayer;
                    CurrentSecretInfo.CurrentBossID = ssData.currentData.BossID;
                    CurrentSecretInfo.CurrentBossLevel = ssData.currentData.BossLevel;
                    CurrentSecretInfo.IsFinished = ssData.currentData.IsFinished;
                    CurrentSecretInfo.HasAllPass = ssData.currentData.HasAllPass;
                }
                // Only the UUID is restored here. CurrentTeamMate is rebuilt when ChooseSecret
                // asks the server again.
                if (!string.IsNullOrEmpty(ssData.TeammateUUID))
                {
                    MyTeammateUUID = ssData.TeammateUUID;
                }
            }
        }

        public void LoadFromServer(JsonData data)
        {
            // JsonData is checked as an IDictionary so that a missing "teamSecretData" key leaves
            // the state unchanged. The nested values are JSON strings, deserialized with the same
            // rules as Load.
            JsonData secretData = ((IDictionary)data).Contains("teamSecretData") ? data["teamSecretData"] : null;
            if (secretData != null)
            {
                var CurrentSsData = JsonHelper.JsonToClasses<SecretSaveData>(secretData["AllTeamSecretData"].ToString());
                if (CurrentSsData != null)
                {
                    CurrentSsData.ForEach((t) => AllSecretInfoList.Find(m => m.ID == t.ID).LoadSaveData(t));
                }
                var ssData = JsonHelper.Deserialize<SecretStageSaveData>(secretData["TeamSecretData"].ToString());
                IsResetAvailable = ssData.IsResetAvailable;
                var lastSecretData = AllSecretInfoList.Find(t => t.ID == ssData.lastTimeData.ID);
                if (lastSecretData != null)
                {
                    LastTimeSecretInfo = lastSecretData.GetCopy();
                    LastTimeSecretInfo.CurrentLayer = ssData.lastTimeData.CurrentLayer;
                }
                var currentSecretData = AllSecretInfoList.Find(t => t.ID == ssData.currentData.ID);
                if (currentSecretData != null)
                {
                    CurrentSecretInfo = currentSecretData;
                    CurrentSecretInfo.CurrentLayer = ssData.currentData.CurrentLayer;
                    CurrentSecretInfo.CurrentBossID = ssData.currentData.BossID;
                    CurrentSecretInfo.CurrentBossLevel = ssData.currentData.BossLevel;
                    CurrentSecretInfo.IsFinished = ssData.currentData.IsFinished;
                    CurrentSecretInfo.HasAllPass = ssData.currentData.HasAllPass;
                }
                if (!string.IsNullOrEmpty(ssData.TeammateUUID))
                {
                    MyTeammateUUID = ssData.TeammateUUID;
                }
            }

        }
    }

}
