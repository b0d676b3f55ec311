using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// One pet food on the levelling page: its icon, how many are held and the experience each
    /// gives. Clicking it feeds one to the pet.
    /// </summary>
    public class FeedDetailUI : MonoBehaviour
    {
        UISprite feedIcon;
        UISprite feedFrame;
        UILabel label_num;
        UILabel label_exp;

        ItemInfo thisFeed;
        PetInfo thisPet;

        void Awake()
        {
            LoadContent();
            UIEventListener.Get(gameObject).onClick = Feed;
        }

        void LoadContent()
        {
            feedIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "feedIcon");
            feedFrame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "feedFrame");
            label_num = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_num");
            label_exp = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_exp");
        }

        public void SetPetFeed(ItemInfo feed, PetInfo pet)
        {
            thisFeed = feed;
            thisPet = pet;
            RefreshUI();
        }

        void RefreshUI()
        {
            feedIcon.spriteName = ItemUIUtil.GetItemSpriteName(thisFeed);
            feedFrame.spriteName = ItemUIUtil.GetItemFrameSpriteName(thisFeed);
            label_num.text = "x" + Singleton<ItemManager>.Instance.GetItemNumById(thisFeed.ID);
            label_exp.text = "经验+" + thisFeed.UsedValue;
        }

        /// <summary>
        /// PetLevelUp spends the item without checking the stock, so an empty stock is refused
        /// here. Only the count shown here is redrawn; the level bar belongs to the page.
        /// </summary>
        void Feed(GameObject button)
        {
            if (Singleton<ItemManager>.Instance.GetItemNumById(thisFeed.ID) <= 0)
            {
                MessageHelper.ShowShortMessage("数量不足");
                return;
            }
            Singleton<PetManager>.Instance.PetLevelUp(thisPet, thisFeed);
            RefreshUI();
        }
    }
}
