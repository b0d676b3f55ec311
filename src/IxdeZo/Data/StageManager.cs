/*
 * Tracks stage progress for the current hero: the loaded stage table, the current stage, its
 * equipment drop pool and the rewards for clearing it. It listens to stage and user value-change
 * events, counts normal-monster kills and starts a boss fight after ten kills while auto-challenge
 * is on. OnStageClear grants rewards, advances CurMaxStage and raises StageClear on
 * StageDataEventManager, which this class also receives; that resets the kill count and re-enables
 * auto-challenge. GotoNextStage then reloads the stage and saves. InitLocalData must run before
 * any stage lookup, because SetStageData searches StageInfoList.
 */
namespace IxdeZo.Data
{
    using LitJson;
    using FensaVel;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using XLua;

    [LuaCallCSharp, Hotfix]
    public class StageManager : Singleton<StageManager>, IValueChangeEventListener
    {
        /// <summary>
        /// Normal-monster kills since the last reset. Ten or more triggers the boss fight while
        /// isAutoChallenge is true.
        /// </summary>
        public int mKilledInStage;
        public List<StageInfo> StageInfoList = new List<StageInfo>();
        public List<EquipInfo> CurDropList = new List<EquipInfo>();
        public List<StageChestInfo> StageChestRewardList = new List<StageChestInfo>();
        /// <summary>
        /// Turned off by StageFail and back on only by StageClear. A rebirth resets the kill count
        /// but leaves this flag unchanged.
        /// </summary>
        public bool isAutoChallenge = true;
        private Dictionary<string, string> reYunDic = new Dictionary<string, string>();

        public StageInfo CurrentStage
        {
            get;
            private set;
        }

        /// <summary>
        /// Appends to the lists without clearing them, so a second call would duplicate every stage
        /// and chest.
        /// </summary>
        public override void InitLocalData()
        {
            MonoSingleton<LocalData>.Instance.StageDataList.ForEach(delegate (StageData sData) {
                this.StageInfoList.Add(new StageInfo(sData));
            });
            MonoSingleton<LocalData>.Instance.StageChestDataList.ForEach(delegate (StageChestData scData) {
                this.StageChestRewardList.Add(new StageChestInfo(scData));
            });
        }

        public override void InitEventListener()
        {
            this.Register(Singleton<StageDataEventManager>.Instance);
            this.Register(Singleton<UserDataEventManager>.Instance);
        }

        public override void InitNewHeroData()
        {
            this.mKilledInStage = 0;
            this.isAutoChallenge = true;
            this.Refresh();
        }

        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += new ValueChangeDelete(this.UIResponceOnValueChange);
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= new ValueChangeDelete(this.UIResponceOnValueChange);
        }

        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            // Kills count only in StageState.Normal, so monsters killed while preparing for or
            // fighting a boss are not added.
            if (key == "NormalMonsterKill")
            {
                if (Singleton<StageStateManager>.Instance.CurStageState == StageState.Normal)
                {
                    this.mKilledInStage += 1;
                    if (this.mKilledInStage >= 10 && isAutoChallenge)
                    {
                        IxdeZo.Utils.Singleton<IxdeZo.Stage.StageShell>.Instance.StartBossFight();
                    }
                }

            }
            if (key == "Reborn_hero" || key == "StageClear")
            {
                this.mKilledInStage = 0;
            }
            // Parking the count at 10 with auto-challenge off means the next kill makes it 11
            // without starting a fight. A later StageClear sets the count to 0 and turns
            // auto-challenge back on.
            if (key == "StageFail")
            {
                this.isAutoChallenge = false;
                this.mKilledInStage = 10 ;
            }
            // For StageClear, both the reset above and this flag change run, since the checks are
            // separate ifs.
            if (key == "StageClear")
            {
                this.isAutoChallenge = true;
            }
        }

        public void Refresh()
        {
            this.SetStageData(User.Me.CurHero.CurMaxStage);
        }

        public void SetStageData(int stageId)
        {
            // List.Find returns null when no stage has this ID, and UpdateStageData reads
            // CurrentStage, so stageId must match a loaded stage.
            this.CurrentStage = this.StageInfoList.Find(stage => (stage.ID == stageId));
            this.UpdateStageData();
        }

        public void UpdateStageData()
        {
            // Replaces the drop pool with every equipment entry whose QualityLevel equals the
            // stage's EDropLevel.
            this.CurDropList = Singleton<EquipManager>.Instance.EquipList.FindAll(equip => (equip.QualityLevel == this.CurrentStage.EDropLevel));
        }

        public bool OnStageClear()
        {
            // Experience is scaled by the ExtraExp bonus; for example, ClearExpBonus 100 with a
            // bonus of 0.2 grants 120.
            User.Me.CurHero.AddExp((float)(this.CurrentStage.ClearExpBonus * (1f + BonusManager.BonusDic[BonusEnum.ExtraExp])));
            // Below the recorded MaxStage the rewards are paid and shown at once; otherwise they
            // go through the stage chest.
            if ((int)User.Me.CurHero.CurMaxStage < (int)Singleton<GameStatisticsData>.Instance.MaxStage)
            {
                List<CommonRewardData> rewardList = new List<CommonRewardData>();
                // Gold is truncated after the bonus is applied; for example, 50 with ExtraGold 0.5
                // gives (int)75.0, which is 75.
                rewardList.Add(new CommonRewardData(CommonRewardType.Gold, (int)((float)this.CurrentStage.ClearGoldBonus * (1f + BonusManager.BonusDic[BonusEnum.ExtraGold]))));
                rewardList.Add(new CommonRewardData(CommonRewardType.Item, Singleton<ItemManager>.Instance.AllItemDic[2], this.CurrentStage.BossDropMetalNum));
                GeniusInfo tempGenius = this.CurrentStage.TryGetBossDropGeniusFrag(true);
                if (tempGenius != null)
                {
                    rewardList.Add(new CommonRewardData(CommonRewardType.GeniusFrag, tempGenius, 1));
                }
                RewardHelper.GetReward(rewardList);
                RewardHelper.RewardFigureOut("过关奖励", rewardList);
                RewardHelper.ShowCommonRewardPopup(rewardList, 1f, 5f);
            }
            else
            {
                this.GetStageChest(this.CurrentStage);
            }
            // Read before GotoNextStage replaces CurrentStage, so the result describes the stage
            // that was just cleared.
            bool isBossStage = this.CurrentStage.IsBossStage;

            DataAnalysisManager.SharedInstance.OnLevelCompleted((int)User.Me.CurHero.CurMaxStage);
            DataAnalysisManager.SharedInstance.SetCurrentMaxLevel((int)User.Me.CurHero.CurMaxStage);
            // Caps CurMaxStage at the number of loaded stages, so progress never moves past the
            // last stage.
            if ((int)User.Me.CurHero.CurMaxStage < this.StageInfoList.Count)
            {
                User.Me.CurHero.CurMaxStage += 1;
            }
            Singleton<StageDataEventManager>.Instance.OnValueChange(this.CurrentStage, null, "StageClear");
            this.GotoNextStage();
            return isBossStage;
        }

        /// <summary>
        /// Uses up one daily rush and pays rewards without a fight. The metal and the fragment roll
        /// come from the passed stage, while experience and gold come from CurrentStage. Returns
        /// true only when a genius fragment dropped.
        /// </summary>
        public bool OnRush(StageInfo stage)
        {
            bool result = false;
            Singleton<DailyDataManager>.Instance.LeftStageRushTime -= 1;
            var rewardlist = new List<CommonRewardData>();
            GeniusInfo tempGenius = stage.TryGetBossDropGeniusFrag(false);
            if (tempGenius != null)
            {
                rewardlist.Add(new CommonRewardData(CommonRewardType.GeniusFrag, tempGenius, 1));
                result = true;
            }
            rewardlist.Add(new CommonRewardData(CommonRewardType.Item, Singleton<ItemManager>.Instance.AllItemDic[2], stage.BossDropMetalNum));
            User.Me.CurHero.AddNewItem(Singleton<ItemManager>.Instance.AllItemDic[2], stage.BossDropMetalNum);
            rewardlist.Add(new CommonRewardData(CommonRewardType.Gold, (int)CurrentStage.ClearGoldBonus));
            User.Me.CurHero.AddExp(CurrentStage.ClearExpBonus);
            User.Me.CurHero.Gold += CurrentStage.ClearGoldBonus;

            RewardHelper.ShowCommonRewardPopup(rewardlist, 0f, 0f);
            Singleton<StageDataEventManager>.Instance.OnValueChange(null, null, "RushStage");
            MonoSingleton<ServerManager>.Instance.UserBehavior("扫荡普通关卡", "关卡ID:" + stage.ID.ToString() + " 掉落碎片ID:" + stage.BossDropGeniusId.ToString());
            return result;
        }

        public void GotoNextStage()
        {
            this.SetStageData(User.Me.CurHero.CurMaxStage);
            User.Me.CurHero.SaveCommonData();
        }

        /// <summary>
        /// Builds the chest in a fixed order: first random drop, second drop on boss stages, metal,
        /// third drop on boss stages, then gold. Stages 1 to 3 replace the first drop with fixed
        /// equipment.
        /// </summary>
        public void GetStageChest(StageInfo stage)
        {
            List<CommonRewardData> rewardlist = new List<CommonRewardData>();
            CommonRewardData firstreward = this.GetStageRandomReward(stage.DropRewardID1);
            if (stage.ID == 1)
            {
                firstreward = new CommonRewardData(CommonRewardType.Equip, Singleton<EquipManager>.Instance.CreateEquip(stage.EDropLevel, EquipColor.Purple, false, EquipPos.Armour));
            }
            else if (stage.ID == 2)
            {
                firstreward = new CommonRewardData(CommonRewardType.Equip, Singleton<EquipManager>.Instance.CreateEquip(stage.EDropLevel, EquipColor.Purple, false, EquipPos.OHWeapon));
            }
            else if (stage.ID == 3)
            {
                firstreward = new CommonRewardData(CommonRewardType.Equip, Singleton<EquipManager>.Instance.CreateEquip(5, EquipColor.Gold, false, EquipPos.Weapon));
            }
            // A null first reward means the stage's drop ID was zero or less; stages 1 to 3 always
            // have one.
            if (firstreward != null)
            {
                rewardlist.Add(firstreward);
            }
            if (stage.IsBossStage)
            {
                CommonRewardData secondreward = this.GetStageRandomReward(stage.DropRewardID2);
                if (secondreward != null)
                {
                    rewardlist.Add(secondreward);
                }
            }
            rewardlist.Add(new CommonRewardData(CommonRewardType.Item, Singleton<ItemManager>.Instance.AllItemDic[2], stage.BossDropMetalNum));
            if (stage.IsBossStage)
            {
                CommonRewardData thirdreward = this.GetStageRandomReward(stage.DropRewardID3);
                if (thirdreward != null)
                {
                    rewardlist.Add(thirdreward);
                }
            }
            rewardlist.Add(new CommonRewardData(CommonRewardType.Gold, (int)stage.ClearGoldBonus));
            Singleton<EDStageChestManager>.Instance.GetStageChest(rewardlist);
        }

        /// <summary>
        /// A drop ID of zero or below means no drop and yields null, which the callers skip.
        /// </summary>
        private CommonRewardData GetStageRandomReward(int randomId)
        {
            if (randomId > 0)
            {
                return Singleton<EDDropManager>.Instance.GetRandomDrop(randomId);
            }
            return null;
        }
    }
}
