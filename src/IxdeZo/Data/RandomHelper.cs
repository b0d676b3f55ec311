/*
 * Holds the weighted-pick routine and the serializable row classes whose weight columns feed it.
 * Only DisCountRandomClass derives from RandomObject and can go straight into the picker.
 * ItemRandomClass, GeniusRandomClass and SilverDiamondRewardData must first be copied into
 * RandomObject entries, as EDRandomHelper does.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Weighted draws over RandomObject lists: each pick chooses an entry with a chance of its
    /// Weight over the sum of all weights; picks are independent, so an entry can come more than
    /// once.
    /// </summary>
    public class RandomHelper
    {
        public static List<T> GetRandomList<T>(List<T> list, int count) where T : RandomObject
        {
            // The sum of all weights sets the range each pick is drawn from.
            int total = 0;
            foreach (T item in list)
            {
                total += item.Weight;
            }
            List<T> result = new List<T>();
            // A count of zero or less skips the loop and returns an empty list.
            for (int i = 0; i < count; i++)
            {
                // Unity's integer Random.Range excludes the maximum, so point lies in 0..total-1;
                // with total 0 it returns 0.
                int point = UnityEngine.Random.Range(0, total);
                foreach (T item in list)
                {
                    // Walks the cumulative weights until point goes negative. Example: weights 3
                    // and 1 give total 4. Points 0–2 fall on the first entry, and point 3 reaches
                    // 0 after it, so the second entry is picked. A zero-weight entry can never
                    // take point below zero, so it is never picked. If all weights are zero,
                    // nothing is added, and the result is shorter than count.
                    point -= item.Weight;
                    if (point < 0)
                    {
                        result.Add(item);
                        break;
                    }
                }
            }
            return result;
        }

        public static List<T> getTList<T>(List<T> list, int count) where T : RandomObject
        {
            // Only forwards to GetRandomList; both names give the same result.
            return GetRandomList(list, count);
        }
    }

    [Serializable]
    public class AllRandomData
    {
        public int ThisRandomType;
        public int GoldTence;
        public int GoldOnce;
        public int SilverOnce;
        public int SilverTence;
    }

    [Serializable]
    public class ItemRandomClass
    {
        /// <summary>
        /// The Id copied into RandomObject by EDRandomHelper; each weight column below is read for
        /// one RandomType.
        /// </summary>
        public int ThisRandomType;
        public int GoldTenceWeight;
        public int GoldOnceWeight;
        public int SilverOnceWeight;
        public int SilverTenceWeight;
        public int StoreWeight;
    }
    [Serializable]
    public class GeniusRandomClass
    {
        public int ThisRandomType;
        public int GoldTenceWeight;
        public int GoldOnceWeight;
        public int SilverOnceWeight;
        public int SilverTenceWeight;
        public int StoreWeight;
    }



    [Serializable]
    public class DisCountRandomClass : RandomObject
    {
        public float DiscountNum;
        public string DiscountLabel;
    }

    [Serializable]
    public class SilverDiamondRewardData
    {
        /// <summary>
        /// Used both as the draw Id and as the returned diamond amount.
        /// </summary>
        public int DiamondNum;
        public int GoldTenceWeight;
    }
}
