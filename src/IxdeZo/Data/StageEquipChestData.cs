/*
 * Holds the table rows for secret-realm drops and the EDDropManager that turns them into rewards.
 * InitLocalData converts LocalData's drop rows into SecretDropInfo objects and each stage's group
 * ratios into a SecretStageDropInfo keyed by stage ID. GetRandomDrop makes two rolls on a 1 to
 * 10000 scale. The first picks a group from the stage's ratios, the second picks an entry in that
 * group by ChanceInGroup, and a CommonRewardData is then built from the entry's type. Gold,
 * diamonds and equipment are computed at drop time from the hero's level, a random range or the
 * hero's highest stage, not from the row's RealId and RewardNum.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using FensaVel.UI;
using XLua;

namespace IxdeZo.Data
{
    /// <summary>
    /// Per-stage weights for GetEquipForStage. SameLevel and HighLevel decide the level offset, the
    /// five colour fields weight the quality draw, and SameType decides the type flag.
    /// </summary>
    [System.Serializable]
    public class StageChestEquipData
    {
        public int StageId;
        public int SameLevel;
        public int HighLevel;
        public bool SameType;
        public int WhiteEquip;
        public int GreenEquip;
        public int BlueEquip;
        public int PurpleEquip;
        public int OrangeEquip;
    }

    //<<-------------秘境掉落数据------------------->

    [System.Serializable]
    public class SecretDropData
    {
        public int GroupId;
        /// <summary>
        /// Must match a CommonRewardType member name exactly. Enum.Parse is case-sensitive here and
        /// throws on an unknown name.
        /// </summary>
        public string Type;
        public int RealId;
        public int RewardNum;
        /// <summary>
        /// A fraction from 0 to 1. It is scaled by 10000 when rolled, so 0.25 covers 2500 of the
        /// 10000 roll values.
        /// </summary>
        public float ChanceInGroup;
    }

    /// <summary>
    /// 秘境中可掉落物体数据结构
    /// </summary>
    public class SecretDropInfo
    {
        public int GroupId;
        public CommonRewardType DropType;
        public int RealId;
        public int RewardNum;
        //该物体在组中的单独几率
        public float ChanceInGroup;

        public SecretDropInfo(SecretDropData dropData)
        {
            GroupId = dropData.GroupId;
            // An unknown type name throws here, which stops InitLocalData partway through.
            DropType = (CommonRewardType)Enum.Parse(typeof(CommonRewardType), dropData.Type);
            RealId = dropData.RealId;
            RewardNum = dropData.RewardNum;
            ChanceInGroup = dropData.ChanceInGroup;
        }
    }

    [System.Serializable]
    public class SecretStageDropData
    {
        public int SSId;
        public string GDropData;
    }

    public class SecretStageDropInfo
    {
        public int SSId;
        /// <summary>
        /// Maps group ID to its share of the stage's drops. GetRandomDrop subtracts these shares in
        /// the dictionary's enumeration order.
        /// </summary>
        public Dictionary<int, float> DropDic = new Dictionary<int, float>();
        public SecretStageDropInfo(SecretStageDropData data)
        {
            SSId = data.SSId;
            // Format is "groupId#ratio,groupId#ratio"; for example "1#0.7,2#0.3" gives group 1 70%
            // and group 2 30%. The ratio is read with the invariant culture, and a duplicate group
            // ID throws.
            string[] groupRatioArr = data.GDropData.Split(',');
            for (int i = 0; i < groupRatioArr.Length; i++)
            {
                // A segment without '#' throws IndexOutOfRangeException on index 1. An empty
                // GDropData splits into one empty segment, which int.Parse rejects.
                int groupId = int.Parse(groupRatioArr[i].Split('#')[0]);
                float ratio = float.Parse(groupRatioArr[i].Split('#')[1], System.Globalization.CultureInfo.InvariantCulture);
                DropDic.Add(groupId, ratio);
            }
        }
    }

    /// <summary>
    /// 秘境内掉落管理，掉落种类为：G币，钻石，天赋，天赋碎片,Item,PetFrag,Pet
    /// </summary>
    [LuaCallCSharp]
    [Hotfix]
    public class EDDropManager : Singleton<EDDropManager>
    {
        /// <summary>
        /// Every drop row across all groups; GetRandomDropInGroup filters it by GroupId on each
        /// call.
        /// </summary>
        public List<SecretDropInfo> DropInfoList = new List<SecretDropInfo>();
        /// <summary>
        /// Stage ID to parsed group ratios. Add throws if two rows share an SSId.
        /// </summary>
        public Dictionary<int, SecretStageDropInfo> StageDropTable = new Dictionary<int, SecretStageDropInfo>();



        public override void InitLocalData()
        {
            DropInfoList.Clear();
            foreach (var dropData in MonoSingleton<LocalData>.Instance.SecretDropDataList)
            {
                DropInfoList.Add(new SecretDropInfo(dropData));
            }

            foreach (var data in MonoSingleton<LocalData>.Instance.SecretStageDropDataList)
            {
                StageDropTable.Add(data.SSId, new SecretStageDropInfo(data));
            }
        }

        /// <summary>
        /// Returns null, after logging an error, when the stage has no entry or when the roll is
        /// larger than the sum of the scaled group ratios.
        /// </summary>
        public CommonRewardData GetRandomDrop(int ssId)
        {
            if (!StageDropTable.ContainsKey(ssId))
            {
                Debug.LogError("该关卡未指定掉落表: 关卡" + ssId);
                return null;
            }

            SecretStageDropInfo stageDrop = StageDropTable[ssId];
            // Unity's integer Random.Range excludes its upper bound, so the roll is 1 to 10000.
            int randomNum = UnityEngine.Random.Range(1, 10001);   //[1,10000],所以万分比
            int randomGroupId = -1;   //随机掉落在哪一组

            foreach (var groupDrop in stageDrop.DropDic)
            {
                // Each share is cut to an int after scaling. With ratios 0.7 and 0.3 and a roll of
                // 8000, 8000 - 7000 = 1000 is still positive, then 1000 - 3000 = -2000 picks group
                // 2.
                randomNum -= (int)(groupDrop.Value * 10000);
                if (randomNum <= 0)
                {
                    randomGroupId = groupDrop.Key;
                    break;
                }
            }

            // Still -1 when the scaled ratios add up to less than the roll. For example, ratios
            // summing to 0.9 miss every roll from 9001 to 10000. It also stays -1 when DropDic is
            // empty.
            if (randomGroupId == -1)
            {
                Debug.LogError("该关卡指定的概率总和不为1: 关卡" + ssId);
                return null;
            }

            return GetRandomDropInGroup(randomGroupId);
        }

        /// <summary>
        /// 随机掉落组
        /// </summary>
        /// <param name="groupId"></param>
        private CommonRewardData GetRandomDropInGroup(int groupId)
        {
            //首先把组中的所有掉落掉取出来
            List<SecretDropInfo> allDrops =
                DropInfoList.FindAll(dropData => dropData.GroupId == groupId);

            // A fresh roll, independent of the group roll in GetRandomDrop.
            int randomNum = UnityEngine.Random.Range(1, 10001);   //[1,10000],所以万分比
            SecretDropInfo randomDrop = null;

            // If nothing matches, randomDrop stays null and no drop is given.
            foreach (var drop in allDrops)
            {
                // Same subtraction scheme as the group pick. With chances 0.5 and 0.5, a roll of
                // 5000 stops at the first entry and 5001 at the second.
                randomNum -= (int)(drop.ChanceInGroup * 10000);
                if (randomNum <= 0)
                {
                    randomDrop = drop;
                    break;
                }
            }

            if (randomDrop == null)
            {
                Debug.LogError("该掉落组指定的概率总和不为1: 掉落组" + groupId);
                return null;
            }

            CommonRewardData outReward = null;
            //提取出CommonRewardType
            switch (randomDrop.DropType)
            {
                //------------------------Genius类物品分割线--------------------------------

                //天赋
                case CommonRewardType.Genius:
                    // A genius drop always has count 1, whatever RewardNum says.
                    outReward = new CommonRewardData(CommonRewardType.Genius,
                        Singleton<GeniusManager>.Instance.GetGeniusInfoById(randomDrop.RealId).GetCopy(), 1);
                    break;
                //天赋碎片
                case CommonRewardType.GeniusFrag:
                    outReward = new CommonRewardData(CommonRewardType.GeniusFrag,
                        Singleton<GeniusManager>.Instance.GetGeniusInfoById(randomDrop.RealId).GetCopy(), randomDrop.RewardNum);
                    break;

                //------------------------Item类物品分割线--------------------------------

                case CommonRewardType.Item:
                    outReward = new CommonRewardData(CommonRewardType.Item,
                        Singleton<ItemManager>.Instance.GetItemInfoByID(randomDrop.RealId), randomDrop.RewardNum);
                    break;


                //--------------特殊处理类，带有数学运算和随机的-----------
                //G币
                case CommonRewardType.Gold:
                    int level = (int)User.Me.CurHero.CurLevel;
                    // At level 1 this gives 5 + 700 + 1500 = 2205 gold. The row's RewardNum is not
                    // used.
                    int gold = 5 * level * level + 700 * level + 1500;

                    outReward = new CommonRewardData(CommonRewardType.Gold, gold);
                    break;
                //钻石
                case CommonRewardType.Diamond:
                    // The upper bound is excluded, so this grants 5 to 10 diamonds.
                    outReward = new CommonRewardData(CommonRewardType.Diamond, UnityEngine.Random.Range(5, 11));
                    break;
                //装备
                case CommonRewardType.Equip:
                    // The equipment depends on the hero's highest stage reached, not on the row's
                    // RealId or RewardNum.
                    outReward = new CommonRewardData(CommonRewardType.Equip,
                        GetEquipForStage((int)User.Me.CurHero.CurMaxStage));
                    break;
                //宠物碎片
                case CommonRewardType.PetFrag:
                    // Only RewardNum is passed; RealId is not used for pet fragments.
                    outReward = new CommonRewardData(CommonRewardType.PetFrag, randomDrop.RewardNum);
                    break;
                //宠物
                case CommonRewardType.Pet:
                    outReward = RewardHelper.GetCommonReward(CommonRewardType.Pet, randomDrop.RealId, randomDrop.RewardNum);
                    break;

                //天空之城：符文
                case CommonRewardType.Jewel:
                    outReward = RewardHelper.GetCommonReward(CommonRewardType.Jewel, randomDrop.RealId, randomDrop.RewardNum);
                    break;

                default:
                    // Any other type is built by RewardHelper from the row's RealId and RewardNum,
                    // the same call the Pet and Jewel branches make.
                    outReward = RewardHelper.GetCommonReward(randomDrop.DropType, randomDrop.RealId, randomDrop.RewardNum);
                    break;
            }

            return outReward;
        }

        /// <summary>
        /// Rolls a level and a colour from the stage's StageChestEquipData weights and passes them
        /// to EquipManager.CreateEquip. It needs both a chest row and a StageInfo for stageId; the
        /// Find calls return null otherwise.
        /// </summary>
        public EquipInfo GetEquipForStage(int stageId)
        {
            //1.拿到StageChestEquipData
            StageChestEquipData equipData =
                MonoSingleton<LocalData>.Instance.StageChestEquipDataList.Find(t => t.StageId == stageId);
            StageInfo stageInfo =
                Singleton<StageManager>.Instance.StageInfoList.Find(t => t.ID == stageId);
            //2.计算出装备等级
            //计算生成等级的随机数
            RandomObject lvltype1 = new RandomObject();
            lvltype1.Id = 1;
            lvltype1.Weight = equipData.SameLevel;
            RandomObject lvltype2 = new RandomObject();
            lvltype2.Id = 2;
            lvltype2.Weight = equipData.HighLevel;
            List<RandomObject> lvlList = new List<RandomObject>();
            // Options with zero or negative weight are left out of the list, so they are never
            // picked.
            if (lvltype1.Weight > 0)
            {
                lvlList.Add(lvltype1);
            }
            if (lvltype2.Weight > 0)
            {
                lvlList.Add(lvltype2);
            }
            // Draws one entry from lvlList through RandomHelper and keeps its Id: 1 means same
            // level, 2 means high level.
            int lvlRm = RandomHelper.GetRandomList<RandomObject>(lvlList, 1)[0].Id;
            int lvl = 0;
            if (lvlRm == 1)
            {
                // With EDropLevel 20, a same-level draw gives level 15 and a high-level draw gives
                // 20. With EDropLevel 3, the same-level result is -2, which the check below raises
                // to 1.
                lvl = stageInfo.EDropLevel - 5;
            }
            else
            {
                lvl = stageInfo.EDropLevel;
            }
            if (lvl <= 0)
            {
                lvl = 1;
            }
            //3.计算出品质
            List<RandomObject> colorList = new List<RandomObject>();
            RandomObject whiteType = new RandomObject();
            whiteType.Id = 1;
            whiteType.Weight = equipData.WhiteEquip;
            if (whiteType.Weight > 0)
            {
                colorList.Add(whiteType);
            }
            RandomObject greenType = new RandomObject();
            greenType.Id = 2;
            greenType.Weight = equipData.GreenEquip;
            if (greenType.Weight > 0)
            {
                colorList.Add(greenType);
            }
            RandomObject blueType = new RandomObject();
            blueType.Id = 3;
            blueType.Weight = equipData.BlueEquip;
            if (blueType.Weight > 0)
            {
                colorList.Add(blueType);
            }
            RandomObject purpleType = new RandomObject();
            purpleType.Id = 4;
            purpleType.Weight = equipData.PurpleEquip;
            if (purpleType.Weight > 0)
            {
                colorList.Add(purpleType);
            }
            RandomObject orangeType = new RandomObject();
            orangeType.Id = 5;
            orangeType.Weight = equipData.OrangeEquip;
            if (orangeType.Weight > 0)
            {
                colorList.Add(orangeType);
            }
            // Ids 1 to 5 stand for white through orange in that order and are cast directly to
            // EquipColor below.
            int clrRm = RandomHelper.GetRandomList<RandomObject>(colorList, 1)[0].Id;
            //计算种类
            bool rdType = !equipData.SameType;
            //4.生成装备
            EquipInfo resultEquip = Singleton<EquipManager>.Instance.CreateEquip(lvl, (EquipColor)clrRm, rdType);
            return resultEquip;
        }
    }
}
