/*
 * Wraps reward-pool rows and drop events for pets. A PetDropInfo holds one reward with its group
 * and two weights. A PetDropEventInfo turns a PDropData string into weighted group IDs and picks
 * one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using XLua;

namespace IxdeZo.Data
{
    /// <summary>
    /// 召唤表掉落对象
    /// </summary>
    public class PetDropInfo
    {
        /// <summary>
        /// 组id
        /// </summary>
        public int GroupId;

        /// <summary>
        /// 组内掉落概率
        /// </summary>
        public int Weight;

        /// <summary>
        /// 召唤过程掉落概率
        /// </summary>
        public int DrawingWeight;

        /// <summary>
        /// 通过表数据构造掉落对象
        /// </summary>
        /// <param name="data"></param>
        public PetDropInfo(PetDrawingRewardPoolData data)
        {
            // Enum.Parse throws if Type names no CommonRewardType member.
            TheReward = RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.Type), data.RealId, data.Num);
            GroupId = data.GroupId;
            Weight = data.ChanceInGroup;
            // Weight is used for the pick inside a group, DrawingWeight for the drawing pool.
            DrawingWeight = data.Weight;
        }

        /// <summary>
        /// 奖励的实体
        /// </summary>
        public CommonRewardData TheReward { get; private set; }
    }


    public class PetDropEventInfo
    {
        /// <summary>
        /// 关卡ID
        /// </summary>
        public int SSId;

        /// <summary>
        ///  随机事件落的字典<组id 概率>
        /// </summary>
        public List<RandomObject> DropDic = new List<RandomObject>();
        public PetDropEventInfo(PetRandomEventData data)
        {
            SSId = data.SSId;

            DropDic.Clear();
            // PDropData is comma-separated "group#weight" pairs: "3#70,4#30" gives group 3 with
            // weight 70 and group 4 with weight 30. A pair without '#' or with a non-number
            // throws.
            string[] tempStrArray = data.PDropData.Split(',');
            for (int i = 0; i < tempStrArray.Length; i++)
            {
                int tempId = Int32.Parse(tempStrArray[i].Split('#')[0]);
                int tempNum = Int32.Parse(tempStrArray[i].Split('#')[1]);

                RandomObject temp = new RandomObject();
                temp.Id = tempId;
                temp.Weight = tempNum;
                DropDic.Add(temp);
            }
        }


        /// <summary>
        /// 获取组ID
        /// </summary>
        /// <returns></returns>
        public int GetGroupID()
        {
            if (DropDic == null || DropDic.Count == 0)
            {
                // -1 means no group; PetDropManager.GetRandomDrop treats it as a failure.
                return -1;
            }
            return RandomHelper.GetRandomList(DropDic, 1)[0].Id;
        }
    }
}
