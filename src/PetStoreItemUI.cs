/*
 * Shows one pet-store entry and sells it on click. Awake caches the child widgets by name and
 * wires the purchase button to PetStoreManager.SellItem. SetStoreItem must store an entry before
 * the button is pressed, because the click sends whatever entry is held. RefreshUI hides every
 * icon and then shows the one matching the reward type, filling name, count, icon and tip-on-click
 * from the entry.
 */
using UnityEngine;
using IxdeZo.Data;

public class PetStoreItemUI : MonoBehaviour
{
    private UILabel label_name;
    private UILabel label_num;
    private UILabel label_price;

    /// <summary>
    /// Alternative icon holders; RefreshUI turns on at most one of them.
    /// </summary>
    private GameObject item;
    private GameObject pet;
    private GameObject common;
    private GameObject genius;

    private GameObject btn_purchase;

    /// <summary>
    /// Set by SetStoreItem and read both by RefreshUI and by the purchase click.
    /// </summary>
    private StoreItemInfo thisStoreItemInfo;

    public void LoadContent()
    {
        label_name = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
        label_num = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_num");
        item = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "item").gameObject;
        pet = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "pet").gameObject;
        common = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "common").gameObject;
        genius = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "genius").gameObject;
        label_price = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_price");
        btn_purchase = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_purchase").gameObject;
    }

    public void Awake()
    {
        LoadContent();
        // The lambda reads thisStoreItemInfo at click time, so a later SetStoreItem changes what
        // is sold without rewiring.
        UIEventListener.Get(btn_purchase).onClick = (go) =>
        {
            PetStoreManager.Instance.SellItem(thisStoreItemInfo);
        };
    }

    public void SetStoreItem(StoreItemInfo item)
    {
        thisStoreItemInfo = item;
        RefreshUI();
    }

    public void RefreshUI()
    {
        // Resets all icons so the previous entry's icon is not left visible when the type changes.
        item.SetActive(false);
        common.SetActive(false);
        pet.SetActive(false);
        genius.SetActive(false);
        // Price is written for every type, but the name and count only for the cases below. An
        // Equip entry keeps the earlier texts and shows no icon.
        label_price.text = thisStoreItemInfo.Price.ToString();
        switch (thisStoreItemInfo.RewardType)
        {
            case CommonRewardType.Equip:
                break;
            case CommonRewardType.GeniusFrag:
            // Whole geniuses and fragments share the genius icon, and the reward data keeps the
            // entry's own type.
            case CommonRewardType.Genius:
                genius.gameObject.SetActive(true);
                label_name.text = thisStoreItemInfo.Genius.Name;
                label_num.text = "x" + thisStoreItemInfo.Value.ToString();
                genius.GetComponent<UIButton>().normalSprite = GeniusUIUtil.GetGeniusIconSprite(thisStoreItemInfo.Genius);
                IxdeZo.Data.CommonRewardData geniusFrag =new CommonRewardData(thisStoreItemInfo.RewardType, thisStoreItemInfo.Genius, thisStoreItemInfo.Value);
                genius.GetComponent<IRewardSet>().SetThisRewardInfo(geniusFrag);
                // onClick is assigned rather than added, so repeated refreshes replace the tip
                // handler instead of stacking it.
                UIEventListener.Get(genius).onClick = go =>
                {
                    IxdeZo.Data.RewardHelper.ShowCommonRewardTips(geniusFrag);
                };
                break;
            case CommonRewardType.Item:
                item.gameObject.SetActive(true);
                label_name.text = thisStoreItemInfo.Item.Name;
                label_num.text = "x" + thisStoreItemInfo.Value.ToString();
                // The same sprite name is used for the base sprite and the button's normal state,
                // so the icon doesn't change when the button state resets.
                item.GetComponent<UISprite>().spriteName =
                    IxdeZo.UI.ItemUIUtil.GetItemSpriteName(thisStoreItemInfo.Item);
                item.GetComponent<UIButton>().normalSprite =
                    IxdeZo.UI.ItemUIUtil.GetItemSpriteName(thisStoreItemInfo.Item);
                FensaVel.UI.MMUIHelper.FindDeepChild<UISprite>(item, "frame").spriteName =
                    IxdeZo.UI.ItemUIUtil.GetItemFrameSpriteName(thisStoreItemInfo.Item);
                IxdeZo.Data.CommonRewardData itemInfo = new CommonRewardData(CommonRewardType.Item, thisStoreItemInfo.Item, thisStoreItemInfo.Value);
                UIEventListener.Get(item).onClick = go =>
                {
                    IxdeZo.Data.RewardHelper.ShowCommonRewardTips(itemInfo);
                };
                break;
            case CommonRewardType.PetFrag:
            case CommonRewardType.Pet:
                pet.gameObject.SetActive(true);
                label_name.text = thisStoreItemInfo.Pet.PetName;
                label_num.text = "x" + thisStoreItemInfo.Value.ToString();
                pet.GetComponent<UIButton>().normalSprite = PetUIUtil.GetPetIconName(thisStoreItemInfo.Pet);
                IxdeZo.Data.CommonRewardData petfrag = new CommonRewardData(thisStoreItemInfo.RewardType, thisStoreItemInfo.Pet, thisStoreItemInfo.Value);
                pet.GetComponent<IRewardSet>().SetThisRewardInfo(petfrag);
                UIEventListener.Get(pet).onClick = go =>
                {
                    IxdeZo.Data.RewardHelper.ShowCommonRewardTips(petfrag);
                };
                break;
        }
    }
}
