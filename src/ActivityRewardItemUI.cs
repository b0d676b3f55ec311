/*
 * Shows one reward as an icon sprite, a frame sprite and a name-and-count label. Awake looks up
 * the child widgets once. SetReward stores the reward and redraws at once, and RefreshUI picks
 * sprite names and label text by reward type. RefreshUI reads the stored reward, so SetReward has
 * to be called before it.
 */
using UnityEngine;
using IxdeZo.Data;
using IxdeZo.UI;
using FensaVel.UI;

public class ActivityRewardItemUI : MonoBehaviour {

    /// <summary>
    /// Filled from a descendant named "label_name"; it shows "x&lt;count&gt;" for currency rewards
    /// and "&lt;name&gt;x&lt;count&gt;" for named ones.
    /// </summary>
    private UILabel label_name;

    private UISprite frame;

    /// <summary>
    /// Taken from this GameObject itself rather than a child, so the item's own sprite is the icon
    /// that every branch replaces.
    /// </summary>
    private UISprite IconPic;

    /// <summary>
    /// Null until SetReward runs; every branch of RefreshUI dereferences it.
    /// </summary>
    private CommonRewardData thisReward;

    /// <summary>
    /// 加载UI组件
    /// </summary>
    void LoadContent() {
        label_name = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_name");
        frame = MMUIHelper.FindDeepChild<UISprite>(this.gameObject, "frame");
        IconPic = GetComponent<UISprite>();
    }

    /// <summary>
    /// The lookups run once here, so each later SetReward or RefreshUI reuses the cached widgets
    /// instead of searching the hierarchy again.
    /// </summary>
    void Awake() {
        LoadContent();
    }

    public void SetReward(CommonRewardData reward) {
        thisReward = reward;
        RefreshUI();
    }


    public void RefreshUI() {
        // A reward type with no case leaves the icon, frame and label as they were. For example,
        // Gold with Value 500 gives sprite "dj_jb" and label "x500".
        switch (thisReward.RewardType) {
            case CommonRewardType.Diamond:
                IconPic.spriteName = "dj_zs";
                label_name.text = "x" + thisReward.Value.ToString();
                break;
            case CommonRewardType.Gold:
                IconPic.spriteName = "dj_jb";
                label_name.text = "x" + thisReward.Value.ToString();
                break;
            case CommonRewardType.Honour:
                IconPic.spriteName = "dj_ry";
                label_name.text = "x" + thisReward.Value.ToString();
                break;
            case CommonRewardType.GuildGold:
                IconPic.spriteName = "dj_ghb";
                label_name.text = "x" + thisReward.Value.ToString();
                break;
            // The icon sprite is named by the equipment ID, and the frame comes from the colour
            // enum's integer, so colour 3 gives "kuang_3". The label is not set, so it keeps
            // whatever text it had.
            case CommonRewardType.Equip:
                IconPic.spriteName = thisReward.Equip.ID.ToString();
                frame.spriteName = "kuang_" + ((int)thisReward.Equip.EquipColor).ToString();
                break;
            // Both genius types share one layout, and only the fragment type turns on the
            // "fragTips" child. That child is searched for on every refresh, not cached.
            case CommonRewardType.GeniusFrag:
            case CommonRewardType.Genius:
                IconPic.spriteName = GeniusUIUtil.GetGeniusIconSprite(thisReward.Genius);
                label_name.text = thisReward.Genius.Name + "x" + thisReward.Value.ToString();
                frame.spriteName = GeniusUIUtil.GetGeniusFrameSprite(thisReward.Genius);
                MMUIHelper.FindDeepChild(this.gameObject, "fragTips").gameObject.SetActive(thisReward.RewardType == CommonRewardType.GeniusFrag);
                break;
            case CommonRewardType.Item:
                IconPic.spriteName = ItemUIUtil.GetItemSpriteName(thisReward.Item);
                frame.spriteName = ItemUIUtil.GetItemFrameSpriteName(thisReward.Item);
                label_name.text = thisReward.Item.Name + "x" + thisReward.Value.ToString();
                break;
            case CommonRewardType.Fashion:
                IconPic.spriteName = EquipUIUtil.GetFashionSpriteName(thisReward.fashion);
                frame.spriteName = EquipUIUtil.GetFashionFrameName(thisReward.fashion);
                label_name.text = thisReward.fashion.FaName + "x" + thisReward.Value.ToString();
                break;
            case CommonRewardType.FashionReward:
                // The fashion entry is looked up from the reward id through the manager, and then
                // the same sprite, frame and name helpers as the Fashion case are used.
                FashionInfo fInfo = FashionManager.Instance.GetFashionByRewardId(thisReward.FashionReward.RewardId);
                IconPic.spriteName = EquipUIUtil.GetFashionSpriteName(fInfo);
                frame.spriteName = EquipUIUtil.GetFashionFrameName(fInfo);
                label_name.text = fInfo.FaName + "x" + thisReward.Value.ToString();
                break;
            case CommonRewardType.Melten:
                IconPic.spriteName = "dj_rlz";
                label_name.text = "x" + thisReward.Value.ToString();
                break;
            // PetFrag and Pet draw the same icon, frame and label. They differ only in whether
            // "fragTips" is shown (PetFrag) or hidden (Pet).
            case CommonRewardType.PetFrag:
                IconPic.spriteName = PetUIUtil.GetPetIconName(thisReward.pet);
                label_name.text = thisReward.pet.PetName + "x" + thisReward.Value.ToString();
                frame.spriteName = PetUIUtil.GetPetFrameName(thisReward.pet);
                MMUIHelper.FindDeepChild(this.gameObject, "fragTips").gameObject.SetActive(true);
                break;
            case CommonRewardType.Pet:
                IconPic.spriteName = PetUIUtil.GetPetIconName(thisReward.pet);
                label_name.text = thisReward.pet.PetName + "x" + thisReward.Value.ToString();
                frame.spriteName = PetUIUtil.GetPetFrameName(thisReward.pet);
                MMUIHelper.FindDeepChild(this.gameObject, "fragTips").gameObject.SetActive(false);
                break;
            case CommonRewardType.Jewel:
                IconPic.spriteName = JewelUIUtil.GetJewelSpriteName(thisReward.jewel);
                label_name.text = thisReward.jewel.Name + "x" + thisReward.Value.ToString();
                frame.spriteName = JewelUIUtil.GetJewelFrameName(thisReward.jewel);
                break;
        }
    }
}
