/*
 * Fans each per-hero persistence step out to the game's singleton managers in a fixed sequence.
 * LocalDataManager covers the lifecycle: set new-hero defaults, save, load, refresh derived
 * values, reset, and choose equipment tables by hero type. Every manager is reached through its
 * shared Instance, so all calls act on the same global state. OnNewDataCreated chains
 * initialization and saving, so a fresh hero is written to storage at once. ServerDataHelper is
 * separate: it takes one keyed entry from a LitJson object and deserializes it into typed objects,
 * or yields null when that entry is null.
 */
namespace IxdeZo.Data
{
    using System.Collections.Generic;
    using LitJson;

    /// <summary>
    /// The class is exposed to Lua through xLua and marked for stateless hotfixing.
    /// </summary>
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class LocalDataManager : Singleton<LocalDataManager>
    {
        /// <summary>
        /// Puts each listed manager into its default state for a newly created hero. It writes
        /// nothing to storage, so OnNewDataCreated saves right afterwards to persist the defaults.
        /// </summary>
        public void InitAllDataForNewHero()
        {
            // The current hero's own data goes first, the same hero-first order used by
            // SaveAllData, LoadAllData and Refresh.
            User.Me.CurHero.InitHeroData();

            EDTaskManager.Instance.InitNewHeroData();
            StoreManager.Instance.InitNewHeroData();
            EDActivityManager.Instance.InitNewHeroData();
            MonthCardManager.Instance.InitNewHeroData();
            DressStoreManager.Instance.InitNewHeroData();
            GeniusStoreManager.Instance.InitNewHeroData();
            SecretStageManager.Instance.InitNewHeroData();
            GameStatisticsData.Instance.InitNewHeroData();
            PrivilegeManager.Instance.InitNewHeroData();
            DailyDataManager.Instance.InitNewHeroData();
            MagicCardManager.Instance.InitNewHeroData();
            UpgradeManager.Instance.InitNewHeroData();
            GameSetting.Instance.InitNewHeroData();
            SignUpManager.Instance.InitNewHeroData();
            FensaVel.Guider.GuiderManager.Instance.InitNewHeroData();
            StageManager.Instance.InitNewHeroData();
            TurnPlateManager.Instance.InitNewHeroData();
            PetManager.Instance.InitNewHeroData();
            PetDrawingManager.Instance.InitNewHeroData();
            EDStageChestManager.Instance.InitNewHeroData();
            PurchaseActivityManager.Instance.InitNewHeroData();
            TimeLimitedGiftManager.Instance.InitNewHeroData();
            HappySevenDayManager.Instance.InitNewHeroData();
            DevelopFundManager.Instance.InitNewHeroData();
            EDTotalRankManager.Instance.InitNewHeroData();
            GuildTaskManager.Instance.InitNewHeroData();
            JewelManager.Instance.InitNewHeroData();
        }

        /// <summary>
        /// Writes in-memory state to storage. Several managers keep more than one stored record and
        /// get one call per record; for example, the pet manager saves its pets, fragments and
        /// slots separately.
        /// </summary>
        public void SaveAllData()
        {
            User.Me.CurHero.SaveHeroData();
            StoreManager.Instance.SaveCommonStoreData();
            GeniusStoreManager.Instance.SaveGeniusStoreSaveData();
            EDTaskManager.Instance.Save();
            GameStatisticsData.Instance.Save();
            UpgradeManager.Instance.Save();
            SignUpManager.Instance.SaveSignUpManagerData();
            PrivilegeManager.Instance.Save();
            GameSetting.Instance.Save();
            DailyDataManager.Instance.Save();
            EDActivityManager.Instance.Save();
            FensaVel.Guider.GuiderManager.Instance.Save();
            OffLineRewardManager.Instance.Save();
            SecretStageManager.Instance.Save();
            DressStoreManager.Instance.Save();
            OffLineRewardManager.Instance.Save();
            TurnPlateManager.Instance.Save();
            HappySevenDayManager.Instance.Save();
            EDStageChestManager.Instance.SaveStageChestData();
            PetManager.Instance.SavePetData();
            PetManager.Instance.SavePetFragData();
            PetManager.Instance.SavePetSlotData();
            PetDrawingManager.Instance.SavePetDrawingData();
            PetDrawingManager.Instance.SavePetEggData();
            PurchaseActivityManager.Instance.Save();
            PurchaseActivityManager.Instance.SaveSevenDayData();
            TimeLimitedGiftManager.Instance.Save();
            DevelopFundManager.Instance.Save();
            GuildTaskManager.Instance.Save();
            GuildTaskManager.Instance.SaveTaskList();
            GuildStoreManager.Instance.Save();
            EDTotalRankManager.Instance.Save();
            GuildDataManager.Instance.SaveGuildCommonData();
            GuildDataManager.Instance.SaveGuildBossRewardData();
            JewelManager.Instance.SaveBagJewel();
            JewelManager.Instance.SaveEquipedList();
            JewelManager.Instance.SaveJewelTaskData();
        }

        /// <summary>
        /// Restores state from storage, largely using the same records that SaveAllData writes.
        /// Each record that is saved needs a matching load here, or it will be written but never
        /// read back.
        /// </summary>
        public void LoadAllData()
        {
            User.Me.CurHero.LoadHeroData();

            StoreManager.Instance.LoadCommonSotreData();
            GeniusStoreManager.Instance.LoadGeniusStoreSaveData();
            EDTaskManager.Instance.Load();
            GameStatisticsData.Instance.Load();
            UpgradeManager.Instance.Load();
            SignUpManager.Instance.LoadSignUpManagerData();
            GameSetting.Instance.Load();
            DailyDataManager.Instance.Load();
            EDActivityManager.Instance.Load();
            SecretStageManager.Instance.Load();
            FensaVel.Guider.GuiderManager.Instance.Load();
            PrivilegeManager.Instance.Load();
            MagicCardManager.Instance.Load();
            DressStoreManager.Instance.LoadDressStoreData();
            OffLineRewardManager.Instance.Load();
            TurnPlateManager.Instance.Load();
            HappySevenDayManager.Instance.Load();
            EDStageChestManager.Instance.LoadStageChestData();
            PetManager.Instance.LoadPetSaveData();
            PetManager.Instance.LoadPetFragData();
            PetManager.Instance.LoadPetSlotSaveData();
            PetDrawingManager.Instance.LoadPetDrawingData();
            PetDrawingManager.Instance.LoadPetEggData();
            PurchaseActivityManager.Instance.Load();
            TimeLimitedGiftManager.Instance.Load();
            DevelopFundManager.Instance.Load();
            GuildTaskManager.Instance.Load();
            GuildTaskManager.Instance.LoadTaskList();
            GuildStoreManager.Instance.Load();
            EDTotalRankManager.Instance.Load();
            GuildDataManager.Instance.LoadGuildCommonData();
            GuildDataManager.Instance.LoadGuildBossRewardData();
            JewelManager.Instance.LoadBagJewel();
            JewelManager.Instance.LoadEquipedList();
            JewelManager.Instance.LoadJewelTaskData();
        }

        /// <summary>
        /// Recomputes values from the current hero and manager state. Running it before that state
        /// is loaded would feed it default or stale values.
        /// </summary>
        public void Refresh()
        {
            User.Me.CurHero.RefreshData();
            FensaVel.Guider.GuiderManager.Instance.Refresh();
            EDTaskManager.Instance.RefreshData();
            UpgradeManager.Instance.RefreshData();
            StageManager.Instance.Refresh();
            // Feeds the activity manager's own ActivityDay back into its setter after an int cast.
            // This rebuilds whatever SetActivityValue derives from the stored day.
            EDActivityManager.Instance.SetActivityValue((int)EDActivityManager.Instance.ActivityDay);
            // Follows the same pattern for the purchase activity: its accumulated sum goes back
            // through SetSumUpValue to rebuild dependent state.
            PurchaseActivityManager.Instance.SetSumUpValue(PurchaseActivityManager.Instance.PurchaseActivitySumValue);
            HappySevenDayManager.Instance.RefreshData();
            PetManager.Instance.RefreshPetSlot();
            NewLogicManager.Instance.Refresh();
            StageStateManager.Instance.Refresh();
            // Refreshes the development fund from the current hero's level, cast to int.
            DevelopFundManager.Instance.SetFundValue((int)User.Me.CurHero.CurLevel);
            EDTotalRankManager.Instance.RefreshPowerFight();
            GuildTaskManager.Instance.RefreshData();
        }

        /// <summary>
        /// Returns the managers to new-hero defaults without touching the current hero's own data,
        /// unlike InitAllDataForNewHero. It also resets stage state and UI windows, and saves
        /// nothing.
        /// </summary>
        public void ResetData()
        {
            StageStateManager.Instance.InitNewHeroData();
            EDTaskManager.Instance.InitNewHeroData();
            StoreManager.Instance.InitNewHeroData();
            EDActivityManager.Instance.InitNewHeroData();
            MonthCardManager.Instance.InitNewHeroData();
            DressStoreManager.Instance.InitNewHeroData();
            GeniusStoreManager.Instance.InitNewHeroData();
            SecretStageManager.Instance.InitNewHeroData();
            GameStatisticsData.Instance.InitNewHeroData();
            PrivilegeManager.Instance.InitNewHeroData();
            DailyDataManager.Instance.InitNewHeroData();
            MagicCardManager.Instance.InitNewHeroData();
            UpgradeManager.Instance.InitNewHeroData();
            TurnPlateManager.Instance.InitNewHeroData();
            FensaVel.Guider.GuiderManager.Instance.InitNewHeroData();
            // UI windows are reset midway through the manager resets, so the managers called after
            // this line run with the UI already reset.
            FensaVel.UI.MMUIManager.Instance.ResetUIWindow();
            EDStageChestManager.Instance.InitNewHeroData();
            PetManager.Instance.InitNewHeroData();
            // The pet drawing manager is reset through ResetPetDrawing here, whereas
            // InitAllDataForNewHero calls its InitNewHeroData.
            PetDrawingManager.Instance.ResetPetDrawing();
            PurchaseActivityManager.Instance.InitNewHeroData();
            TimeLimitedGiftManager.Instance.InitNewHeroData();
            HappySevenDayManager.Instance.InitNewHeroData();
            DevelopFundManager.Instance.InitNewHeroData();
            GuildStoreManager.Instance.InitNewHeroData();
            GuildTaskManager.Instance.InitNewHeroData();
            EDTotalRankManager.Instance.InitNewHeroData();
            StageManager.Instance.InitNewHeroData();
            JewelManager.Instance.InitNewHeroData();
        }

        public void OnNewDataCreated()
        {
            // Initialization must come before saving. In the reverse order, the save would write
            // whatever was in memory before the defaults were applied.
            InitAllDataForNewHero();
            SaveAllData();
        }


        /// <summary>
        /// Points the equipment and refine managers at the tables for the given hero type. This
        /// works separately from save and load.
        /// </summary>
        public void SetHeroBasedData(HeroType type)
        {
            EquipManager.Instance.SetTableToUseBasedOnCurHero(type);
            EquipRefineManager.Instance.SetRefineTableToUseBasedOnCurHero(type);
        }
    }


    /// <summary>
    /// Holds stateless helpers that read typed values out of server JSON data.
    /// </summary>
    public class ServerDataHelper
    {
        /// <summary>
        /// Returns the list stored under key in data, or null when that entry is null. The entry is
        /// turned back into JSON text and parsed by JsonHelper into objects of type T.
        /// </summary>
        public static List<T> LoadServerDataList<T>(JsonData data, string key) where T : class
        {
            // Only a null entry returns null here, so callers can tell a null entry apart from
            // whatever JsonHelper returns for an empty array.
            if (data[key] != null)
            {
                return JsonHelper.JsonToClasses<T>(data[key].ToString());
            }

            return null;
        }

        /// <summary>
        /// Works as the single-object counterpart of LoadServerDataList, with the same rule: a null
        /// entry yields null instead of a deserialized T.
        /// </summary>
        public static T LoadServerData<T>(JsonData data, string key) where T : class
        {
            if (data[key] != null)
            {
                // ToString hands JsonHelper only this entry's JSON text, so the nested value is
                // deserialized without the surrounding data.
                return JsonHelper.Deserialize<T>(data[key].ToString());
            }

            return null;
        }
    }
}
