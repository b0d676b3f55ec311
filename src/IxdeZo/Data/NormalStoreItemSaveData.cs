/*
 * Serializable flat record of one normal-shop slot. StoreItemInfo.GetStoreItemData writes it, and
 * StoreItemInfo's save-data constructor reads it back; enum values are stored as their names.
 */
using System;
using FensaVel;
using XLua;
namespace IxdeZo.Data
{
    /// <summary>
    /// 商店保存数据
    /// </summary>
    [System.Serializable]
    public class NormalStoreItemSaveData
    {
        public int Num;
        public string ThisUsedItemType;
        public int ID;
        public int Price;
        public string TheItemRewardType;
        public bool IsSoldOut;
        public float DiscountNum;
        public string DiscountLabel;

        /// <summary>
        /// Set to -1 for equipment, which is restored from eSaveData instead.
        /// </summary>
        public int storeItemId;
        public EquipSaveData eSaveData;
    }
}
