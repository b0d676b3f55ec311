using System;
using System.Collections.Generic;
using System.Text;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.Data
{
    /// <summary>
    /// Grants rewards to the current hero through the managers, takes payments, records both for
    /// the analytics, and opens the reward windows: "CommonRewardPopup" (RewardList, ShowTime,
    /// CallBack), "CommonRewardTipsPopup" (Reward), "PetChestPopup" (RewardList, ChestType) and
    /// "PetDrawingPopup" (RewardList, CloseCallBack, AgainCallBack).
    /// </summary>
    public class RewardHelper
    {
        #region 发奖

        public static void GetReward(CommonRewardData reward)
        {
            HeroInfo hero = User.Me.CurHero;
            switch (reward.RewardType)
            {
                case CommonRewardType.Gold:
                    hero.Gold += reward.Value;
                    break;
                case CommonRewardType.Diamond:
                    hero.Diamond += reward.Value;
                    break;
                case CommonRewardType.Honour:
                    hero.CurrentHonour += reward.Value;
                    hero.TotalHonour += reward.Value;
                    break;
                case CommonRewardType.Melten:
                    hero.MeltValue += reward.Value;
                    break;
                case CommonRewardType.GuildGold:
                    Singleton<GuildDataManager>.Instance.MyGuildGoldNumber += reward.Value;
                    break;
                case CommonRewardType.Item:
                    hero.AddNewItem(reward.Item, reward.Value);
                    break;
                case CommonRewardType.Equip:
                    hero.AddNewEquipToBag(reward.Equip);
                    break;
                case CommonRewardType.Fashion:
                    hero.AddNewFashionToBag(reward.fashion);
                    break;
                case CommonRewardType.FashionReward:
                    // The reward id names one outfit per hero class; the current hero gets its
                    // own.
                    hero.AddNewFashionToBag(Singleton<FashionManager>.Instance.GetFashionByRewardId(reward.FashionReward.RewardId).GetCopy());
                    break;
                case CommonRewardType.Genius:
                    GetGenius(reward.Genius, reward.Value);
                    break;
                case CommonRewardType.GeniusFrag:
                    hero.GainGeniusFrag(reward.Genius.Id, reward.Value);
                    break;
                case CommonRewardType.Jewel:
                    Singleton<JewelManager>.Instance.GainNewJewel(reward.jewel, reward.Value);
                    break;
                case CommonRewardType.PetFrag:
                    Singleton<PetManager>.Instance.AddPetFragNum(reward.pet.PetID, reward.Value);
                    break;
                case CommonRewardType.Pet:
                    GetPet(reward.pet, reward.Value);
                    break;
            }
        }

        public static void GetReward(IEnumerable<CommonRewardData> rewardList)
        {
            foreach (CommonRewardData reward in rewardList)
            {
                GetReward(reward);
            }
        }

        /// <summary>
        /// A pet the hero does not have yet joins its pets at star and level 1; a pet it already
        /// has turns into its exchange number of fragments.
        /// </summary>
        static void GetPet(PetInfo pet, int num)
        {
            PetManager petManager = Singleton<PetManager>.Instance;
            if (!petManager.CurrentPetList.Contains(pet))
            {
                pet.CurrentStar = 1;
                pet.CurrentLevel = 1;
                pet.CurrentPetState = PetState.Available;
                petManager.CurrentPetList.Add(pet);
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "GeneratePet");
                petManager.SavePetData();
                num--;
            }
            if (num > 0)
            {
                petManager.AddPetFragNum(pet.PetID, pet.ChangeFragNum * num);
            }
        }

        /// <summary>
        /// A talent the hero does not have yet comes whole at its first level; a talent it
        /// already has turns into its ChangeFragNum fragments.
        /// </summary>
        static void GetGenius(GeniusInfo genius, int num)
        {
            HeroInfo hero = User.Me.CurHero;
            if (!hero.GeniusList.Exists(g => g.Id == genius.Id))
            {
                // GainNewGenius unlocks with the talent's fragments, so they are given first.
                GeniusInfo copy = genius.GetCopy();
                hero.GainGeniusFrag(copy.Id, copy.unlockNextLevelHonour);
                hero.GainNewGenius(copy);
                num--;
            }
            if (num > 0)
            {
                hero.GainGeniusFrag(genius.Id, genius.ChangeFragNum * num);
            }
        }

        public static CommonRewardData GetCommonReward(CommonRewardType rewardType, int id, int value)
        {
            if (rewardType == CommonRewardType.Melten)
            {
                return new CommonRewardData(rewardType, value);
            }
            return new CommonRewardData(rewardType, id, value);
        }

        /// <summary>
        /// One reward of a genius-store draw: AllRandomDataList weighs the kinds of reward
        /// (ThisRandomType is the CommonRewardType number: Item, GeniusFrag, Genius or Diamond)
        /// for the draw type, then the kind's own table picks the reward.
        /// </summary>
        public static CommonRewardData GetARandomReward(RandomType type)
        {
            List<RandomObject> kindList = new List<RandomObject>();
            foreach (AllRandomData data in MonoSingleton<LocalData>.Instance.AllRandomDataList)
            {
                RandomObject ro = new RandomObject();
                ro.Id = data.ThisRandomType;
                switch (type)
                {
                    case RandomType.GoldOnce:
                        ro.Weight = data.GoldOnce;
                        break;
                    case RandomType.GoldTence:
                        ro.Weight = data.GoldTence;
                        break;
                    case RandomType.SilverOnce:
                        ro.Weight = data.SilverOnce;
                        break;
                    case RandomType.SilverTence:
                        ro.Weight = data.SilverTence;
                        break;
                }
                if (ro.Weight > 0)
                {
                    kindList.Add(ro);
                }
            }
            CommonRewardType kind = (CommonRewardType)RandomHelper.GetRandomList(kindList, 1)[0].Id;
            switch (kind)
            {
                case CommonRewardType.Item:
                    return new CommonRewardData(kind, EDRandomHelper.GetrandomItem(type), 1);
                case CommonRewardType.GeniusFrag:
                    return new CommonRewardData(kind, EDRandomHelper.GetRandomGeniusFrag(type), 1);
                case CommonRewardType.Genius:
                    return new CommonRewardData(kind, Singleton<GeniusManager>.Instance.GetRandomGenius(), 1);
                default:
                    return new CommonRewardData(CommonRewardType.Diamond, EDRandomHelper.GetRandomDiamondReward());
            }
        }

        #endregion

        #region 消耗

        /// <summary>
        /// Takes the price from the hero when it has enough and returns true; otherwise shows what
        /// is missing and returns false. Fashion is paid with honour.
        /// </summary>
        public static bool IsCostAvailable(UsedItemType type, int price, string reason)
        {
            HeroInfo hero = User.Me.CurHero;
            switch (type)
            {
                case UsedItemType.Gold:
                    if (hero.Gold < price)
                    {
                        MessageHelper.ShowShortMessage("金币不足");
                        return false;
                    }
                    hero.Gold -= price;
                    break;
                case UsedItemType.Diamond:
                    if (hero.Diamond < price)
                    {
                        MessageHelper.ShowShortMessage("钻石不足");
                        return false;
                    }
                    hero.Diamond -= price;
                    DataAnalysisManager.SharedInstance.OnPurchase(reason, price);
                    break;
                case UsedItemType.GuildGold:
                    if (Singleton<GuildDataManager>.Instance.MyGuildGoldNumber < price)
                    {
                        MessageHelper.ShowShortMessage("帮贡不足");
                        return false;
                    }
                    Singleton<GuildDataManager>.Instance.MyGuildGoldNumber -= price;
                    break;
                case UsedItemType.PetCoin:
                    // The pet coin is item 22.
                    if (Singleton<ItemManager>.Instance.GetItemNumById(22) < price)
                    {
                        MessageHelper.ShowShortMessage("宠物币不足");
                        return false;
                    }
                    Singleton<ItemManager>.Instance.UseItem(22, price);
                    break;
                case UsedItemType.Fashion:
                    if (hero.CurrentHonour < price)
                    {
                        MessageHelper.ShowShortMessage("荣誉不足");
                        return false;
                    }
                    hero.CurrentHonour -= price;
                    break;
            }
            return true;
        }

        #endregion

        #region 统计

        /// <summary>
        /// Records where rewards came from: the diamonds for the analytics, and every reward as
        /// a user behaviour on the server.
        /// </summary>
        public static void RewardFigureOut(string reason, IEnumerable<CommonRewardData> rewardList)
        {
            StringBuilder builder = new StringBuilder();
            foreach (CommonRewardData reward in rewardList)
            {
                if (reward.RewardType == CommonRewardType.Diamond)
                {
                    DataAnalysisManager.SharedInstance.OnReward(reward.Value, reason);
                }
                builder.Append(reward.RewardType.ToString()).Append(":").Append(reward.Value).Append(";");
            }
            MonoSingleton<ServerManager>.Instance.UserBehavior(reason, builder.ToString());
        }

        public static void RewardFigureOut(string reason, CommonRewardData reward)
        {
            RewardFigureOut(reason, new CommonRewardData[] { reward });
        }

        #endregion

        #region 显示

        public static void ShowCommonRewardPopup(IEnumerable<CommonRewardData> rewardList)
        {
            ShowCommonRewardPopup(new List<CommonRewardData>(rewardList), 0f, 0f);
        }

        public static void ShowCommonRewardPopup(CommonRewardData reward)
        {
            ShowCommonRewardPopup(new List<CommonRewardData> { reward }, 0f, 0f);
        }

        /// <summary>
        /// The popup calls callBack when it closes.
        /// </summary>
        public static void ShowCommonRewardPopup(List<CommonRewardData> rewardList, Action callBack)
        {
            Singleton<MMUIManager>.Instance.OpenWindow("CommonRewardPopup", MMUIHelper.Hash("RewardList", rewardList, "ShowTime", 0f, "CallBack", callBack));
        }

        /// <summary>
        /// Opens the popup after delay seconds; a showTime above zero closes it after that many
        /// seconds, zero leaves it open until the player closes it.
        /// </summary>
        public static void ShowCommonRewardPopup(List<CommonRewardData> rewardList, float delay, float showTime)
        {
            Action open = () => Singleton<MMUIManager>.Instance.OpenWindow("CommonRewardPopup", MMUIHelper.Hash("RewardList", rewardList, "ShowTime", showTime, "CallBack", null));
            if (delay > 0)
            {
                TimeHelper.StartDelayAction(open, delay);
            }
            else
            {
                open();
            }
        }

        public static void ShowCommonRewardTips(CommonRewardData reward)
        {
            Singleton<MMUIManager>.Instance.OpenWindow("CommonRewardTipsPopup", MMUIHelper.Hash("Reward", reward));
        }

        /// <summary>
        /// Shows what a pet egg or pet gift held; chestType is "PetEgg" or "PetGift".
        /// </summary>
        public static void ShowPetChest(List<CommonRewardData> rewardList, string chestType)
        {
            Singleton<MMUIManager>.Instance.OpenWindow("PetChestPopup", MMUIHelper.Hash("RewardList", rewardList, "ChestType", chestType));
        }

        /// <summary>
        /// Shows a pet draw's rewards; the popup calls closeCallBack when closed and
        /// againCallBack when the player draws again.
        /// </summary>
        public static void ShowPetDrawingPopUp(List<CommonRewardData> rewardList, Action closeCallBack, Action againCallBack)
        {
            Singleton<MMUIManager>.Instance.OpenWindow("PetDrawingPopup", MMUIHelper.Hash("RewardList", rewardList, "CloseCallBack", closeCallBack, "AgainCallBack", againCallBack));
        }

        /// <summary>
        /// Makes the object a button.
        /// </summary>
        public static void AddButtonEvent(GameObject obj)
        {
            if (obj.GetComponent<UIButton>() == null)
            {
                obj.AddComponent<UIButton>();
            }
        }

        /// <summary>
        /// Makes the reward icon a button that shows the reward's tips.
        /// </summary>
        public static void AddButtonEvent(GameObject obj, CommonRewardData reward)
        {
            AddButtonEvent(obj);
            if (obj.GetComponent<CommonTipsButton>() == null)
            {
                obj.AddComponent<CommonTipsButton>();
            }
            obj.GetComponent<CommonTipsButton>().SetThisCommonReward(reward);
        }

        /// <summary>
        /// Puts an effect under parent at the given local scale and position.
        /// </summary>
        public static void AddPrefab(Transform parent, GameObject obj, Vector3 scale, Vector3 position)
        {
            obj.transform.parent = parent;
            obj.transform.localScale = scale;
            obj.transform.localPosition = position;
        }

        #endregion
    }
}
