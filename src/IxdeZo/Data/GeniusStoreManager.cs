/*
 * Runs the genius draw shop: silver and gold single draws and ten-draws. Each draw clears
 * CurrentRewardList, fills it, grants each reward through RewardHelper and updates counters. Most
 * draws then save the state locally and to the server. Gold ten-draws use a pity system. The first
 * two give a fixed starting genius that depends on the hero's damage type. Later ones pass a luck
 * weight that grows after each draw without a super genius and resets to 0 after a hit. A daily
 * free gold draw is re-enabled by time or server refresh signals. The state can be restored from
 * either the local or the server save.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;
using FensaVel;
using FensaVel.Guider;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IxdeZo.UI;
using XLua;
namespace IxdeZo.Data
{
    /// <summary>
    /// XLua attributes: LuaCallCSharp makes the class callable from Lua, and Hotfix allows its
    /// methods to be patched from Lua.
    /// </summary>
    [LuaCallCSharp, Hotfix]
    public class GeniusStoreManager : Singleton<GeniusStoreManager>
    {

        /// <summary>
        /// Prices are read from CommonData on every access, so config changes take effect without
        /// caching.
        /// </summary>
        public int SilverOncePrice
        {
            get { return Singleton<CommonData>.Instance.SilverOncePrice; }
        }

        public int SilverTencePrice
        {
            get { return Singleton<CommonData>.Instance.SilverTencePrice; }
        }

       public int GoldOncePrice
        {
            get { return Singleton<CommonData>.Instance.GoldOncePrice; }
        }

        public int GoldTencePrice
        {
            get {
                // During the genius activity, the ten-draw price is scaled and then truncated by
                // the int cast. For example, 2999 * 0.9 = 2699.1 becomes 2699.
                if (Singleton<EDActivityManager>.Instance.IsInGeniusActivity)
                {
                    return (int)(Singleton<CommonData>.Instance.GoldTencePrice * Singleton<EDActivityManager>.Instance.GeniusDiscount);
                }
                else
                {
                    return Singleton<CommonData>.Instance.GoldTencePrice;
                }
                  
            }
        }

        private int silverOnceDrawTimes;
        /// <summary>
        /// Unlike the gold counters, this setter neither raises an event nor saves.
        /// </summary>
        public int SilverOnceDrawTimes
        {
            get { return silverOnceDrawTimes; }
            set { silverOnceDrawTimes = value; }
        }

        public int GoldLeftTimes
        {
            // Gives the number of gold single draws left before a guaranteed genius. With
            // GoldOnceTimes 0 it is 10. With 10 it is 0, so that draw is guaranteed. With 11 it is
            // back to 10, and with 21 it is 0 again, so the guarantee falls on every eleventh
            // draw.
            get { return 10 - this.GoldOnceTimes % 11; }
        }

        private ObscuredInt goldOnceTimes;
        public ObscuredInt GoldOnceTimes
        {
            get { return goldOnceTimes; }
            // The event reports value - 1 as the old value, which is correct only for ++
            // increments. Every assignment also saves, so loaders write the backing field directly
            // to avoid both.
            set
            {
                goldOnceTimes = value;
                Singleton<UserDataEventManager>.Instance.OnValueChange(goldOnceTimes - 1, goldOnceTimes, "GoldOnce");
                SaveGeniusStoreSaveData();
            }
        }

        private ObscuredInt goldTenceTimes;
        public ObscuredInt GoldTenceTimes
        {
            get { return goldTenceTimes; }
            set
            {
                goldTenceTimes = value;
                Singleton<UserDataEventManager>.Instance.OnValueChange(goldTenceTimes - 1, goldTenceTimes, "GoldTence");
                SaveGeniusStoreSaveData();
            }
        }

        /// <summary>
        /// Pity weight passed to GetRandomGenius in gold ten-draws. It is reset to 0 when
        /// CheckResult finds a super genius.
        /// </summary>
        private int goldTenceLuckWeight;

        public string DrawKey { get; set; }

        /// <summary>
        /// Set by ResetGenius once the genius module is unlocked, and cleared by the next GoldOnce.
        /// </summary>
        public ObscuredBool IsTodayFree;
        public ObscuredBool IsTenFreeGet;

        /// <summary>
        /// Holds the most recent draw's rewards for callers to read. Each draw clears it first, so
        /// read it before starting another draw.
        /// </summary>
        public List<CommonRewardData> CurrentRewardList = new List<CommonRewardData>();

        public void SilverOnce()
        {
            GeniusStoreManager.Instance.CurrentRewardList.Clear();
            GeniusStoreManager.Instance.CurrentRewardList.Add(RewardHelper.GetARandomReward(RandomType.SilverOnce));
            foreach (CommonRewardData crd in GeniusStoreManager.Instance.CurrentRewardList)
            {
                RewardHelper.GetReward(crd);
            }
            // The count is raised only after the reward is granted; then the event fires and the
            // state is saved.
            SilverOnceDrawTimes++;
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "SilverOnce");
            SaveGeniusStoreSaveData();

        }
        public void SilverTence()
        {
            GeniusStoreManager.Instance.CurrentRewardList.Clear();
            // Makes nine random rewards, then inserts a guaranteed genius fragment. Range(0, 9) on
            // ints excludes 9, so the fragment lands at index 0 to 8 and never last of the ten.
            for (int i = 0; i < 9; i++)
            {
                GeniusStoreManager.Instance.CurrentRewardList.Add(RewardHelper.GetARandomReward(RandomType.SilverOnce));
            }
            int positon = UnityEngine.Random.Range(0, 9);
            GeniusStoreManager.Instance.CurrentRewardList.Insert(positon, new CommonRewardData(CommonRewardType.GeniusFrag, Singleton<GeniusManager>.Instance.GetRandomGenius(),1));
            foreach (CommonRewardData crd in GeniusStoreManager.Instance.CurrentRewardList)
            {
                RewardHelper.GetReward(crd);
            }
            // No draw counter is changed here; only the event fires and the state is saved.
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "SilverTence");
            SaveGeniusStoreSaveData();
        }
        
        public void GoldOnce()
        {
            // A free draw is used up by any gold single draw. This method does not check or deduct
            // a cost.
            if (IsTodayFree)
            {
                IsTodayFree = false;
            }
            GeniusStoreManager.Instance.CurrentRewardList.Clear();
            // When GoldLeftTimes is 0 (counts 10, 21, ...), the draw is a guaranteed full genius
            // instead of a random GoldOnce reward.
            if (GoldLeftTimes == 0)
            {
                GeniusStoreManager.Instance.CurrentRewardList.Add(new CommonRewardData(CommonRewardType.Genius, Singleton<GeniusManager>.Instance.GetRandomGenius(),1));
            }
            else
            {
                GeniusStoreManager.Instance.CurrentRewardList.Add(RewardHelper.GetARandomReward(RandomType.GoldOnce));
            }
            foreach (CommonRewardData crd in GeniusStoreManager.Instance.CurrentRewardList)
            {
                RewardHelper.GetReward(crd);
            }
            // The setter already saves, so with the next line the state is written twice.
            GoldOnceTimes++;
            SaveGeniusStoreSaveData();
        }

        public void GoldTence()
        {
            GeniusStoreManager.Instance.CurrentRewardList.Clear();
            // Ten-draws made while GoldTenceTimes is 0 or 1 take the fixed starting-genius path;
            // from the third one on, the luck-weighted path is used.
            if (GoldTenceTimes < 2)
            {
                LimitGoldTence();
            }
            else
            {
                for (int i = 0; i < 9; i++)
                {
                    GeniusStoreManager.Instance.CurrentRewardList.Add(RewardHelper.GetARandomReward(RandomType.GoldTence));
                }
                int positon = UnityEngine.Random.Range(0, 9);
                GeniusInfo geniusInfo = Singleton<GeniusManager>.Instance.GetRandomGenius(User.Me.CurHero.HeroType, goldTenceLuckWeight);
                GeniusStoreManager.Instance.CurrentRewardList.Insert(positon, new CommonRewardData(CommonRewardType.Genius, geniusInfo,1));
                // The weight is updated before GoldTenceTimes++ below, whose setter saves, so the
                // new weight is saved too.
                bool success = CheckResult(CurrentRewardList);
                if (success)
                {
                    goldTenceLuckWeight = 0;
                }
                else
                {
                    goldTenceLuckWeight += MonoSingleton<UniData>.Instance.GoldTenceLuckWeightDelta;
                }

                foreach (CommonRewardData crd in GeniusStoreManager.Instance.CurrentRewardList)
                {
                    RewardHelper.GetReward(crd);
                }
                GoldTenceTimes++;
            }
        }

        private void LimitGoldTence()
        {
            // Clearing again keeps this method correct when it is called on its own.
            GeniusStoreManager.Instance.CurrentRewardList.Clear();
            for (int i = 0; i < 9; i++)
            {
                GeniusStoreManager.Instance.CurrentRewardList.Add(RewardHelper.GetARandomReward(RandomType.GoldTence));
            }
            int positon = UnityEngine.Random.Range(0, 9);
            GeniusInfo geniusInfo = null;
            // The starting genius depends on the hero's damage type, while CheckResult chooses by
            // hero type.
            if (User.Me.CurHero.DamageType == DamageType.PhysicalDamage)
            {
                geniusInfo = Singleton<GeniusManager>.Instance.GetPhysicalFirstGenius();
            }
            else
            {
                geniusInfo = Singleton<GeniusManager>.Instance.GetMagicFirstGenius();
            }
            GeniusStoreManager.Instance.CurrentRewardList.Insert(positon, new CommonRewardData(CommonRewardType.Genius, geniusInfo,1));
            foreach (CommonRewardData crd in GeniusStoreManager.Instance.CurrentRewardList)
            {
                RewardHelper.GetReward(crd);
            }
            // This path neither reads nor changes goldTenceLuckWeight.
            GoldTenceTimes++;
        }

        /// <summary>
        /// Simulates a luck-weighted ten-draw. It grants nothing, does not raise GoldTenceTimes and
        /// does not save, yet it replaces CurrentRewardList and changes goldTenceLuckWeight. It
        /// returns 1 on a super-genius hit and 0 otherwise.
        /// </summary>
        public int GoldTenceTest()
        {
            GeniusStoreManager.Instance.CurrentRewardList.Clear();
            int result = 0;
            for (int i = 0; i < 9; i++)
            {
                GeniusStoreManager.Instance.CurrentRewardList.Add(RewardHelper.GetARandomReward(RandomType.GoldTence));
            }
            int positon = UnityEngine.Random.Range(0, 9);
            GeniusInfo geniusInfo = Singleton<GeniusManager>.Instance.GetRandomGenius(User.Me.CurHero.HeroType, goldTenceLuckWeight);
            GeniusStoreManager.Instance.CurrentRewardList.Insert(positon, new CommonRewardData(CommonRewardType.Genius, geniusInfo,1));
            bool success = CheckResult(CurrentRewardList);
            if (success)
            {
                goldTenceLuckWeight = 0;
                result = 1;
            }
            else
            {
                goldTenceLuckWeight += MonoSingleton<UniData>.Instance.GoldTenceLuckWeightDelta;
            }
            return result;
        }

        /// <summary>
        /// Returns true if any Genius-type reward is in the super-genius ID list for the hero.
        /// Archer and Warrior use the physical list; every other hero type uses the magic list. It
        /// stops at the first match.
        /// </summary>
        public bool CheckResult(List<CommonRewardData> theList)
        {
            bool isGeniusIn = false;
            List<CommonRewardData> geniardata = theList.FindAll(t => t.RewardType == CommonRewardType.Genius);
            List<int> sgid = new List<int>();
            if (User.Me.CurHero.HeroType == HeroType.Archer || User.Me.CurHero.HeroType == HeroType.Warrior)
            {
                sgid = Singleton<GeniusManager>.Instance.PhysicalSuperGeniusId;
            }
            else
            {
                sgid = Singleton<GeniusManager>.Instance.MagicSuperGeniusId;
            }
            foreach (CommonRewardData c in geniardata)
            {
                if (sgid.Contains(c.Genius.Id))
                {
                    isGeniusIn = true;
                    break;
                }
            }
            return isGeniusIn;
        }

        public void RefreshDrawingGenius(JsonData json)
        {
            // The cast to IDictionary lets the key be tested without indexing a missing key. The
            // value must be a JSON boolean for the (bool) cast.
            if (((IDictionary)json).Contains("needRefreshCommonData"))
            {
                var value = (bool)json["needRefreshCommonData"];
                if (value)
                {
                    this.ResetGenius();
                }
            }
        }

        public override void InitEventListener()
        {
            // Both the time event and the server message lead to ResetGenius.
            Singleton<AccountManager>.Instance.TimeRelateEvent += RefreshDrawingGenius;
            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += HandleOnServerMessageEvent;
        }

        private void HandleOnServerMessageEvent(string eventName, JsonData data)
        {
            if (eventName == "needRefreshCommonData")
                ResetGenius();
        }

        public void ResetGenius()
        {
            // Uses a strict comparison: with an unlock stage of 10, MaxStage must reach 11.
            // ResetGenius does not save, so the new flag is saved only by a later save call.
            if (Singleton<GameStatisticsData>.Instance.MaxStage > GuiderManager.Instance.AllModuleUnlockData[ModuleEnum.Genius].UnlockStage)
            {
                IsTodayFree = true;
            }
        }

        /// <summary>
        /// Writes the backing fields directly, so no change events fire and nothing is saved.
        /// </summary>
        public override void InitNewHeroData()
        {
            IsTenFreeGet = false;
            IsTodayFree = false;
            goldOnceTimes = 0;
            goldTenceTimes = 0;
            goldTenceLuckWeight = 0;
        }

        /// <summary>
        /// The same object is saved both locally and to the server. SilverOnceDrawTimes is not part
        /// of it.
        /// </summary>
        public void SaveGeniusStoreSaveData()
        {
            GeniusStoreSaveData saveData = new GeniusStoreSaveData();
            saveData.goldOnceTimes = goldOnceTimes;
            saveData.IsTodayFree = IsTodayFree;
            saveData.IsTenFreeGet = IsTenFreeGet;
            saveData.GoldTenceTimes = GoldTenceTimes;
            saveData.GoldTenceLuckWeight = goldTenceLuckWeight;

            LocalSaveDataManager.Instance.SaveHeroData("_GeniusStoreData", saveData);
            Singleton<ServerDataManager>.Instance.SaveGeniusStoreData(saveData);
        }

        public void LoadGeniusStoreSaveData()
        {
            // Restores into backing fields, so loading does not trigger the setters' events or
            // re-save.
            GeniusStoreSaveData saveData = LocalSaveDataManager.Instance.LoadHeroData<GeniusStoreSaveData>("_GeniusStoreData");
            goldOnceTimes = saveData.goldOnceTimes;
            IsTodayFree = saveData.IsTodayFree;
            IsTenFreeGet = saveData.IsTenFreeGet;
            goldTenceTimes = saveData.GoldTenceTimes;
            goldTenceLuckWeight = saveData.GoldTenceLuckWeight;
        }

        public void LoadServerStoreData(JsonData data)
        {
            // The server payload nests the save as a JSON string under
            // geniusStoreData.GeniusStoreData, so it is deserialized a second time.
            JsonData npcSkillData = data["geniusStoreData"];
            GeniusStoreSaveData allNSData = JsonHelper.Deserialize<GeniusStoreSaveData>(npcSkillData["GeniusStoreData"].ToString());

            IsTodayFree = allNSData.IsTodayFree;
            goldOnceTimes = allNSData.goldOnceTimes;
            IsTenFreeGet = allNSData.IsTenFreeGet;
            goldTenceTimes = allNSData.GoldTenceTimes;
            goldTenceLuckWeight = allNSData.GoldTenceLuckWeight;
            
        
        }

    }
}
