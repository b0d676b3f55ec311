/*
 * Defines the prize objects the sign-in manager builds and the table rows they come from.
 * SignUpPrize is one calendar slot, and TotalSignUpPrize is one cumulative milestone with its
 * required sign-in count. SignUpPrizeData and TotalSignUpPrizeData are the deserialized table
 * rows, whose string type fields the manager maps to CommonRewardType.
 */
using UnityEngine;

namespace IxdeZo.Data {
    public class SignUpPrize {
        public CommonRewardType prizeType;

        public int prizeValue;
        public int prizeID;
        public bool isGot;
        public int BelongSeriesID;
        public SignUpPrize() {

        }

        /// <summary>
        /// Resets isGot to false; BelongSeriesID is left unchanged.
        /// </summary>
        public void Initialize(CommonRewardType type, int value, int ID) {
            prizeType = type;
            prizeValue = value;
            prizeID = ID;
            isGot = false;
        }

    }

    public class TotalSignUpPrize {
        public CommonRewardType prizeType;
        public int prizeValue;
        public int prizeID;
        public int signUpTimeNeeded;
        public TotalSignUpPrize() {

        }

        /// <summary>
        /// need is the TotalSignUpCount at which this milestone becomes claimable.
        /// </summary>
        public void Initialize(CommonRewardType type, int value, int ID, int need) {
            prizeType = type;
            prizeValue = value;
            prizeID = ID;
            signUpTimeNeeded = need;
        }
    }

    //以下是数据表结构，对应excel表
    [System.Serializable]
    public class SignUpPrizeData {
        public string prizeType;
        public int prizeValue;
        public int prizeID;
        public int BelongSeriesID;
        public SignUpPrizeData() {

        }

        public void Initialize(string type, int value, int ID) {
            prizeType = type;
            prizeValue = value;
            prizeID = ID;
                    
        }

    }

    [System.Serializable]
    public class TotalSignUpPrizeData {

        public int NeededTime;
        public string RewardType;
        public int Value;

        public TotalSignUpPrizeData() {

        }
    }


}
