/*
 * Draws one random reward from the configuration tables held by the LocalData singleton: a genius
 * fragment, an item, or a diamond amount. Each method turns the table rows into RandomObject
 * entries, with Id from the row and Weight from the column matching the draw type, and leaves out
 * zero-weight rows. It then asks RandomHelper.getTList for a single weighted pick and turns the
 * picked Id into a result. The genius and item Ids are resolved through their managers, while the
 * diamond Id is itself the amount returned.
 */
using UnityEngine;
using System.Collections.Generic;
namespace IxdeZo.Data
{
    public class EDRandomHelper
    {
        public static GeniusInfo GetRandomGeniusFrag(RandomType type)
        {
            List<GeniusRandomClass> dataList = MonoSingleton<LocalData>.Instance.GeniusRandomList;
            List<RandomObject> RandObjList = new List<RandomObject>();
            foreach (GeniusRandomClass data in dataList)
            {
                RandomObject ro = new RandomObject();
                // Id holds the row's ThisRandomType, so the picked entry's Id is what
                // GetGeniusInfoById receives below.
                ro.Id = data.ThisRandomType;
                // Only the five listed RandomType values set a weight here; any other value leaves
                // Weight as the RandomObject default.
                switch (type)
                {
                    case RandomType.Store:
                        ro.Weight = data.StoreWeight;
                        break;
                    case RandomType.GoldTence:
                        ro.Weight = data.GoldTenceWeight;
                        break;
                    case RandomType.GoldOnce:
                        ro.Weight = data.GoldOnceWeight;
                        break;
                    case RandomType.SilverTence:
                        ro.Weight = data.SilverTenceWeight;
                        break;
                    case RandomType.SilverOnce:
                        ro.Weight = data.SilverOnceWeight;
                        break;
                }
                // Only zero is dropped here, so a negative weight still enters the draw, unlike
                // the diamond draw below, which keeps only positive weights.
                if (ro.Weight != 0)
                {
                    RandObjList.Add(ro);
                }
            }
            // With no entries left, getTList returns an empty list and indexing [0] throws
            // ArgumentOutOfRangeException, so at least one row needs a nonzero weight for this
            // type.
            return GeniusManager.Instance.GetGeniusInfoById(RandomHelper.getTList<RandomObject>(RandObjList, 1)[0].Id);
        }

        public static ItemInfo GetrandomItem(RandomType type)
        {
            List<ItemRandomClass> itemRandomList = MonoSingleton<LocalData>.Instance.ItemRandomList;
            List<RandomObject> RandObjList = new List<RandomObject>();
            foreach (ItemRandomClass data in itemRandomList)
            {
                RandomObject ro = new RandomObject();
                ro.Id = data.ThisRandomType;
                switch (type)
                {
                    case RandomType.Store:
                        ro.Weight = data.StoreWeight;
                        break;
                    case RandomType.GoldTence:
                        ro.Weight = data.GoldTenceWeight;
                        break;
                    case RandomType.GoldOnce:
                        ro.Weight = data.GoldOnceWeight;
                        break;
                    case RandomType.SilverTence:
                        ro.Weight = data.SilverTenceWeight;
                        break;
                    case RandomType.SilverOnce:
                        ro.Weight = data.SilverOnceWeight;
                        break;
                }
                if (ro.Weight != 0)
                {
                    RandObjList.Add(ro);
                }
            }
            // Same single pick as the genius draw; the winning ThisRandomType goes to
            // ItemManager.GetItemInfoByID, and an empty entry list makes [0] throw.
            return ItemManager.Instance.GetItemInfoByID(RandomHelper.getTList<RandomObject>(RandObjList, 1)[0].Id);
        }


        public static int GetRandomDiamondReward()
        {
            List<SilverDiamondRewardData> dataList = MonoSingleton<LocalData>.Instance.SilverDiamondRewardList;
            List<RandomObject> RandObjList = new List<RandomObject>();
            foreach (SilverDiamondRewardData data in dataList)
            {
                RandomObject ro = new RandomObject();
                // The diamond count doubles as the entry Id, so the returned int is the amount
                // itself, e.g. a picked row with DiamondNum 50 returns 50.
                ro.Id = data.DiamondNum;
                // This draw always reads the GoldTenceWeight column; there is no RandomType
                // parameter.
                ro.Weight = data.GoldTenceWeight;
                if (ro.Weight > 0)
                {
                    RandObjList.Add(ro);
                }
            }
            return RandomHelper.getTList<RandomObject>(RandObjList, 1)[0].Id;
        }
    }
}
