/*
 * Serializable config row for a shop item: the reward and currency types as names, a quantity and
 * a weight.
 */
namespace IxdeZo.Data {
    /// <summary>
    /// 商店道具数据类
    /// </summary>
    [System.Serializable]
    public class StoreItemData {
        public int ID;
        public string RewardType;
        public int Value; //数量
        public string ThisUsedItemType;
        public int Weight;
    }
}
