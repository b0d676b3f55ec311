using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// Icon of an item-like reward with its frame and count: items, and on the other reward views
    /// equipment, fashion, pets, pet fragments and jewels, using the same sprites as the
    /// activity reward icon.
    /// </summary>
    public class RewardItemUI : MonoBehaviour, IRewardSet
    {
        UISprite IconPic;
        UISprite frame;
        UILabel label_num;

        CommonRewardData thisReward;

        void Awake()
        {
            LoadContent();
        }

        void LoadContent()
        {
            IconPic = GetComponent<UISprite>();
            frame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "frame");
            label_num = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_num");
        }

        public void SetThisRewardInfo(CommonRewardData reward)
        {
            thisReward = reward;
            RefreshUI();
        }

        void RefreshUI()
        {
            switch (thisReward.RewardType)
            {
                case CommonRewardType.Item:
                    IconPic.spriteName = ItemUIUtil.GetItemSpriteName(thisReward.Item);
                    frame.spriteName = ItemUIUtil.GetItemFrameSpriteName(thisReward.Item);
                    break;
                case CommonRewardType.Equip:
                    IconPic.spriteName = EquipUIUtil.GetEquipSpriteName(thisReward.Equip);
                    frame.spriteName = EquipUIUtil.GetEquipFrameSpriteName(thisReward.Equip);
                    break;
                case CommonRewardType.Fashion:
                    IconPic.spriteName = EquipUIUtil.GetFashionSpriteName(thisReward.fashion);
                    frame.spriteName = EquipUIUtil.GetFashionFrameName(thisReward.fashion);
                    break;
                case CommonRewardType.Pet:
                case CommonRewardType.PetFrag:
                    IconPic.spriteName = PetUIUtil.GetPetIconName(thisReward.pet);
                    frame.spriteName = PetUIUtil.GetPetFrameName(thisReward.pet);
                    break;
                case CommonRewardType.Jewel:
                    IconPic.spriteName = JewelUIUtil.GetJewelSpriteName(thisReward.jewel);
                    frame.spriteName = JewelUIUtil.GetJewelFrameName(thisReward.jewel);
                    break;
            }
            label_num.text = "x" + thisReward.Value.ToString();
        }
    }
}
