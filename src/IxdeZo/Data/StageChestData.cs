/*
 * Turns a stage chest table row into a ready list of rewards. StageChestInfo splits RewardData on
 * commas into entries and splits each entry on '#'. GeniusFrag and Item entries read an id and a
 * count, while Diamond entries read only a count.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IxdeZo.Data {
    //以下是数据表结构，对应excel表
    [System.Serializable]
    public class StageChestData {
        public int Id;
        public string RewardData; //道具类别#道具Id#道具数量
    }

    public class StageChestInfo {
        public int Id;
        public List<CommonRewardData> RewardList = new List<CommonRewardData>();
        public StageChestInfo(StageChestData scData) {
            Id = scData.Id;
            // Example: "Diamond#50,Item#3001#2" gives 50 diamonds and 2 of item 3001.
            string[] rwdlist = scData.RewardData.Split(',');
            for (int i = 0; i < rwdlist.Length; i++) {
                string[] singleRwd = rwdlist[i].Split('#');
                string type = singleRwd[0];
                // Matching is case-sensitive; unrecognized types are skipped, so the list can be
                // shorter than the number of entries.
                switch (type) {
                    case "GeniusFrag":
                        int id = int.Parse(singleRwd[1]);
                        int num = int.Parse(singleRwd[2]);
                        // Genius and item lookups go through their managers, which must already
                        // hold these ids.
                        RewardList.Add(new CommonRewardData(CommonRewardType.GeniusFrag, Singleton<GeniusManager>.Instance.GetGeniusInfoById(id), num));
                        break;
                    case "Diamond":
                        int num1 = int.Parse(singleRwd[1]);
                        RewardList.Add(new CommonRewardData(CommonRewardType.Diamond, num1));
                        break;
                    case "Item":
                        int id2 = int.Parse(singleRwd[1]);
                        int num2 = int.Parse(singleRwd[2]);
                        RewardList.Add(new CommonRewardData(CommonRewardType.Item, Singleton<ItemManager>.Instance.GetItemInfoByID(id2), num2));
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
