/*
 * Shop entry for one diamond pack. Awake caches the child widgets. SetThisPurchaseInfo stores the
 * pack, fills the labels and only then wires the buy button, which passes the stored pack to the
 * payment manager.
 */
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;
// ReSharper disable once CheckNamespace
namespace IxdeZo.UI
{
    public class PurchaseItemUI : MonoBehaviour
    {
        private UILabel label_reward;
        private UILabel label_bonus;
        private UISprite sprite_diamond; 
    
        private UILabel label_price;
        private GameObject btn_purchase;

        private PurchaseInfo thisPurchaseInfo;

        // Use this for initialization
        void Awake()
        {
            LoadContent();

        }
    
        public void LoadContent()
        {
            label_reward = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_reward");   
            label_bonus = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_bonus");
            label_price = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_price");
            sprite_diamond =MMUIHelper.FindDeepChild<UISprite>(gameObject, "sprite_diamond");
            btn_purchase = MMUIHelper.FindDeepChild(gameObject, "btn_purchase").gameObject;

        }
        public void SetThisPurchaseInfo(PurchaseInfo purchase)
        {
            thisPurchaseInfo = purchase;
            Refresh();
            // Until this runs the buy button has no handler, and StartPurchase would pass a null
            // pack.
            UIEventListener.Get(btn_purchase).onClick = StartPurchase;

        }

        public void StartPurchase(GameObject btn)
        {
            Singleton<SDKPayMentManager>.Instance.StartPurchase(thisPurchaseInfo);
        }


        public void Refresh()
        {
            label_reward.text = thisPurchaseInfo.RewardDiamond.ToString();
            // Buyers with no earlier purchase see FirstDiamond as the bonus; once PurchaseTimes is
            // above 0, BonusDiamond is shown instead.
            label_bonus.text = Localization.Get("give") + ((thisPurchaseInfo.PurchaseTimes>0)?thisPurchaseInfo.BonusDiamond:thisPurchaseInfo.FirstDiamond);
            // The NGUI colour tag wraps only the currency sign; the price follows after a space.
            label_price.text = MMUIHelper.BuildString("[FFFF28FF]¥[-]"," ",thisPurchaseInfo.Price);

            sprite_diamond.spriteName = "4.7_2_" + thisPurchaseInfo.PurchaseID;
            // IDs from 7 upward reuse the sprite for ID 6, so ID 9 shows "4.7_2_6".
            if (thisPurchaseInfo.PurchaseID >= 7)
            {
                sprite_diamond.spriteName = "4.7_2_6";

            }



        }


    }
}
