/*
 * Runs the daily sign-in: a 30-slot prize calendar drawn from one page of the SignUpPrizeData
 * table, plus cumulative milestone rewards paid in diamonds. Its state is the slot position, the
 * page id, the total sign-in count, the next milestone index and a flag that allows one claim per
 * day. A claim clears the flag and advances the slot. Server messages or login data flagged
 * needRefreshSignUp set the flag again through ChangeToANewDay. After the 30th slot the position
 * wraps and a random page is picked. SaveSignUpManagerData writes the state both locally and to
 * the server, and either copy can be loaded back.
 */
using UnityEngine;
using XLua;
using System.Collections.Generic;
using LitJson;
using FensaVel;
using IxdeZo.Data;

namespace IxdeZo.Data {
    [System.Serializable]
    public class SignUpManagerSaveData {

        public int CurrentSignUpPositionID;
        public int CurrentTotalSignUpPositionID;
        public int CurrentPrizeListID;
        public int TotalSignUpCount;
        public bool isSignUpAvailable;
        public SignUpManagerSaveData() {

        }
    }

    [LuaCallCSharp][Hotfix]
    public class SignUpManager : Singleton<SignUpManager> {
        
        //服务器端数据
        public int CurrentSignUpPositionID;//当前指示签到位置
        public int CurrentTotalSignUpPositionID;//累计签到当前指示位置
        /// <summary>
        /// Lifetime claim count compared with milestone thresholds; it is not reset when the slot
        /// wraps or the page changes.
        /// </summary>
        public int TotalSignUpCount;
        /// <summary>
        /// Page of the SignUpPrizeData table; ChangeANewPrizeLabel picks it from 0..5.
        /// </summary>
        public int CurrentPrizeListID;
        //以下是本地查表数据，只有固定数据
        public List<SignUpPrize> SignUpPrizeList = new List<SignUpPrize>();
        /// <summary>
        /// One entry per TotalSignUpPrizeData row, in table order, indexed by
        /// CurrentTotalSignUpPositionID.
        /// </summary>
        public List<TotalSignUpPrize> TotalSignUpPrizeList = new List<TotalSignUpPrize>();

        /// <summary>
        /// True while today's claim is still open; GetASignUpPrize clears it and ChangeToANewDay
        /// sets it again.
        /// </summary>
        public bool isSignUpAvailable = true;
        public bool isUIInitialized;
        public SignUpManager() {
            // At construction CurrentPrizeListID is still 0, so the list starts from the first
            // page.
            InitClassData();
        }

        public override void InitEventListener() {
            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += OnServerMessage;
            Singleton<AccountManager>.Instance.TimeRelateEvent += HandleLoginOrRefreshEvent;
        }

        private void OnServerMessage(string eventName, JsonData data) {
            if (eventName == "needRefreshSignUp") {
                ChangeToANewDay();
            }
        }

        private void HandleLoginOrRefreshEvent(JsonData data) {
            // A login or refresh payload must carry a needRefreshSignUp boolean; only true reopens
            // the claim.
            bool needCacnel = (bool)data["needRefreshSignUp"];
            if (needCacnel) {
                ChangeToANewDay();
            }
        }

        public override void InitNewHeroData() {
            // A new hero starts at page 0, slot 0 with a claim open; SignUpPrizeList itself is not
            // rebuilt here.
            CurrentSignUpPositionID = 0;
            CurrentTotalSignUpPositionID = 0;
            TotalSignUpCount = 0;
            isSignUpAvailable = true;
            CurrentPrizeListID = 0;
            isUIInitialized = false;
        }

        public void SaveSignUpManagerData() {
            SignUpManagerSaveData saveData = new SignUpManagerSaveData();
            saveData.CurrentPrizeListID = CurrentPrizeListID;
            saveData.CurrentSignUpPositionID = CurrentSignUpPositionID;
            saveData.CurrentTotalSignUpPositionID = CurrentTotalSignUpPositionID;
            saveData.TotalSignUpCount = TotalSignUpCount;
            saveData.isSignUpAvailable = isSignUpAvailable;
            // Writes the same snapshot to local storage and to the server.
            FensaVel.SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("SignUpManagerSaveData", saveData);
            Singleton<ServerDataManager>.Instance.SaveSignUpData(saveData);

        }

        public void LoadSignUpManagerData() {
            SignUpManagerSaveData loadData = FensaVel.SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroData<SignUpManagerSaveData>("SignUpManagerSaveData");
            // With no local save, the current values are kept.
            if (loadData != null) {
                CurrentPrizeListID = loadData.CurrentPrizeListID;
                // The page id is restored and the list rebuilt before the position is set, so the
                // position indexes the saved page's prizes.
                InitClassData();
                CurrentSignUpPositionID = loadData.CurrentSignUpPositionID;
                CurrentTotalSignUpPositionID = loadData.CurrentTotalSignUpPositionID;
                TotalSignUpCount = loadData.TotalSignUpCount;
                isSignUpAvailable = loadData.isSignUpAvailable;
            }
        }

        public void LoadServerSignUpManagerData(JsonData data) {
            JsonData saveData = data["signUpSaveData"];
            // The server payload nests the snapshot as a JSON string under
            // signUpSaveData.SignUpSaveData.
            SignUpManagerSaveData loadData = JsonHelper.Deserialize<SignUpManagerSaveData>(saveData["SignUpSaveData"].ToString());
            if (loadData != null) {
                CurrentPrizeListID = loadData.CurrentPrizeListID;
                // Same order as the local load: page first, then rebuild, then position.
                InitClassData();
                CurrentSignUpPositionID = loadData.CurrentSignUpPositionID;
                CurrentTotalSignUpPositionID = loadData.CurrentTotalSignUpPositionID;
                TotalSignUpCount = loadData.TotalSignUpCount;
                isSignUpAvailable = loadData.isSignUpAvailable;
            }
        }

        /// <summary>
        /// Runs from the constructor, and again after a save is loaded or the page changes, so the
        /// table page is chosen by the CurrentPrizeListID value at that moment. Row index is
        /// i + 30 * CurrentPrizeListID; for example, list 2 and day 5 read row 65. The list is
        /// cleared first and rebuilt from that page.
        /// </summary>
        public override void InitClassData() {
            SignUpPrizeList.Clear();

            for (int i = 0; i < 30; i++) {
                SignUpPrize tempPrize = new SignUpPrize();
                SignUpPrizeData tempData = MonoSingleton<LocalData>.Instance.SignUpPrizeDataList[i + 30 * CurrentPrizeListID];
                // A row whose type matches none of the five strings is not added. Later rows then
                // shift down one slot, and the list holds fewer than 30.
                if (tempData.prizeType == "Gold") {
                    tempPrize.Initialize(CommonRewardType.Gold, tempData.prizeValue, 0);
                    SignUpPrizeList.Add(tempPrize);
                } else if (tempData.prizeType == "Diamond") {
                    tempPrize.Initialize(CommonRewardType.Diamond, tempData.prizeValue, 0);
                    SignUpPrizeList.Add(tempPrize);
                } else if (tempData.prizeType == "Honor") {
                    // The table spells Honor, while the reward type is Honour.
                    tempPrize.Initialize(CommonRewardType.Honour, tempData.prizeValue, 0);
                    SignUpPrizeList.Add(tempPrize);
                } else if (tempData.prizeType == "GeniusFrag") {
                    // Only fragments and items carry a prizeID; currency rows pass 0.
                    tempPrize.Initialize(CommonRewardType.GeniusFrag, tempData.prizeValue, tempData.prizeID);
                    SignUpPrizeList.Add(tempPrize);
                } else if (tempData.prizeType == "Item") {
                    tempPrize.Initialize(CommonRewardType.Item, tempData.prizeValue, tempData.prizeID);
                    SignUpPrizeList.Add(tempPrize);
                }
            }
        }

        public override void InitLocalData() {
            List<TotalSignUpPrizeData> tempTotalPrizeData = MonoSingleton<LocalData>.Instance.TotalSignUpPrizeDataList;

            // Every row adds an entry so indexes line up with the table. Only rows typed "diamond"
            // in lower case are initialized; the others keep default values, including a threshold
            // of 0.
            for (int i = 0; i < tempTotalPrizeData.Count; i++) {
                TotalSignUpPrize tempSignUp = new TotalSignUpPrize();
                CommonRewardType rewardType = new CommonRewardType();
                if (tempTotalPrizeData[i].RewardType == "diamond") {
                    tempSignUp.Initialize(CommonRewardType.Diamond, tempTotalPrizeData[i].Value, 0, tempTotalPrizeData[i].NeededTime);
                }
                TotalSignUpPrizeList.Add(tempSignUp);
            }
        }

        //#01,点击
        //没选择时，签到
        //选择时，显示详情框
        public void TryGetSignUpPrizeFromTappingPrizeIcon(int ID) {
            // ID is a slot index into SignUpPrizeList. Tapping the current slot while a claim is
            // open claims it, and any other tap shows that slot's prize details.
            if (isSignUpAvailable && ID == CurrentSignUpPositionID) {
                GetASignUpPrize();
            } else {
                RewardHelper.ShowCommonRewardTips(GetCommonRewardDataFromPrize(SignUpPrizeList[ID]));
            }
        }
        public void GetASignUpPrize() {
            if (!isSignUpAvailable) {
                MessageHelper.ShowShortMessage("今天已经完成签到，请明天再来");
            } else {
                // Only the current slot can be claimed. Its prize becomes a CommonRewardData of
                // the same type, with items and fragments looked up by prizeID.
                SignUpPrize tempPrize = SignUpPrizeList[CurrentSignUpPositionID];

                List<CommonRewardData> rewardList = new List<CommonRewardData>();
                if (tempPrize.prizeType == CommonRewardType.Gold) {
                    CommonRewardData temp = new CommonRewardData(CommonRewardType.Gold, tempPrize.prizeValue);
                    rewardList.Add(temp);
                } else if (tempPrize.prizeType == CommonRewardType.Diamond) {
                    CommonRewardData temp = new CommonRewardData(CommonRewardType.Diamond, tempPrize.prizeValue);
                    rewardList.Add(temp);
                } else if (tempPrize.prizeType == CommonRewardType.Honour) {
                    CommonRewardData temp = new CommonRewardData(CommonRewardType.Honour, tempPrize.prizeValue);
                    rewardList.Add(temp);
                } else if (tempPrize.prizeType == CommonRewardType.Item) {
                    CommonRewardData temp = new CommonRewardData(CommonRewardType.Item, Singleton<ItemManager>.Instance.GetItemInfoByID(tempPrize.prizeID), tempPrize.prizeValue);
                    rewardList.Add(temp);
                    RewardHelper.ShowCommonRewardPopup(rewardList, 0, 0);
                } else if (tempPrize.prizeType == CommonRewardType.GeniusFrag) {
                    CommonRewardData temp = new CommonRewardData(CommonRewardType.GeniusFrag, Singleton<GeniusManager>.Instance.GetGeniusInfoById(tempPrize.prizeID), tempPrize.prizeValue);
                    rewardList.Add(temp);
                } else {
                    CommonRewardData temp = new CommonRewardData(CommonRewardType.Gold, 1);
                    rewardList.Add(temp);
                }
                // Rewards are granted, logged under the daily sign-in label and shown before the
                // counters move.
                RewardHelper.GetReward(rewardList);
                RewardHelper.RewardFigureOut("每日签到", rewardList);
                RewardHelper.ShowCommonRewardPopup(rewardList, 0, 0);

                // Example: claiming slot 29 moves the position to 30, which wraps to 0 and picks a
                // new page; claiming slots 0..28 just advances and saves.
                CurrentSignUpPositionID++;
                TotalSignUpCount++;
                isSignUpAvailable = false;
                if (CurrentSignUpPositionID == 30) {
                    CurrentSignUpPositionID = 0;
                    // ChangeANewPrizeLabel saves on its own, and this branch raises
                    // ChangeANewPrizeLabel instead of GetASignUpPrize.
                    ChangeANewPrizeLabel();
                } else {
                    SaveSignUpManagerData();
                    Singleton<UserDataEventManager>.Instance.OnValueChange(1, 1, "GetASignUpPrize");
                }
            }

        }

        public bool IsTotalPrizeAvailable() {
            // The short-circuit keeps the list index in range: once the last milestone is claimed,
            // the index equals the row count and the check returns false before the list is read.
            // Example: a threshold of 7 becomes claimable once TotalSignUpCount reaches 7.
            if (CurrentTotalSignUpPositionID <= MonoSingleton<LocalData>.Instance.TotalSignUpPrizeDataList.Count - 1 && TotalSignUpCount >= TotalSignUpPrizeList[CurrentTotalSignUpPositionID].signUpTimeNeeded) {
                return true;
            }
            return false;
        }

        public void GetATotalSignUpPrize() {
            if (IsTotalPrizeAvailable()) {

                // Milestones always pay diamonds, using the entry's prizeValue.
                CommonRewardData temp = new CommonRewardData(CommonRewardType.Diamond, TotalSignUpPrizeList[CurrentTotalSignUpPositionID].prizeValue);
                List<CommonRewardData> rewardList = new List<CommonRewardData>();

                rewardList.Add(temp);
                RewardHelper.ShowCommonRewardPopup(rewardList, 0, 0);

                foreach (CommonRewardData data in rewardList) {
                    RewardHelper.GetReward(data);
                }
                // Milestones are claimed in table order; each claim moves on to the next
                // threshold.
                CurrentTotalSignUpPositionID++;
                SaveSignUpManagerData();
                Singleton<UserDataEventManager>.Instance.OnValueChange(1, 1, "GetATotalSignUpPrize");
            } else {
                MessageHelper.ShowShortMessage("签到积累到一定次数后才能领取宝箱哦！");
            }
        }


        public void ChangeANewPrizeLabel() {
            // Listeners are notified before the page changes, so at that point they still see the
            // old list.
            Singleton<UserDataEventManager>.Instance.OnValueChange(1, 1, "ChangeANewPrizeLabel");
            // Random.Range with int arguments excludes the upper bound, so the next page is 0..5,
            // which needs the table to hold 6 pages of 30 rows. SignUpPrizeList is rebuilt from
            // the new page.
            CurrentPrizeListID = Random.Range(0, 6);
            InitClassData();
            SaveSignUpManagerData();
        }

        public void ChangeToANewDay() {
            // Only reopens the claim; position, page and counts stay as they are, and nothing is
            // saved here.
            isSignUpAvailable = true;
        }

        //#02工具函数
        private CommonRewardData GetCommonRewardDataFromPrize(SignUpPrize thisPrize) {
            // Same conversion as in GetASignUpPrize, but returns null for an unrecognized type
            // instead of paying 1 gold.
            if (thisPrize.prizeType == CommonRewardType.Gold) {
                CommonRewardData temp = new CommonRewardData(CommonRewardType.Gold, thisPrize.prizeValue);
                return temp;
            } else if (thisPrize.prizeType == CommonRewardType.Diamond) {
                CommonRewardData temp = new CommonRewardData(CommonRewardType.Diamond, thisPrize.prizeValue);
                return temp;
            } else if (thisPrize.prizeType == CommonRewardType.Honour) {
                CommonRewardData temp = new CommonRewardData(CommonRewardType.Honour, thisPrize.prizeValue);
                return temp;
            } else if (thisPrize.prizeType == CommonRewardType.Item) {
                CommonRewardData temp = new CommonRewardData(CommonRewardType.Item, Singleton<ItemManager>.Instance.GetItemInfoByID(thisPrize.prizeID), thisPrize.prizeValue);
                return temp;
            } else if (thisPrize.prizeType == CommonRewardType.GeniusFrag) {
                CommonRewardData temp = new CommonRewardData(CommonRewardType.GeniusFrag, Singleton<GeniusManager>.Instance.GetGeniusInfoById(thisPrize.prizeID), thisPrize.prizeValue);
                return temp;
            }
            return null;
        }
    }
}
