/*
 * Purchase entry for a card that adds a gold reward amount to the shared purchase data.
 */
using UnityEngine;
using FensaVel;

namespace IxdeZo.Data
{
    public class CardPurchaseInfo : PurchaseBaseInfo
    {
        public int RewardGold;
    }
}
