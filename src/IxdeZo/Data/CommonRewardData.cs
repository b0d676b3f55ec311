/*
 * Describes one reward of any kind: a currency amount, or an equip, item, genius, fashion, pet or
 * jewel entry. It converts the reward to and from a flat save form. CommonRewardSaveData holds the
 * type name, an amount, an ID and equipment save data. The save-data constructor parses the type
 * name and looks the ID up in the matching manager, and GetSaveData writes the type name and the
 * object's ID back. Which object field is set depends on RewardType, so check the type before
 * reading Equip, Item, Genius, fashion, FashionReward, pet or jewel.
 */
using IxdeZo.Data;
using IxdeZo.Stage;
using LitJson;
using System;

using IxdeZo.Utils;

namespace IxdeZo.Data
{
    [Serializable]
    public class CommonRewardSaveData
    {
        public string RewardType;
        public int Value;
        public int ID;
        public EquipSaveData equipSaveData;
        public CommonRewardSaveData()
        {
            // Starts with an empty equipment record, so a non-equipment save still carries a
            // non-null equipSaveData unless GetSaveData replaces it.
            equipSaveData = new EquipSaveData();
        }
    }

    [XLua.Hotfix]
    [XLua.CSharpCallLua]
    public class CommonRewardData : IComparable<CommonRewardData>
    {
        /// <summary>
        /// 通用奖励类型
        /// </summary>
        public CommonRewardType RewardType
        {
            get;
            set;
        }

        /// <summary>
        /// Only the field matching RewardType is set by the constructors; the others stay null.
        /// </summary>
        public EquipInfo Equip;
        public ItemInfo Item;
        public GeniusInfo Genius;
        public FashionInfo fashion;
        public FashionRewardClass FashionReward;
        public PetInfo pet;
        public JewelBaseInfo jewel;

        //数量
        public int Value;

        //构造函数 (发奖工具不使用)
        /// <summary>
        /// 造一个奖励 金币，钻石，荣誉等
        /// </summary>
        /// <param name="rewardType"></param>
        /// <param name="value"></param>
        public CommonRewardData(CommonRewardType rewardType, int value)
        {
            RewardType = rewardType;
            Value = value;
        }

        /// <summary>
        /// 造一个装备奖励
        /// </summary>
        /// <param name="rewardType"></param>
        /// <param name="equip"></param>
        public CommonRewardData(CommonRewardType rewardType, EquipInfo equip)
        {
            RewardType = rewardType;
            Equip = equip;
            Value = 1;
        }

        /// <summary>
        /// 时装奖励
        /// </summary>
        /// <param name="rewardType"></param>
        /// <param name="fashion"></param>
        public CommonRewardData(CommonRewardType rewardType, FashionInfo fashion)
        {
            RewardType = rewardType;
            this.fashion = fashion;
            Value = 1;
        }

        public CommonRewardData(CommonRewardType rewardType, FashionRewardClass fashionReward)
        {
            RewardType = rewardType;
            FashionReward = fashionReward;
            Value = 1;
        }

        /// <summary>
        /// 造一个物品奖励
        /// </summary>
        /// <param name="rewardType"></param>
        /// <param name="item"></param>
        /// <param name="value"></param>
        public CommonRewardData(CommonRewardType rewardType, ItemInfo item, int value)
        {
            RewardType = rewardType;
            Item = item;
            Value = value;
        }

        public CommonRewardData(CommonRewardType rewardType, GeniusInfo genius, int value)
        {
            RewardType = rewardType;
            Genius = genius;
            Value = value;
        }
        /// <summary>
        /// 宝石
        /// </summary>
        /// <param name="rewardType"></param>
        /// <param name="jewel"></param>
        /// <param name="value"></param>
        public CommonRewardData(CommonRewardType rewardType, JewelBaseInfo jewel, int value)
        {
            RewardType = rewardType;
            this.jewel = jewel;
            Value = value;
        }

        /// <summary>
        /// 宠物
        /// </summary>
        /// <param name="pet"></param>
        /// <param name="value"></param>
        public CommonRewardData(CommonRewardType rewardType, PetInfo pet, int value)
        {
            RewardType = rewardType;
            this.pet = pet;
            Value = value;
        }

        /// <summary>
        /// 世界等级阶梯奖励
        /// </summary>
        /// <param name="id"></param>
        /// <param name="value"></param>
        public CommonRewardData(CommonRewardType rewardType, int id, int value)
        {
            // Types with no case here, such as Equip, Fashion or Melten, leave RewardType at its
            // default enum value and Value at 0.
            switch (rewardType)
            {
                case CommonRewardType.Gold:
                case CommonRewardType.Diamond:
                case CommonRewardType.Honour:
                case CommonRewardType.GuildGold://工会挑战赛的公会金钱奖励
                    RewardType = rewardType;
                    Value = value;
                    break;

                case CommonRewardType.GeniusFrag:
                case CommonRewardType.Genius:
                    // Find returns null when no genius has this ID, so Genius can end up null;
                    // this constructor stores the manager's entry itself, not GetCopy().
                    var geniusInfo = GeniusManager.Instance.AllGeniusList.Find(ge => ge.Id == id);
                    RewardType = rewardType;
                    Genius = geniusInfo;
                    Value = value;
                    break;
                case CommonRewardType.Item:
                    // The dictionary indexer throws KeyNotFoundException for an unknown item ID.
                    ItemInfo item = ItemManager.Instance.AllItemDic[id];
                    RewardType = rewardType;
                    Item = item;
                    Value = value;
                    break;
                case CommonRewardType.PetFrag:
                    pet = PetManager.Instance.AllPetList[id];
                    RewardType = rewardType;
                    Value = value;
                    break;

                case CommonRewardType.Pet:
                    pet = PetManager.Instance.AllPetList[id];
                    RewardType = rewardType;
                    Value = value;
                    break;
                case CommonRewardType.FashionReward:
                    RewardType = rewardType;
                    // The value argument is ignored here; Value is always 1.
                    FashionRewardClass fashion = new FashionRewardClass(id);
                    FashionReward = fashion;
                    Value = 1;
                    break;

                case CommonRewardType.Jewel://宝石也等于物品奖励
                    RewardType = rewardType;
                    jewel = JewelManager.Instance.AllJewelList[id];
                    Value = value;
                    break;


            }
        }

        /// <summary>
        /// 根据存档构建构建
        /// </summary>
        /// <param name="data"></param>
        public CommonRewardData(CommonRewardSaveData data)
        {
            // Enum.Parse throws ArgumentException if the saved name is no longer a
            // CommonRewardType member.
            RewardType = (CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType);

            switch (RewardType)
            {
                case CommonRewardType.GeniusFrag:
                case CommonRewardType.Genius:
                    // Genius and fashion rewards store GetCopy() of the manager's entry, while
                    // item, pet and jewel rewards reference the manager's entries directly.
                    Genius = GeniusManager.Instance.GetGeniusInfoById(data.ID).GetCopy();
                    Value = data.Value;
                    break;

                case CommonRewardType.Item:
                    Item = ItemManager.Instance.AllItemDic[data.ID];
                    Value = data.Value;
                    break;

                case CommonRewardType.Gold:
                case CommonRewardType.Diamond:
                case CommonRewardType.Honour:
                case CommonRewardType.Melten:
                case CommonRewardType.GuildGold:
                    Value = data.Value;
                    break;

                case CommonRewardType.Equip:
                    // Equipment is rebuilt from its saved record for the current hero rather than
                    // looked up by ID.
                    Equip = new EquipInfo(data.equipSaveData, User.Me.CurHero);
                    break;

                case CommonRewardType.Fashion:
                    fashion = FashionManager.Instance.GetFashionById(data.ID).GetCopy();
                    Value = data.Value;
                    break;
                case CommonRewardType.FashionReward:
                    FashionReward = new FashionRewardClass(data.ID);
                    Value = data.Value;
                    break;

                case CommonRewardType.PetFrag :
                case CommonRewardType.Pet:
                    // A saved pet ID of 0 is read as pet 1.
                    if(data.ID == 0){
                        pet = PetManager.Instance.AllPetList[1];
                    }else{
                        pet = PetManager.Instance.AllPetList[data.ID];
                    }
                    Value = data.Value;
                    break;
                case CommonRewardType.Jewel:
                    jewel = JewelManager.Instance.AllJewelList[data.ID];
                    Value = data.Value;
                    break;
            }
        }

        public int CompareTo(CommonRewardData other)
        {
            // Orders rewards by their type value.
            return ((int)RewardType).CompareTo((int)other.RewardType);
        }

        /// <summary>
        /// 用于成长基金界面的srting
        /// </summary>
        /// <returns></returns>
        public new string ToString()
        {
            switch (RewardType)
            {
                case CommonRewardType.Gold:
                    return Value.ToString() + Localization.Get("gold");

                case CommonRewardType.Diamond:
                    return Value.ToString() + Localization.Get("diamond");

                case CommonRewardType.Honour:
                    return Value.ToString() + Localization.Get("honour");

                case CommonRewardType.Item:
                    // Relies on the field matching the type being set, which holds for rewards
                    // built through the matching constructor; the pet and Genius cases below rely
                    // on the same.
                    return Value.ToString() + "个" + Item.Name;
                case CommonRewardType.PetFrag:
                    return Value.ToString() + "个"+pet.PetName+"碎片";
                case CommonRewardType.Pet:
                    return Value.ToString() + "个" + pet.PetName;
                case CommonRewardType.GeniusFrag:
                    return Value.ToString() + "个"+Genius.Name+"碎片";


                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// 获得存档数据
        /// </summary>
        /// <returns></returns>
        public CommonRewardSaveData GetSaveData()
        {
            CommonRewardSaveData saveData = new CommonRewardSaveData();

            // Saved by enum name so the save-data constructor can parse it back; renaming a member
            // makes earlier saves of that type fail to load.
            saveData.RewardType = RewardType.ToString();

            switch (RewardType)
            {
                case CommonRewardType.GeniusFrag:
                    saveData.ID = Genius.Id;
                    saveData.equipSaveData = new EquipSaveData();
                    break;
                case CommonRewardType.Genius:
                    saveData.ID = Genius.Id;
                    saveData.equipSaveData = new EquipSaveData();
                    break;
                case CommonRewardType.Item:
                    saveData.ID = Item.ID;
                    saveData.equipSaveData = new EquipSaveData();
                    break;

                case CommonRewardType.Gold:
                case CommonRewardType.Diamond:
                case CommonRewardType.Honour:
                case CommonRewardType.Melten:
                    saveData.ID = 0;
                    saveData.equipSaveData = new EquipSaveData();
                    break;

                case CommonRewardType.Equip:
                    saveData.equipSaveData = Equip.GetSaveData();
                    break;
                // Fashion and FashionReward keep the empty equipment record from the
                // CommonRewardSaveData constructor; types without a case, such as GuildGold, keep
                // ID 0 as well.
                case CommonRewardType.Fashion:
                    saveData.ID = fashion.FasionId;
                    break;
                case CommonRewardType.FashionReward:
                    saveData.ID = FashionReward.RewardId;
                    break;

                case CommonRewardType.PetFrag :
                case CommonRewardType.Pet :
                    saveData.ID = pet.PetID;
                    saveData.equipSaveData = new EquipSaveData();
                    break;
                case CommonRewardType.Jewel:
                    saveData.ID = jewel.Id;
                    saveData.equipSaveData = new EquipSaveData();
                    break;
            }
            // Written for every type, including Equip.
            saveData.Value = Value;
            return saveData;
        }

        public CommonRewardData GetCopy()
        {
            // MemberwiseClone is shallow: the copy shares its Equip, Item, Genius, fashion,
            // FashionReward, pet and jewel objects with the original.
            return (CommonRewardData)MemberwiseClone();
        }
    }
}
