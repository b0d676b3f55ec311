using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// One fashion of the dress store: its name, position, honour price and whether it is sold.
    /// </summary>
    public class DressStoreItemUI : MonoBehaviour
    {
        UILabel label_name;
        UILabel label_price;
        GameObject soldOut;
        GameObject btn_purchase;
        StoreItemInfo thisStoreItemInfo;

        void Awake()
        {
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            label_price = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_price");
            soldOut = MMUIHelper.FindDeepChild(gameObject, "soldOut").gameObject;
            btn_purchase = MMUIHelper.FindDeepChild(gameObject, "btn_purchase").gameObject;
            UIEventListener.Get(btn_purchase).onClick = go =>
            {
                // BuyFashion takes the honour before it looks at the sold mark, so a sold fashion
                // is not offered again.
                if (!thisStoreItemInfo.IsSoldOut)
                {
                    DressStoreManager.Instance.BuyFashion(thisStoreItemInfo);
                }
            };
        }

        public void SetStoreItem(StoreItemInfo item)
        {
            thisStoreItemInfo = item;
            RefreshUI();
        }

        public void RefreshUI()
        {
            label_name.text = thisStoreItemInfo.Dress.FaName;
            label_price.text = thisStoreItemInfo.Price.ToString();
            soldOut.SetActive(thisStoreItemInfo.IsSoldOut);
        }
    }
}
