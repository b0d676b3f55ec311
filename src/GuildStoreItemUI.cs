/*
 * Shows one guild store entry with its price, name, count, reward icon and sold-out mark. Awake
 * finds the widgets and binds the purchase button. SetStoreItem then stores the entry and calls
 * RefreshUI, which reveals the icon group matching the entry's reward type.
 */
using IxdeZo.Data;
using IxdeZo.UI;
using FensaVel.UI;
using UnityEngine;

public class GuildStoreItemUI : MonoBehaviour
{

    UILabel label_name;
    UILabel label_num;
    UILabel label_price;
    GameObject item;
    GameObject pet;
    GameObject common;
    GameObject genius;
    GameObject btn_purchase;
    GameObject SoldOut;
    /// <summary>
    /// This holds the entry last passed to SetStoreItem. RefreshUI and the purchase click both read
    /// it, so it must be set before either runs.
    /// </summary>
    GuildStoreItemInfo thisStoreItemInfo;

    public void LoadContent()
    {
        label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
        label_num = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_num");
        item = MMUIHelper.FindDeepChild(gameObject, "item").gameObject;
        pet = MMUIHelper.FindDeepChild(gameObject, "pet").gameObject;
        common = MMUIHelper.FindDeepChild(gameObject, "common").gameObject;
        genius = MMUIHelper.FindDeepChild(gameObject, "genius").gameObject;
        label_price = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_price");
        btn_purchase = MMUIHelper.FindDeepChild(gameObject, "btn_purchase").gameObject;
        SoldOut = MMUIHelper.FindDeepChild(gameObject, "soldOut").gameObject;
    }

    public void Awake()
    {
        LoadContent();
        // The lambda reads the field at click time rather than at Awake, so a later SetStoreItem
        // call changes what is bought.
        UIEventListener.Get(btn_purchase).onClick = go => {
            GuildStoreManager.Instance.PurchaseItem(thisStoreItemInfo);
        };
    }
    public void SetStoreItem(GuildStoreItemInfo item)
    {
        thisStoreItemInfo = item;
        RefreshUI();
    }

    public void RefreshUI()
    {
        // All icon groups are hidden first, so an entry reused with a different reward type does
        // not leave the old icon showing. The common group is hidden here, and no case below shows
        // it.
        item.SetActive(false);
        common.SetActive(false);
        pet.SetActive(false);
        genius.SetActive(false);
        label_price.text = thisStoreItemInfo.Price.ToString();
        switch (thisStoreItemInfo.RewardType)
        {
            // Equip shows no icon group and leaves the name and count labels with whatever text
            // they held before.
            case CommonRewardType.Equip:
                break;
            case CommonRewardType.GeniusFrag:
            case CommonRewardType.Genius:
                genius.gameObject.SetActive(true);
                label_name.text = thisStoreItemInfo.Genius.Name;
                label_num.text = "x" + thisStoreItemInfo.Value.ToString();
                // Fragment and whole genius share one branch, and the reward type is passed
                // through so the tip and IRewardSet see which of the two it is. onClick is
                // assigned rather than added, so each refresh replaces the previous handler.
                genius.GetComponent<UIButton>().normalSprite = GeniusUIUtil.GetGeniusIconSprite(thisStoreItemInfo.Genius);
                CommonRewardData geniusFrag = new CommonRewardData(thisStoreItemInfo.RewardType, thisStoreItemInfo.Genius, thisStoreItemInfo.Value);
                genius.GetComponent<IRewardSet>().SetThisRewardInfo(geniusFrag);
                UIEventListener.Get(genius).onClick = go =>
                {
                    RewardHelper.ShowCommonRewardTips(geniusFrag);
                };
                break;
            case CommonRewardType.Item:
                item.gameObject.SetActive(true);
                label_name.text = thisStoreItemInfo.Item.Name;
                label_num.text = "x" + thisStoreItemInfo.Value.ToString();
                item.GetComponent<UISprite>().spriteName = ItemUIUtil.GetItemSpriteName(thisStoreItemInfo.Item);
                item.GetComponent<UIButton>().normalSprite = ItemUIUtil.GetItemSpriteName(thisStoreItemInfo.Item);
                MMUIHelper.FindDeepChild<UISprite>(item, "frame").spriteName = ItemUIUtil.GetItemFrameSpriteName(thisStoreItemInfo.Item);
                // This branch builds its reward data with the fixed Item type. Unlike the other
                // two branches, it does not hand that data to an IRewardSet component.
                CommonRewardData itemInfo = new CommonRewardData(CommonRewardType.Item, thisStoreItemInfo.Item, thisStoreItemInfo.Value);
                UIEventListener.Get(item).onClick = go =>
                {
                    RewardHelper.ShowCommonRewardTips(itemInfo);
                };
                break;
            case CommonRewardType.PetFrag:
            case CommonRewardType.Pet:
                pet.gameObject.SetActive(true);
                label_name.text = thisStoreItemInfo.Pet.PetName;
                label_num.text = "x" + thisStoreItemInfo.Value.ToString();
                pet.GetComponent<UIButton>().normalSprite = PetUIUtil.GetPetIconName(thisStoreItemInfo.Pet);
                CommonRewardData petfrag = new CommonRewardData(thisStoreItemInfo.RewardType, thisStoreItemInfo.Pet, thisStoreItemInfo.Value);
                pet.GetComponent<IRewardSet>().SetThisRewardInfo(petfrag);
                UIEventListener.Get(pet).onClick = go =>
                {
                    RewardHelper.ShowCommonRewardTips(petfrag);
                };
                break;
        }
        // The sold-out mark is set both ways on every refresh, so an entry that is no longer sold
        // out loses it.
        if (thisStoreItemInfo.IsSoldOut)
        {
            SoldOut.gameObject.SetActive(true);
        }
        else
        {
            SoldOut.gameObject.SetActive(false);
        }

    }
}
