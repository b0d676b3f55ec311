using UnityEngine;

namespace IxdeZo.Data
{
    /// <summary>
    /// A card that turns over to show a reward: Back is the card's back, Front the face whose
    /// reward icon (an IRewardSet) shows the reward.
    /// </summary>
    public class RewardTurnOver : MonoBehaviour
    {
        public GameObject Back;
        public GameObject Front;

        public void SetTheReward(CommonRewardData reward)
        {
            Front.GetComponent<IRewardSet>().SetThisRewardInfo(reward);
            Back.SetActive(false);
            Front.SetActive(true);
        }

        /// <summary>
        /// Turns the card back face up.
        /// </summary>
        public void ResetPlay()
        {
            Front.SetActive(false);
            Back.SetActive(true);
        }
    }
}
