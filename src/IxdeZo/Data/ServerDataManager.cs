/*
 * Packs parts of the current hero's game state into LitJson JsonData payloads, sends them through
 * the ServerManager singleton, and restores state from a received server reply. Each Save method
 * builds a new JsonData, fills it from its arguments and from User.Me.CurHero, adds the current
 * hero's UUID, and makes one Send call under its own message name. Nothing is cached between
 * calls; the only field is TotalKeyNum, which ValidateLocalData uses to check how many local save
 * keys exist. For recovery, SendServerDataRequest sends the hero's UUID under "recoveryData", and
 * OnGetServerData passes one received JsonData to the hero and to a fixed sequence of singleton
 * managers.
 */
using System;
using System.Collections.Generic;
using LitJson;
using FensaVel;
using FensaVel.Guider;
using UnityEngine;

namespace IxdeZo.Data
{
    /// <summary>
    /// XLua attributes list the class for Lua access with GenFlag.No and make its methods open to
    /// stateless hotfix patches. A patched body can replace any method here, so message names and
    /// field keys may differ at run time from what is written below.
    /// </summary>
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class ServerDataManager : Singleton<ServerDataManager>
    {
        /// <summary>
        /// Sends one flat object under "heroCommonData". Most fields come from commonData.
        /// CurrentPower and HeroUUID are read from the live current hero when the call runs, so
        /// they reflect the hero at send time even if commonData was captured earlier.
        /// </summary>
        public void SaveHeroCommonData(HeroCommonSaveData commonData)
        {
            JsonData heroCommonData = new JsonData();
            heroCommonData["BagCapacity"] = commonData.BagCapacity;
            heroCommonData["CurMaxStage"] = commonData.CurMaxStage;
            heroCommonData["LeftAttribute"] = commonData.LeftAttribute;
            heroCommonData["CurLevel"] = commonData.CurLevel;
            // JsonData holds int, long, double, bool and string values, so experience and gold are
            // converted to double. If they are 64-bit integers, values above 2^53 (about 9.0e15)
            // are rounded by this conversion.
            heroCommonData["CurExp"] = (double)commonData.CurExp;
            heroCommonData["Gold"] = (double)commonData.Gold;
            heroCommonData["MeltValue"] = commonData.MeltValue;
            heroCommonData["CurrentHonour"] = commonData.CurrentHonour;
            heroCommonData["TotalHonour"] = commonData.TotalHonour;
            heroCommonData["FriendCoin"] = commonData.FriendCoin;
            heroCommonData["Diamond"] = commonData.Diamond;
            // TotalPower is stored without a cast, so its type must already be one that JsonData
            // accepts.
            heroCommonData["CurrentPower"] = User.Me.CurHero.TotalPower;
            heroCommonData["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // DBHelper flattens the stage chest int list into one string. This field is sent as a
            // string value, not as a JSON array.
            heroCommonData["StageChestData"] = FensaVel.Helper.DBHelper.GetStringFromIntList(commonData.StageChestGetData);
            // One Send per call. This method does no queueing, retrying or result check, so
            // delivery depends only on ServerManager.
            MonoSingleton<ServerManager>.Instance.Send("heroCommonData", heroCommonData);
            
        }

        /// <summary>
        /// 保存装备系统数据，包括穿戴在身上、放在背包的数据
        /// </summary>
        public void SaveHeroEquipData(List<EquipSaveData> epBagSaveDataList, List<EquipSaveData> epWearSaveDataList, List<EquipSaveData> forgeEquipDataList, string forgeCostData)
        {

            // Each list is serialized by JsonHelper separately and stored as its own field, so
            // bag, worn and forge equipment go to the server in a single "heroEquipData" message.
            JsonData heroEquipData = new JsonData();
            heroEquipData["BagEquipData"] = JsonHelper.Serialize(epBagSaveDataList);
            heroEquipData["WearEquipData"] = JsonHelper.Serialize(epWearSaveDataList);
            heroEquipData["ForgeEquipData"] = JsonHelper.Serialize(forgeEquipDataList);
            // forgeCostData is already a string and is stored as given, without parsing.
            heroEquipData["ForgeCostData"] = forgeCostData;
            // Every payload in this class is tagged with the current hero's UUID, read when the
            // payload is built. A hero switch between collecting the data and calling Save would
            // attach the data to the new hero.
            heroEquipData["HeroUUID"] = User.Me.CurHero.HeroUUID;

            MonoSingleton<ServerManager>.Instance.Send("heroEquipData", heroEquipData);
        }


        /// <summary>
        /// 保存时装系统数据，包括穿戴在身上、放在背包的数据
        /// </summary>
        public void SaveHeroFashionData(List<FashionSaveData> bagFashionSaveDataList, List<FashionSaveData> faWearSaveDataList)
        {

            // Same shape as the equipment save: bag and worn fashion lists are serialized
            // separately and sent together with the UUID.
            JsonData heroFashionData = new JsonData();
            heroFashionData["BagFashionData"] = JsonHelper.Serialize(bagFashionSaveDataList);
            heroFashionData["WearFashionData"] = JsonHelper.Serialize(faWearSaveDataList);
            heroFashionData["HeroUUID"] = User.Me.CurHero.HeroUUID;

            MonoSingleton<ServerManager>.Instance.Send("heroFashionData", heroFashionData);
        }

        public void SaveHeroGeniusData(List<GeniusSaveData> geSaveDataList,
                                       List<GeniusSlotSaveData> gsDataList,
                                       List<GeniusFragSaveData> gfDataList,
                                       List<ChestGenuisInfo> cgDataList)
        {
            // The four genius lists (entries, slots, fragments, chest info) are sent in one
            // message, so the receiver gets them as one consistent set.
            JsonData heroGeniusData = new JsonData();
            heroGeniusData["GeniusData"] = JsonHelper.Serialize(geSaveDataList);
            heroGeniusData["GeniusSlotData"] = JsonHelper.Serialize(gsDataList);
            heroGeniusData["GeniusFragData"] = JsonHelper.Serialize(gfDataList);
            heroGeniusData["GeniusChestData"] = JsonHelper.Serialize(cgDataList);
            heroGeniusData["HeroUUID"] = User.Me.CurHero.HeroUUID;

            MonoSingleton<ServerManager>.Instance.Send("heroGeniusData", heroGeniusData);
        }

        public void SaveHeroSkillData(List<SkillSaveData> skillSaveDataList, List<SkillSlotSaveData> ssDataList)
        {
            // Skills and their slot layout go in the same message, so a slot never arrives without
            // the skill list it refers to.
            JsonData heroSkillData = new JsonData();
            heroSkillData["SkillData"] = JsonHelper.Serialize(skillSaveDataList);
            heroSkillData["SkillSlotData"] = JsonHelper.Serialize(ssDataList);
            heroSkillData["HeroUUID"] = User.Me.CurHero.HeroUUID;

            MonoSingleton<ServerManager>.Instance.Send("heroSkillData", heroSkillData);
        }

        /// <summary>
        /// 保存玩家的精炼等级数据
        /// </summary>
        public void SaveHeroRefineData()
        {
            // Unlike most saves, this payload is a bare JSON array with no top-level object.
            JsonData jd = new JsonData();
            // The type is set to Array before any Add. An empty PosRefineData still produces an
            // array payload rather than a JsonData with no type.
            jd.SetJsonType(JsonType.Array);
            // There is one element per entry of the current hero's PosRefineData. Dictionary
            // enumeration order is not defined, so the Position field, not the array index,
            // identifies each entry.
            foreach (var item in User.Me.CurHero.PosRefineData.Values)
            {
                JsonData temp = new JsonData();
                // EquipPosition is written as its ToString text, not as a number.
                temp["Position"] = item.EquipPosition.ToString();
                temp["CurrentLevel"] = item.CurLevel;
                temp["CurrentRank"] = item.CurRank;
                // A bare array has no place for a shared UUID, so it is repeated in every element.
                // An empty dictionary therefore sends an empty array that carries no UUID at all.
                temp["HeroUUID"] = User.Me.CurHero.HeroUUID;

                jd.Add(temp);
            }

            MonoSingleton<ServerManager>.Instance.Send("heroRefineData", jd);
        }

        /// <summary>
        /// 保存玩家的（消耗品）物品数据
        /// </summary>
        public void SaveHeroItemData(string itemSaveData)
        {
            // The item data is already serialized by the caller and is placed as one string field,
            // without parsing.
            JsonData jd = new JsonData();
            jd["ItemData"] = itemSaveData;
            jd["HeroUUID"] = User.Me.CurHero.HeroUUID;

            MonoSingleton<ServerManager>.Instance.Send("heroItemData", jd);
        }

        //保存玩家属性数据
        public void SaveHeroAttriData(FLAttribute flAttri)
        {
            // The six base attributes are cast to double because JsonData takes double but not
            // float. SaveHeroTotalAttri sends the hero's final attributes under the same key
            // names, but with the message "heroTotalAttri".
            JsonData jd = new JsonData();
            jd["Strength"] = (double)flAttri.Strength;
            jd["Spirit"] = (double)flAttri.Spirit;
            jd["Intelligence"] = (double)flAttri.Intelligence;
            jd["Agility"] = (double)flAttri.Agility;
            jd["Stamina"] = (double)flAttri.Stamina;
            jd["Luck"] = (double)flAttri.Luck;
            jd["HeroUUID"] = User.Me.CurHero.HeroUUID;

            MonoSingleton<ServerManager>.Instance.Send("heroAttriData", jd);
        }

        //保存玩家的圣物数据
        public void SaveHeroArtifactData(List<ArtifactSaveData> atSaveData)
        {
            JsonData jd = new JsonData();
            // The Array type is fixed before the loop, as in the refine save, so an empty artifact
            // list still sends an array.
            jd.SetJsonType(JsonType.Array);

            // If atSaveData is null, foreach throws NullReferenceException before Send, and
            // nothing is sent.
            foreach (var item in atSaveData)
            {
                JsonData temp = new JsonData();
                temp["ArtifactId"] = item.Id;
                temp["ArtifactLevel"] = item.Level;
                // Four activation flags and four double flags are written as separate booleans,
                // one pair per attribute index from 1 to 4.
                temp["IsActivateAttri1"] = item.IsActivateAttri1;
                temp["IsActivateAttri2"] = item.IsActivateAttri2;
                temp["IsActivateAttri3"] = item.IsActivateAttri3;
                temp["IsActivateAttri4"] = item.IsActivateAttri4;    
                temp["IsDoubleAttri1"] = item.IsDoubleAttri1;
                temp["IsDoubleAttri2"] = item.IsDoubleAttri2;
                temp["IsDoubleAttri3"] = item.IsDoubleAttri3;
                temp["IsDoubleAttri4"] = item.IsDoubleAttri4;
                // The UUID is repeated in each element, because the payload is an array; an empty
                // list sends [] with no UUID.
                temp["HeroUUID"] = User.Me.CurHero.HeroUUID;

                jd.Add(temp);
            }

            MonoSingleton<ServerManager>.Instance.Send("heroArtifactData", jd);
        }

        // 保存玩家的副本通关数据
        public void SaveHeroDungeonData(List<DungeonSaveData> saveDataList)
        {
            // This payload is an array of DungeonId and PassStageId pairs, built the same way as
            // the refine and artifact arrays, including the repeated UUID per element.
            JsonData jd = new JsonData();
            jd.SetJsonType(JsonType.Array);

            foreach (var item in saveDataList)
            {
                JsonData temp = new JsonData();

                temp["DungeonId"] = item.DungeonId;
                temp["PassStageId"] = item.PassStageId;
                temp["HeroUUID"] = User.Me.CurHero.HeroUUID;

                jd.Add(temp);
            }

            MonoSingleton<ServerManager>.Instance.Send("heroDungeonData", jd);
        }

        public void SaveCommonStoreData(List<NormalStoreItemSaveData> nsList)
        {
            JsonData cs = new JsonData();
            // The store saves from here on each wrap one or more serialized values plus the UUID
            // in an object, and send one message each.
            cs["StoreItemData"] = JsonHelper.Serialize(nsList);
            cs["HeroUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("commonStoreData", cs);
        }

        public void SaveDressStoreData(List<NormalStoreItemSaveData> dList, string theTime)
        {
            JsonData cs = new JsonData();
            // Dress store items are sent together with the LastRefreshTime string, so the refresh
            // moment is stored alongside the items it applies to.
            cs["DressStoreData"] = JsonHelper.Serialize(dList);
            cs["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The time is taken exactly as the caller formatted it; no parsing or conversion
            // happens here.
            cs["LastRefreshTime"] = theTime.ToString();
            MonoSingleton<ServerManager>.Instance.Send("dressStoreData", cs);
        }

        public void SaveGeniusStoreData(GeniusStoreSaveData sData)
        {
            JsonData cs = new JsonData();
            // GeniusStoreSaveData is serialized as a single object, not a list.
            cs["GeniusStoreData"] = JsonHelper.Serialize(sData);
            cs["HeroUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("geniusStoreData", cs);
        }

        public void SaveGuildStoreData(List<GuildStoreSaveData> gList)
        {
            JsonData gs = new JsonData();
            // The guild store list is serialized whole under "GuildStoreData".
            gs["GuildStoreData"] = JsonHelper.Serialize(gList);
            gs["HeroUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("guildStoreData", gs);
        }


        /// <summary>
        /// 保存任务数据
        /// </summary>
        public void SaveTaskData(List<AchievementTaskSaveData> aSaveList, List<DailyTaskSaveData> dSaveList, List<ChestTaskSaveData> cSaveList)
        {
            JsonData cs = new JsonData();
            // Achievement, daily and chest task lists share one "taskData" message, each under its
            // own key.
            cs["Achievement"] = JsonHelper.Serialize(aSaveList);
            cs["Daily"] = JsonHelper.Serialize(dSaveList);
            cs["Chest"] = JsonHelper.Serialize(cSaveList);
            cs["HeroUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("taskData", cs);
        }

        //保存公会任务总数据
        public void SaveGuildTaskData(GuildTaskCommonSaveData commonData)
        {
            JsonData cs = new JsonData();
            cs["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The guild task summary object is sent on its own, separate from the task lists that
            // SaveGuildTaskList sends.
            cs["GuildCommonData"] = JsonHelper.Serialize(commonData);
            MonoSingleton<ServerManager>.Instance.Send("guildTaskCommonData", cs);
        }

        //保存公会任务列表
        public void SaveGuildTaskList(List<GuildTaskSaveData> cList, List<GuildTaskSaveData> fList)
        {
            JsonData cs = new JsonData();
            cs["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // Current and finished guild tasks use the same save type and are told apart only by
            // their keys, CurrentData and FinishData.
            cs["CurrentData"] = JsonHelper.Serialize(cList);
            cs["FinishData"] = JsonHelper.Serialize(fList);
            MonoSingleton<ServerManager>.Instance.Send("guildTaskListData", cs);
        }

        public void SaveServerGameStatistics(GameStatisticsSaveData ssData)
        {
            JsonData cs = new JsonData();
            // The statistics object is serialized as a whole under "GameStatisticData".
            cs["GameStatisticData"] = JsonHelper.Serialize(ssData);
            cs["HeroUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("gameStatisticData", cs);
        }

        public void SaveDailyResetData(DailyCommonSaveData dcData)
        {
            JsonData cs = new JsonData();
            // The daily reset object is sent whole under "dailyResetData".
            cs["DailyResetData"] = JsonHelper.Serialize(dcData);
            cs["HeroUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("dailyResetData", cs);
        }

        public void SaveSignUpData(SignUpManagerSaveData ssData)
        {
            JsonData cs = new JsonData();
            // The sign-up state is sent whole, as one serialized object.
            cs["SignUpSaveData"] = JsonHelper.Serialize(ssData);
            cs["HeroUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("signUpSaveData", cs);
        }

        public void SaveUpgradeData(UpgradeSaveData upData)
        {
            JsonData cs = new JsonData();
            // The upgrade state is serialized as one object.
            cs["UpgradeData"] = JsonHelper.Serialize(upData);
            cs["HeroUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("upgradeData", cs);
        }

        public void SaveEDActivityData(EDActivityCommonSaveData edaData, List<EDActivitySaveData> theList)
        {
            JsonData cs = new JsonData();
            // The shared activity object and the per-entry list are sent together under the
            // message "activityData".
            cs["SevenDayActivity"] = JsonHelper.Serialize(edaData);
            cs["SevenDayActivityInfo"] = JsonHelper.Serialize(theList);
            cs["HeroUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("activityData", cs);
        }

        public void SaveTeamSecretData(SecretStageSaveData ssdata, List<SecretSaveData> theList)
        {
            JsonData cs = new JsonData();
            // Secret stage progress and the list of all secret entries travel in one
            // "teamSecretData" message.
            cs["TeamSecretData"] = JsonHelper.Serialize(ssdata);
            cs["AllTeamSecretData"] = JsonHelper.Serialize(theList);            
            cs["HeroUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("teamSecretData", cs);
        }
        
        public void SavePrivilegeData(List<PrivilegeRewardSaveData> pData)
        {
            JsonData cs = new JsonData();
            // The privilege reward list is serialized under "PrivilegeRewardData".
            cs["PrivilegeRewardData"] = JsonHelper.Serialize(pData);
            cs["HeroUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("privilegeRewardData", cs);
        }

        public void SaveMagicCardData(List<MagicCardSaveData> cData)
        {
            JsonData cs = new JsonData();
            // The magic card list is serialized under "MagicCardData".
            cs["MagicCardData"] = JsonHelper.Serialize(cData);
            cs["HeroUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("magicCardData", cs);
        }

        public void SaveGuiderData(List<GuiderSaveData> gSaveData)
        {
            JsonData s = new JsonData();
            // The guide progress list is serialized under "GuiderData".
            s["GuiderData"] = JsonHelper.Serialize(gSaveData);
            s["HeroUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("guiderData", s);
        }

        /// <summary>
        /// Takes no argument and reads FinalFLAttribute from the current hero at call time. The key
        /// order differs from SaveHeroAttriData, which has no effect on a JSON object.
        /// </summary>
        public void SaveHeroTotalAttri()
        {
            JsonData heroTA = new JsonData();
            heroTA["HeroUUID"] = User.Me.CurHero.HeroUUID;
            heroTA["Strength"] = (double)User.Me.CurHero.FinalFLAttribute.Strength;
            heroTA["Agility"] = (double)User.Me.CurHero.FinalFLAttribute.Agility;
            heroTA["Intelligence"] = (double)User.Me.CurHero.FinalFLAttribute.Intelligence;
            heroTA["Stamina"] = (double)User.Me.CurHero.FinalFLAttribute.Stamina;
            heroTA["Spirit"] = (double)User.Me.CurHero.FinalFLAttribute.Spirit;
            heroTA["Luck"] = (double)User.Me.CurHero.FinalFLAttribute.Luck;
            MonoSingleton<ServerManager>.Instance.Send("heroTotalAttri", heroTA);
        }

        public void SaveOfflineRewardData(OffLineRewardSaveData lineData)
        {
            JsonData jd = new JsonData();
            jd["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The offline reward state is serialized as one object.
            jd["OfflineRewardData"] = JsonHelper.Serialize(lineData);
            MonoSingleton<ServerManager>.Instance.Send("offlineRewardData", jd);
        }

        public void SaveTurnPlateData(PlateRewardSaveData prData)
        {
            JsonData jd = new JsonData();
            jd["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The turn-plate reward state is serialized under "PlateData".
            jd["PlateData"] = JsonHelper.Serialize(prData);
            MonoSingleton<ServerManager>.Instance.Send("plateData", jd);
        }

        public void SaveStageChestData(List<EDStageChestInfoSaveData> chestData)
        {
            JsonData j = new JsonData();
            j["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The stage chest list is serialized whole. It is separate from the StageChestData
            // string inside the common hero save.
            j["EDStageChestData"] = JsonHelper.Serialize(chestData);     
            MonoSingleton<ServerManager>.Instance.Send("edStageChestData", j);
        }

        public void SaveHappySevenDayData(HappySevenDaySaveData hsData, List<HappySevenSaveData> listData)
        {
            JsonData hd = new JsonData();
            hd["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The shared happy-seven-day object and its entry list are sent together.
            hd["CommonHappyData"] = JsonHelper.Serialize(hsData);
            hd["HappySevenData"] = JsonHelper.Serialize(listData);
            MonoSingleton<ServerManager>.Instance.Send("happySeven", hd);
        }

        public void SaveServerPetSlotData(List<PetSaveData> theList)
        {
            // The pet slot and pet saves both take List<PetSaveData>. Only the message name
            // ("petSlot" or "petData") and the field key tell them apart.
            JsonData pSlot = new JsonData();
            pSlot["HeroUUID"] = User.Me.CurHero.HeroUUID;
            pSlot["PetSlotData"] = JsonHelper.Serialize(theList);
            MonoSingleton<ServerManager>.Instance.Send("petSlot", pSlot);
        }

        public void SaveServerPetData(List<PetSaveData> theList)
        {
            JsonData pSlot = new JsonData();
            pSlot["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The full pet list is sent under "petData" with key PetData.
            pSlot["PetData"] = JsonHelper.Serialize(theList);
            MonoSingleton<ServerManager>.Instance.Send("petData", pSlot);
        }

        public void SaveServerPetFragData(List<PetFragSaveData> theList)
        {
            JsonData pSlot = new JsonData();
            pSlot["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // Pet fragments are sent under "petFrag".
            pSlot["PetFragData"] = JsonHelper.Serialize(theList);
            MonoSingleton<ServerManager>.Instance.Send("petFrag", pSlot);
        }

        public void SavePetDrawingData(List<PetDrawingSaveData> theList)
        {
            JsonData pSlot = new JsonData();
            pSlot["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // Pet drawing entries are sent under "petDrawing".
            pSlot["PetDrawingData"] = JsonHelper.Serialize(theList);
            MonoSingleton<ServerManager>.Instance.Send("petDrawing", pSlot);
        }

        public void SavePetEggData(List<PetEggSaveData> theList)
        {
            // The egg and gift saves both take List<PetEggSaveData>. They differ only in key and
            // message name ("petEgg" or "petGift").
            JsonData pSlot = new JsonData();
            pSlot["HeroUUID"] = User.Me.CurHero.HeroUUID;
            pSlot["PetEggData"] = JsonHelper.Serialize(theList);
            MonoSingleton<ServerManager>.Instance.Send("petEgg", pSlot);
        }

        public void SavePetGiftData(List<PetEggSaveData> theList)
        {
            JsonData pSlot = new JsonData();
            pSlot["HeroUUID"] = User.Me.CurHero.HeroUUID;
            pSlot["PetGiftData"] = JsonHelper.Serialize(theList);
            MonoSingleton<ServerManager>.Instance.Send("petGift", pSlot);
        }

        public void SavePurchaseActivityData(List<EDActivitySaveData> sumUpList, List<EDActivitySaveData> dailyList)
        {
            JsonData pDia = new JsonData();
            pDia["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The cumulative and daily purchase lists share a type and are separated only by their
            // keys.
            pDia["SumUpDiamond"] = JsonHelper.Serialize(sumUpList);
            pDia["DailyDiamond"] = JsonHelper.Serialize(dailyList);
            MonoSingleton<ServerManager>.Instance.Send("purchaseActivityData", pDia);
        }

        public void SaveSevenDayDiamondData(List<SevenDayActivitySaveData> diamondList)
        {
            JsonData pDia = new JsonData();
            pDia["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The seven-day purchase list is sent under its own message, "purchaseSevenDaily".
            pDia["PurchaseSevenDaily"] = JsonHelper.Serialize(diamondList);
            MonoSingleton<ServerManager>.Instance.Send("purchaseSevenDaily", pDia);
        }

        public void SaveDevelopFundData(FundSaveClass common,List<EDActivitySaveData> theList)
        {
            JsonData fd = new JsonData();
            fd["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The shared fund object and the fund entry list are sent in one "developFund"
            // message.
            fd["CommonFundData"] = JsonHelper.Serialize(common);
            fd["CommonFundDataList"] = JsonHelper.Serialize(theList);
            MonoSingleton<ServerManager>.Instance.Send("developFund", fd);
        }

        public void SaveTimeLimitedGiftData(CommonTimeLimitedSaveClass commonSaveData, List<TimeLimitedGiftSaveData> giftList,List<EDActivitySaveData> loginList,List<EDActivitySaveData> consumeList,List<EDActivitySaveData> purchaseList)
        {
            JsonData tld = new JsonData();
            tld["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // One message carries five parts: the shared state, the gift list, and the login,
            // consume and purchase activity lists.
            tld["CommonTimeLimitedActivity"] = JsonHelper.Serialize(commonSaveData);
            tld["PrivilegeGift"] = JsonHelper.Serialize(giftList);
            tld["TotalLogin"] = JsonHelper.Serialize(loginList);
            tld["TotalConsume"] = JsonHelper.Serialize(consumeList);
            tld["TotalPurchase"] = JsonHelper.Serialize(purchaseList);
            MonoSingleton<ServerManager>.Instance.Send("timeLimitedGift", tld);
        }

        public void SavePowerRankReward(List<EDActivitySaveData> theList)
        {
            JsonData fd = new JsonData();
            fd["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The power rank reward list is serialized under "PowerRankReward".
            fd["PowerRankReward"] = JsonHelper.Serialize(theList);
            MonoSingleton<ServerManager>.Instance.Send("powerRankReward", fd);
        }

        public void SaveGuildData(GuildCommonSaveData sd)
        {
            JsonData gui = new JsonData();
            gui["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // Only the guild gold is sent, and it is sent as ToString text, not as a number; no
            // other field of sd is included.
            gui["guildGold"] = sd.MyGuildGold.ToString();
            MonoSingleton<ServerManager>.Instance.Send("saveGuildCommonData", gui);
        }

        /// <summary>
        /// 保存公会boss奖励数据
        /// </summary>
        public void SaveGuildBossRewardData(GuildBossRewardSaveData sd) 
        {
            var bossinfo = new JsonData();
            bossinfo["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The rank reward record is sent as ToString text. The damage and kill reward lists
            // below are serialized by JsonHelper.
            bossinfo["guildRankRewardRecord"] = sd.GuildRankPrizeRecord.ToString();
            bossinfo["totalDamageRewardRecord"] = JsonHelper.Serialize(sd.BossTotalDamagePrizeRecordList);
            bossinfo["killRewardRecord"] = JsonHelper.Serialize(sd.BossKillPrizeRecordList);
            MonoSingleton<ServerManager>.Instance.Send("saveGuildBossRewardData", bossinfo);
        }

        public void SaveJewelEquipedList(List<EquipJewelSaveData> theList)
        {
            JsonData joi = new JsonData();
            joi["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The list of equipped jewels is serialized under "EquipedJewelData".
            joi["EquipedJewelData"] = JsonHelper.Serialize(theList);
            MonoSingleton<ServerManager>.Instance.Send("saveEquipedJewelData", joi);
        }

        public void SaveJewelsBagList(Dictionary<int, int> theDic)
        {
            JsonData bj = new JsonData();
            bj["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The bag jewel dictionary is serialized whole by JsonHelper.
            bj["BagJewelData"] = JsonHelper.Serialize(theDic);
            MonoSingleton<ServerManager>.Instance.Send("saveBagJewelData", bj);
        }

        public void SaveJewelLevelData(Dictionary<int, bool> commonDic,Dictionary<int, bool> superDic)
        {
            JsonData com = new JsonData();
            com["HeroUUID"] = User.Me.CurHero.HeroUUID;
            // The common and super jewel dictionaries are sent together under the message
            // "jewelTaskData".
            com["CommonJewelDic"] = JsonHelper.Serialize(commonDic);
            com["SuperJewelDic"] = JsonHelper.Serialize(superDic);
            MonoSingleton<ServerManager>.Instance.Send("jewelTaskData", com);
        }

        /// <summary>
        /// 本地存储数据验证
        /// </summary>
        public int TotalKeyNum = 52;
        /// <summary>
        /// Counts the entries of LocalSaveDataManager's DataKeyList that start with baseKey. It
        /// returns true when that count is within 10 of TotalKeyNum, which is a public field that
        /// callers can change. With 52: 45 keys gives |52−45| = 7, so true; 40 gives 12, so false;
        /// 62 gives 10, so true; 63 gives 11, so false; no matching keys gives 52, so false.
        /// </summary>
        public bool ValidateLocalData(string baseKey)
        {
            var keyCount = 0;
            foreach (var k in SerializeSingleton<LocalSaveDataManager>.Instance.DataKeyList)
            {
                // StartsWith with a single string argument compares case-sensitively using the
                // current culture, not ordinal comparison.
                if (k.StartsWith(baseKey))
                {
                    keyCount++;
                }
            }

            // The logged number is keyCount, the count of matches just made, not TotalKeyNum.
            Debug.Log("totalkeynum = " + keyCount);

            // The tolerance applies in both directions, so missing keys and extra keys are judged
            // the same way.
            return Mathf.Abs(TotalKeyNum - keyCount) <= 10;
        }

        /// <summary>
        /// 发消息给server，查看有没有数据
        /// </summary>
        public void SendServerDataRequest()
        {
            JsonData sr = new JsonData();
            // The UUID key here is "myUUID", not the "HeroUUID" that every save payload uses.
            sr["myUUID"] = User.Me.CurHero.HeroUUID;

            // Unlike the saves, this call passes a third argument to Send; its role depends on
            // ServerManager.
            MonoSingleton<ServerManager>.Instance.Send("recoveryData", sr, "recoveryData");
        }

        /// <summary>
        /// 接收到数据还原
        /// </summary>
        public void OnGetServerData(JsonData data)
        {
            // The hero is restored first. Every loader after it receives the whole reply object.
            // There is no try/catch, so an exception in any loader stops all the loaders after it,
            // and those managers keep their earlier state.
            User.Me.CurHero.LoadServerData(data);
            Singleton<DailyDataManager>.Instance.LoadServerData(data);
            Singleton<StoreManager>.Instance.LoadStoreServerData(data);
            Singleton<GeniusStoreManager>.Instance.LoadServerStoreData(data);
            Singleton<EDTaskManager>.Instance.LoadServerSaveData(data);
            Singleton<SignUpManager>.Instance.LoadServerSignUpManagerData(data);
            Singleton<GameStatisticsData>.Instance.LoadServerSaveData(data);

            Singleton<EDActivityManager>.Instance.LoadServerData(data);

            Singleton<GuiderManager>.Instance.LoadGuiderServerData(data);
            Singleton<UpgradeManager>.Instance.LoadFromServer(data);
            Singleton<SecretStageManager>.Instance.LoadFromServer(data);

            Singleton<PrivilegeManager>.Instance.LoadFromServer(data);

            Singleton<MagicCardManager>.Instance.LoadFromServer(data);

            Singleton<DressStoreManager>.Instance.LoadDressStoreDataFromServer(data);
            Singleton<OffLineRewardManager>.Instance.LoadFromServer(data);
             
            Singleton<HappySevenDayManager>.Instance.LoadFromServer(data);

            Singleton<TurnPlateManager>.Instance.LoadFromServer(data);

            Singleton<EDStageChestManager>.Instance.LoadStageChestDataFromServer(data);
            // PetManager restores pets, then fragments, then slots, in three separate calls on the
            // same reply.
            Singleton<PetManager>.Instance.LoadPetDataFromServer(data);
            Singleton<PetManager>.Instance.LoadPetFragDataFromServer(data);
            Singleton<PetManager>.Instance.LoadPetSlotDataFromServer(data);

            // PetDrawingManager restores drawings, then eggs, then gifts, in the same way.
            Singleton<PetDrawingManager>.Instance.LoadPetDrawingDataFromServer(data);
            Singleton<PetDrawingManager>.Instance.LoadPetEggDataFromServer(data);
            Singleton<PetDrawingManager>.Instance.LoadPetGiftDataFromServer(data);
            Singleton<PurchaseActivityManager>.Instance.LoadServerData(data);

            Singleton<GuildDataManager>.Instance.LoadGuildCommonDataFromServer(data);
            Singleton<PurchaseActivityManager>.Instance.LoadSevenDayData(data);

            Singleton<DevelopFundManager>.Instance.LoadFromServer(data);

            Singleton<TimeLimitedGiftManager>.Instance.LoadFromServer(data);

            Singleton<EDTotalRankManager>.Instance.LoadFromServer(data);
            Singleton<GuildStoreManager>.Instance.LoadFromServer(data);
            // Guild task state is restored in two steps: the summary data first, then the current
            // and finished task lists.
            Singleton<GuildTaskManager>.Instance.LoadServer(data);
            Singleton<GuildTaskManager>.Instance.LoadListFromServer(data);

            Singleton<GuildDataManager>.Instance.LoadGuildCommonDataFromServer(data);
            
            // Guild boss reward records and equipped jewels are the last parts restored from the
            // reply.
            Singleton<GuildDataManager>.Instance.LoadGuildBossRewardDataFromServer(data);
            Singleton<JewelManager>.Instance.LoadEquipFromServer(data);
        }
        
    }
}
