/*
 * Converts one reward table row into an ID, a rank string and a reward; RewardType must name a
 * CommonRewardType member, or Enum.Parse throws.
 */
using System;
using IxdeZo.Data;

namespace IxdeZo.Data {
    public class RankRewardInfo {
        public int ID;
        public string Rank;
        public CommonRewardData theReward;

        public RankRewardInfo(RankRewardData data) {
            ID = data.ID;
            Rank = data.Rank;
            theReward = RewardHelper.GetCommonReward((CommonRewardType) Enum.Parse(typeof(CommonRewardType), data.RewardType),
                data.RewardId, data.RewardNum);
        }
    }
}
