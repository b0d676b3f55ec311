/*
 * Fills the icon and frame of an item-like reward by its type, and RewardIconUI adds the "x"
 * count. Awake runs the base first, so IconPic is set before the frame lookup.
 */
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// Icon of an item-like reward with its frame and count: items, and on the other reward views
    /// equipment, fashion, pets, pet fragments and jewels, using the same sprites as the
    /// activity reward icon.
    /// </summary>
    public class RewardItemUI : RewardIconUI
    {
        UISprite frame;

        protected override void Awake()
        {
            base.Awake();
            frame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "frame");
        }

        protected override void SetIcon(CommonRewardData reward)
        {
            // Pet and PetFrag share the pet's sprites, so a fragment looks like its pet here. Any
            // type without a case, such as a talent, leaves both sprite names as they were last
            // set, which on a reused icon means the previous reward's sprites.
            switch (reward.RewardType)
            {
                case CommonRewardType.Item:
                    IconPic.spriteName = ItemUIUtil.GetItemSpriteName(reward.Item);
                    frame.spriteName = ItemUIUtil.GetItemFrameSpriteName(reward.Item);
                    break;
                case CommonRewardType.Equip:
                    IconPic.spriteName = EquipUIUtil.GetEquipSpriteName(reward.Equip);
                    frame.spriteName = EquipUIUtil.GetEquipFrameSpriteName(reward.Equip);
                    break;
                case CommonRewardType.Fashion:
                    IconPic.spriteName = EquipUIUtil.GetFashionSpriteName(reward.fashion);
                    frame.spriteName = EquipUIUtil.GetFashionFrameName(reward.fashion);
                    break;
                case CommonRewardType.Pet:
                case CommonRewardType.PetFrag:
                    IconPic.spriteName = PetUIUtil.GetPetIconName(reward.pet);
                    frame.spriteName = PetUIUtil.GetPetFrameName(reward.pet);
                    break;
                case CommonRewardType.Jewel:
                    IconPic.spriteName = JewelUIUtil.GetJewelSpriteName(reward.jewel);
                    frame.spriteName = JewelUIUtil.GetJewelFrameName(reward.jewel);
                    break;
            }
        }
    }
}
