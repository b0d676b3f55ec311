/*
 * Rolls a pet drop in two stages. The drop event for an SSId picks a group by weight, then one
 * reward from that group is picked by its in-group weight.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;

namespace IxdeZo.Data
{
    [Hotfix(HotfixFlag.Stateless)]
    [LuaCallCSharp(GenFlag.No)]
    public class PetDropManager : Singleton<PetDropManager>
    {

        /// <summary>
        /// 宠物召唤掉落内容
        /// </summary>
        public List<PetDropInfo> TheDropList = new List<PetDropInfo>();

        /// <summary>
        /// 掉落事件
        /// </summary>
        public List<PetDropEventInfo> AllDropEvent = new List<PetDropEventInfo>();
        public override void InitLocalData()
        {
            // Both lists are cleared before loading, so this can run again without duplicating
            // entries.
            TheDropList.Clear();
            AllDropEvent.Clear();
            MonoSingleton<LocalData>.Instance.PetDrawingDataList.ForEach(t => { TheDropList.Add(new PetDropInfo(t)); });
            MonoSingleton<LocalData>.Instance.PetRandomEventDataList.ForEach(t => { AllDropEvent.Add(new PetDropEventInfo(t)); });
        }

        public PetDropInfo GetRandomDrop(int ssId)
        {
            // Find returns null for an unknown ssId, which is treated as group -1.
            PetDropEventInfo dropEvent = AllDropEvent.Find(t => t.SSId == ssId);
            int groupId = dropEvent != null ? dropEvent.GetGroupID() : -1;

            // Covers both an unknown SSId and an event with no groups; callers receive null.
            if (groupId == -1)
            {
                Debug.LogError("没有指定的随机列表: 关卡" + ssId);
                return null;
            }
            return GetRandomDropInGroup(groupId);
        }

        /// <summary>
        /// 召唤组降物品
        /// </summary>
        /// <param name="groupId">组ID</param>
        private PetDropInfo GetRandomDropInGroup(int groupId)
        {
            List<PetDropInfo> tempList = TheDropList.FindAll(dropData => dropData.GroupId == groupId);
            List<RandomObject> itemList = new List<RandomObject>();
            foreach (PetDropInfo dropData in tempList)
            {
                RandomObject temp = new RandomObject();
                // Each candidate's Id is its index in tempList, so the picked RandomObject maps
                // straight back to its PetDropInfo. For a group with drops weighted 5 and 15, the
                // Ids are 0 and 1, and the result indexes tempList.
                temp.Id = tempList.IndexOf(dropData);
                temp.Weight = dropData.Weight;
                itemList.Add(temp);
            }
            PetDropInfo dropItem = tempList[RandomHelper.GetRandomList(itemList, 1)[0].Id];
            return dropItem;
        }
    }
}
