/*
 * Keeps the player's queue of pending two-reward flip cards and saves it. GetNewMagicCard appends
 * a card, raises GetMagicCard and saves; UseNewMagicCard takes the oldest card off the queue,
 * raises ReceiveMagicCard and opens the MagicCardPopup window with that card. Each MagicCardInfo
 * gives its first reward free and its second for 50 diamonds, and every OpenMagicCard call ends
 * with a save of the whole queue through the manager singleton. Save writes the queue both to
 * local hero data under _MagicCardList and to the server. Load and LoadFromServer rebuild the
 * queue from those records.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using FensaVel;
using XLua;

namespace IxdeZo.Data
{
    public class MagicCardSaveData
    {
        public CommonRewardSaveData Reward1;
        public CommonRewardSaveData Reward2;
    }

    public class MagicCardInfo
    {
        public int ID;

        public CommonRewardData Reward1;
        public CommonRewardData Reward2;

        public int OpenTimes;

        /// <summary>
        /// Gold rewards that arrive with Value 0 are filled in from the hero's current level.
        /// OpenTimes starts at 0, so the first OpenMagicCard call is the free one.
        /// </summary>
        public MagicCardInfo(CommonRewardData reward1, CommonRewardData reward2)
        {
            Reward1 = reward1;
            Reward2 = reward2;

            //这里处理金币翻牌 出来时的值为0金币
            if (Reward1.RewardType == CommonRewardType.Gold && Reward1.Value == 0)
            {
                int level = (int)User.Me.CurHero.CurLevel;
                // At level 10 this gives 5*100 + 7000 + 1500 = 9000 gold. EDDropManager uses the
                // same formula for gold drops.
                int gold = 5 * level * level + 700 * level + 1500;
                Reward1.Value = gold;
            }
            if (Reward2.RewardType == CommonRewardType.Gold && Reward2.Value == 0)
            {
                int level = (int)User.Me.CurHero.CurLevel;
                int gold = 5 * level * level + 700 * level + 1500;
                Reward2.Value = gold;
            }

            OpenTimes = 0;
        }

        /// <summary>
        /// Only the two rewards come back from save data, because GetSaveData stores nothing else.
        /// ID and OpenTimes keep their defaults, so a restored card counts as unopened.
        /// </summary>
        public MagicCardInfo(MagicCardSaveData data)
        {
            Reward1 = new CommonRewardData(data.Reward1);
            Reward2 = new CommonRewardData(data.Reward2);
        }

        /// <summary>
        /// 幸运卡可重复翻两次，这里返回最近一次翻出的奖励，如果尚未翻开，返回null
        /// </summary>
        public CommonRewardData CurrentReward
        {
            get
            {
                if (OpenTimes == 1)
                {
                    return Reward1;
                }
                else if (OpenTimes == 2)
                {
                    return Reward2;
                }
                return null;
            }
        }

        /// <summary>
        /// The diamond check runs only when OpenTimes is 1, because &amp;&amp; stops early. If
        /// neither branch applies (OpenTimes is already 2, or IsCostAvailable returns false), no
        /// reward is granted, but Save still runs.
        /// </summary>
        public void OpenMagicCard()
        {
            if (OpenTimes == 0)
            {
                //首次免费
                RewardHelper.GetReward(Reward1);
                OpenTimes++;
            }
            else if (OpenTimes == 1 &&
                RewardHelper.IsCostAvailable(UsedItemType.Diamond, 50, "秘境翻牌"))
            {
                //第2次翻花50钻石
                RewardHelper.GetReward(Reward2);
                OpenTimes++;
            }

            Singleton<MagicCardManager>.Instance.Save();
        }

        /// <summary>
        /// 获得保存数据
        /// </summary>
        /// <returns></returns>
        public MagicCardSaveData GetSaveData()
        {
            // ID and OpenTimes are left out, so a card's open count does not survive a save and
            // reload.
            return new MagicCardSaveData()
            {
                Reward1 = Reward1.GetSaveData(),
                Reward2 = Reward2.GetSaveData(),
            };
        }
    }

    [Hotfix]
    [LuaCallCSharp]
    public class MagicCardManager : Singleton<MagicCardManager>
    {
        /// <summary>
        /// Used as a first-in, first-out queue: GetNewMagicCard appends at the end and
        /// UseNewMagicCard takes index 0.
        /// </summary>
        public List<MagicCardInfo> CurrentMagicCardList = new List<MagicCardInfo>();

        /// <summary>
        /// 获得并保存新卡牌
        /// </summary>
        /// <param name="card"></param>
        public void GetNewMagicCard(MagicCardInfo card)
        {
            // The card is added before the event fires, so listeners that read
            // CurrentMagicCardList already see it.
            CurrentMagicCardList.Add(card);

            //该事件主要用于幸运卡出现提示
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, UserDataEventManager.EventName.GetMagicCard);

            Save();
        }

        /// <summary>
        /// Does nothing when the queue is empty. It does not call Save itself, so the removal is
        /// only saved by a later Save call.
        /// </summary>
        public void UseNewMagicCard()
        {
            if (CurrentMagicCardList != null && CurrentMagicCardList.Count > 0)
            {
                MagicCardInfo magicCard = CurrentMagicCardList[0];
                // Remove takes out the first match, which is the same entry read from index 0.
                CurrentMagicCardList.Remove(magicCard);

                //打开窗体
                //该事件主要用于幸运卡出现提示
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, UserDataEventManager.EventName.ReceiveMagicCard);

                FensaVel.UI.MMUIManager.Instance.OpenWindow("MagicCardPopup", FensaVel.UI.MMUIHelper.Hash("magicCard", magicCard));
            }
        }

        public override void InitNewHeroData()
        {
			// Clears the queue in memory only; nothing is saved here.
			CurrentMagicCardList.Clear();
        }

        /// <summary>
        /// Rebuilds the whole save list on every call and sends the same list to local storage and
        /// to the server.
        /// </summary>
        public void Save()
        {
            List<MagicCardSaveData> dataList = new List<MagicCardSaveData>();

            foreach (MagicCardInfo cardInfo in CurrentMagicCardList)
            {
                dataList.Add(cardInfo.GetSaveData());
            }

            //本地保存
            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("_MagicCardList", dataList);

            //保存至服务端
            Singleton<ServerDataManager>.Instance.SaveMagicCardData(dataList);
        }

        public void Load()
        {
            // The queue is cleared first so that repeated loads don't duplicate cards. If no local
            // data exists, the queue is left empty.
            CurrentMagicCardList.Clear();

            List<MagicCardSaveData> dataList = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<MagicCardSaveData>("_MagicCardList");
            if (dataList != null)
            {
                foreach (MagicCardSaveData saveData in dataList)
                {
                    CurrentMagicCardList.Add(new MagicCardInfo(saveData));
                }
            }
        }

        public void LoadFromServer(JsonData data)
        {
            CurrentMagicCardList.Clear();

            // Expects data["magicCardData"]["MagicCardData"] to hold the save list as JSON text.
            // The queue is cleared even when parsing yields null.
            JsonData thisData = data["magicCardData"];
            List<MagicCardSaveData> dataList = JsonHelper.JsonToClasses<MagicCardSaveData>(thisData["MagicCardData"].ToString());
            if (dataList != null)
            {
                foreach (MagicCardSaveData saveData in dataList)
                {
                    CurrentMagicCardList.Add(new MagicCardInfo(saveData));
                }
            }

        }
    }


}
