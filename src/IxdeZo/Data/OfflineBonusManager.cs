/*
 * Works out and grants offline and fast-fight rewards for the current hero from the current
 * stage's per-minute rates. ProcessOfflineBonus measures the minutes since LastQuitTime by server
 * time, builds and caches a bonus with GetOfflineBonus, and grants it through GetBonusReward only
 * past one minute. It also derives VigorousTime from the same minutes. GetFastFightBonus reuses
 * the calculation with a minute count taken from the fast-fight total and shows the result in a
 * popup.
 */
using System;
using System.Collections.Generic;
using IxdeZo.DataInterface;
using FensaVel;
using FensaVel.UI;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{
    /// <summary>
    /// Result of one reward calculation; hour and min split totalMin for display, so 135.5 minutes
    /// gives hour 2 and min 15.
    /// </summary>
    public class OfflineBonusInfo
    {
        public float totalMin;
        public int hour;
        public int min;
        public int Exp;
        public int Gold;
        public List<EquipInfo> EquipList=new List<EquipInfo>(); 
    }

    public class OfflineBonusManager : Singleton<OfflineBonusManager>
    {
        public DateTime LastQuitTime=DateTime.MinValue;
        public DateTime LastBonusGetTime=DateTime.MinValue;
        /// <summary>
        /// Set on every ProcessOfflineBonus call, even when the bonus was too small to be granted.
        /// </summary>
        public OfflineBonusInfo CachedOfflineBonus;

        public float VigorousTime;
        public const float MAX_VIGNOROUS_TIME = 15;
        //动量时间

        public double ProcessOfflineBonus()
        {
			double totalMin = (MonoSingleton<ServerManager>.Instance.CurrentServerTime - LastQuitTime).TotalMinutes;
			CachedOfflineBonus = GetOfflineBonus(totalMin);
			UnityEngine.Debug.Log("尝试获取离线奖励, 当前时间:" + MonoSingleton<ServerManager>.Instance.CurrentServerTime.ToString() + " 上次离线时间:" + LastQuitTime.ToString());
			MonoSingleton<ServerManager>.Instance.UserBehavior("尝试获取离线奖励", "当前时间:" + MonoSingleton<ServerManager>.Instance.CurrentServerTime.ToString() + " 上次离线时间:" + LastQuitTime.ToString());
			// Rewards are granted only for more than one minute away.
			if (totalMin > 1)
			{
				UnityEngine.Debug.Log("获取离线奖励, 离线时间:" + totalMin);
				MonoSingleton<ServerManager>.Instance.UserBehavior("获取离线奖励", "离线时间:" + totalMin);
				GetBonusReward(CachedOfflineBonus);
				LastBonusGetTime = MonoSingleton<ServerManager>.Instance.CurrentServerTime;
			}

            VigorousTime = PlayerPrefs.GetFloat(User.Me.CurHero.BaseKey + "_VigorousTime", 0.0f);
            // Adds one unit per 15 minutes to the value read from PlayerPrefs, caps it at 15 and
            // zeroes anything under 1. A stored 2 plus 30 minutes gives 4, while 0 plus 10 minutes
            // gives about 0.67 and becomes 0.
            VigorousTime = VigorousTime + (float)totalMin / 15;
            VigorousTime = VigorousTime >= MAX_VIGNOROUS_TIME ? MAX_VIGNOROUS_TIME : VigorousTime;
            VigorousTime = VigorousTime < 1.0f ? 0 : VigorousTime;
            PlayerPrefs.Save();
            return totalMin;
		}

        public void GetFastFightBonus()
        {
            // The fast-fight count plus 120 is used as minutes, so a total of 3 fast fights yields
            // 123 minutes of offline reward.
            OfflineBonusInfo bonus = GetOfflineBonus((int)Singleton<GameStatisticsData>.Instance.TotalFastFightNum + 120);

            GetBonusReward(bonus);

            Singleton<UserDataEventManager>.Instance.OnValueChange(null,null,"FastFight");
            MMUIManager.Instance.OpenWindow("OfflineBonusPopup",
                MMUIHelper.Hash(new object[4]
                {
                        "BonusData",bonus ,
                        "Title",Localization.Get("fastFightBonus")
                }));
        }

        public OfflineBonusInfo GetOfflineBonus(double totalMin)
        {
            StageInfo stage = Singleton<StageManager>.Instance.CurrentStage;
            float plunderBonus = 0;
            OfflineBonusInfo bonus = new OfflineBonusInfo();
            // Exp scales by the pet bonus; Gold is truncated here and truncated again after the
            // multiplier below.
            bonus.Exp = (int)(totalMin * stage.ExpPerMin*(1f+Singleton<PetManager>.Instance.RefreshExpNum));
            bonus.Gold = (int)(totalMin * stage.GoldPerMin);
            IGeniusData plunder = User.Me.CurHero.MyGeniusList.Find(g => g.GeniusType==GeniusType.Plunder);
            if (plunder!=null)
            {
                plunderBonus = plunder.GeniusValue;
            }

			plunderBonus += Singleton<PetManager>.Instance.AddMoneyNum;
			// The plunder genius value and the pet money bonus add together: 600 base gold with
			// 0.2 and 0.1 gives 780.
			bonus.Gold = (int)(bonus.Gold * (1f + plunderBonus));

			foreach (var p in stage.EquipDropNumDic)
            {
                EquipColor color = p.Key;
                // Each colour's drop count is rate times minutes times a random 0.7 to 1.3 factor,
                // truncated, so the same input can give different equipment lists.
                int num = (int)(p.Value * totalMin * UnityEngine.Random.Range(0.7f, 1.3f));
                for (int i = 0; i < num; i++)
                {
                    bonus.EquipList.Add(Singleton<EquipManager>.Instance.CreateEquip(stage.EDropLevel, color, true));
                }
            }

            bonus.hour = (int)(totalMin / 60);
            bonus.min = (int)(totalMin - bonus.hour * 60);
            bonus.totalMin = (float)totalMin;

            return bonus;
        }

        /// <summary>
        /// Applies gold, experience and every equipment item, then saves equipment data once after
        /// all items are added.
        /// </summary>
        void GetBonusReward(OfflineBonusInfo bonus)
        {
            HeroInfo hi = User.Me.CurHero;
            hi.Gold += bonus.Gold;
            User.Me.CurHero.AddExp(bonus.Exp);
           
            bonus.EquipList.ForEach((equip) =>
            {
                User.Me.CurHero.AddNewEquipToBag(equip,false);
            });
            User.Me.CurHero.SaveEquipData();
        }
    }
}
