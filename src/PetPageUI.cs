/*
 * Drives the pet-drawing page: it finds its widgets by name, wires the buttons, and fills a ring
 * of reward slots from PetDrawingManager's current items. A draw follows one path: pay, call the
 * manager, play the spark effects toward the won slots, then after 0.6 seconds show the result
 * popup, whose callbacks can restart the slot spin or draw again. Price labels and button icons
 * are redrawn from the event manager's "ItemChange" and "PurchasePetOnce" keys. The "new" badge is
 * redrawn from NewLogicManager. LoadContent must run before anything else touches the cached
 * widgets, so Awake calls it first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.alriro.lib.core;

/// <summary>
/// Listens for user-data value changes so that item counts and prices shown on the page stay
/// current while it is open.
/// </summary>
public class PetPageUI : MonoBehaviour, FensaVel.IValueChangeEventListener
{
    /// <summary>
    /// Parent of every TweenRotateHelper that StartRotate spins.
    /// </summary>
    private Transform rewardPanel;
    private GameObject btn_refresh;
    private UILabel label_refreshPrice;
    private UILabel label_petCoin;

    private GameObject btn_change;
    private GameObject btn_purchaseOnce;
    private UISprite PurchaseOncePrice;
    private UILabel PurchaseOnceLabel;
    private GameObject purchaseOnceNew;

    private GameObject btn_purchaseTence;
    private UISprite PurchaseTencePrice;
    private UILabel PurchaseTenceLabel;

    private GameObject btn_back;

    private GameObject discount_spr;

    /// <summary>
    /// Slot roots in ring order; slot i shows the entry at key i + 1 and must have a TweenPosition
    /// and a deep child named "reward".
    /// </summary>
    [SerializeField]
    GameObject[] rewards;
    /// <summary>
    /// Prefabs for the reward kinds. GenerateReward picks one by reward type, and effect is layered
    /// on Pet rewards only.
    /// </summary>
    public GameObject common;
    public GameObject equip;
    public GameObject genius;
    public GameObject item;
    public GameObject fashion;
    public GameObject pet;
    public GameObject effect;
    /// <summary>
    /// Spawned once per draw at the page origin.
    /// </summary>
    public GameObject ChouquEffect1;
    /// <summary>
    /// Spawned once per won slot and aimed at that slot.
    /// </summary>
    public GameObject ChouquEffect2;

	#region IValueChangeEventListener implementation
	public void Register (FensaVel.IValueChangeEvent valueChangeEvent)
	{
		// Paired with UnRegister in OnDestroy. Removal matches by target and method, so a new
		// delegate instance still detaches this one.
		valueChangeEvent.ValueChangeEvent += new FensaVel.ValueChangeDelete (UIResponceOnValueChange);
	}
	public void UnRegister (FensaVel.IValueChangeEvent valueChangeEvent)
	{
		valueChangeEvent.ValueChangeEvent -= new FensaVel.ValueChangeDelete (UIResponceOnValueChange);
	}
	public void UIResponceOnValueChange (object oldValue, object newValue, string key)
	{
		// Inactive pages skip the refresh; RefreshUI is the public entry that brings them up to
		// date.
		if(gameObject.activeSelf){
			if(key=="ItemChange"||key=="PurchasePetOnce"){
				RefreshSprite();
			}
		}
	}
	#endregion

    void Awake()
    {
        // Must come first: the listener hookups below dereference the buttons that LoadContent
        // caches.
        LoadContent();
        UIEventListener.Get(btn_refresh).onClick = RefreshItems;
        UIEventListener.Get(btn_change).onClick = (go) =>
        {
            FensaVel.UI.MMUIManager.Instance.OpenWindow("StoreWindow");
        };
        UIEventListener.Get(btn_purchaseOnce).onClick = PurchaseOnce;
        UIEventListener.Get(btn_purchaseTence).onClick = PurchaseTence;
        UIEventListener.Get(btn_back).onClick = (go) =>
        {
            FensaVel.UI.MMUIManager.Instance.CloseWindow("StoreWindow");
            // Goes back to the window that opened the store if one was recorded, else to
            // CastleWindow. The key is cleared afterwards so the next back press falls back to
            // CastleWindow.
            if (string.IsNullOrEmpty(IxdeZo.UI.StoreWindowUI.sourceWindowKey))
            {
                FensaVel.UI.MMUIManager.Instance.OpenWindow("CastleWindow");
            }
            else
            {
                FensaVel.UI.MMUIManager.Instance.OpenWindow(IxdeZo.UI.StoreWindowUI.sourceWindowKey);
                IxdeZo.UI.StoreWindowUI.sourceWindowKey = string.Empty;
            }
        };
		Register (IxdeZo.Data.UserDataEventManager.Instance);
        IxdeZo.Data.NewLogicManager.Instance.NewLogicEvent += RefreshNew;
    }

    void OnDestroy()
    {
		UnRegister (IxdeZo.Data.UserDataEventManager.Instance);
        IxdeZo.Data.NewLogicManager.Instance.NewLogicEvent -= RefreshNew;
    }

    void OnEnable()
    {
        // Replays each slot's slide-in from its start pose every time the page is shown.
        foreach (var go in rewards)
        {
            go.GetComponent<TweenPosition>().ResetToBeginning();
            go.GetComponent<TweenPosition>().PlayForward();
        }
    }

    /// <summary>
    /// Each lookup is by child name. The button sub-parts are searched under their own button, so
    /// sprite_price and Label resolve to different widgets for the two draw buttons.
    /// </summary>
    void LoadContent()
    {
        rewardPanel = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "rewardPanel");
        btn_refresh = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_refresh").gameObject;
        label_refreshPrice = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(btn_refresh, "label_refreshPrice");
        label_petCoin = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_petCoin");

        btn_change = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_change").gameObject;

        btn_purchaseOnce = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_purchaseOnce").gameObject;
        PurchaseOncePrice = FensaVel.UI.MMUIHelper.FindDeepChild<UISprite>(btn_purchaseOnce, "sprite_price");
        PurchaseOnceLabel = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(btn_purchaseOnce, "Label");
        purchaseOnceNew = FensaVel.UI.MMUIHelper.FindDeepChild(btn_purchaseOnce, "haveNew").gameObject;

        btn_purchaseTence = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_purchaseTence").gameObject;
        PurchaseTencePrice = FensaVel.UI.MMUIHelper.FindDeepChild<UISprite>(btn_purchaseTence, "sprite_price");
        PurchaseTenceLabel = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(btn_purchaseTence, "Label");

        btn_back = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_back").gameObject;

        discount_spr = FensaVel.UI.MMUIHelper.FindDeepChild(btn_purchaseTence, "discount_spr").gameObject;
    }

    void RefreshItems(GameObject btn)
    {
        // Nothing changes unless the diamond cost at the current RefreshPrice is accepted.
        if (IxdeZo.Data.RewardHelper.IsCostAvailable(IxdeZo.Data.UsedItemType.Diamond, IxdeZo.Data.PetDrawingManager.Instance.RefreshPrice, "刷新宠物抽取"))
        {
            // Re-rolls the manager's items first, so RefreshItemsUI rebuilds the slots from the
            // new data before they spin.
            IxdeZo.Data.PetDrawingManager.Instance.ResetAllItem();
            RefreshItemsUI();
            StartRotate();
            IxdeZo.Data.DailyDataManager.Instance.RefreshPetTime_num++;
            // Read again after the counter increment, so the label shows whatever price the
            // manager now reports.
            label_refreshPrice.text = IxdeZo.Data.PetDrawingManager.Instance.RefreshPrice.ToString();
        }
    }

    /// <summary>
    /// Payment order: a free draw first, then one of item 28 if any is held, then diamonds. Only
    /// the first path that applies is taken, so a held item 28 is spent before diamonds are asked
    /// for.
    /// </summary>
    void PurchaseOnce(GameObject btn)
    {
        if (IxdeZo.Data.PetDrawingManager.Instance.IsDrawingOnceFree)
        {
            GoPurchaseOnce();
        }
        else if (IxdeZo.Data.ItemManager.Instance.GetItemNumById(28) > 0)
        {
            IxdeZo.Data.ItemManager.Instance.UseItem(28, 1);
            GoPurchaseOnce();
        }
        else if (IxdeZo.Data.RewardHelper.IsCostAvailable(IxdeZo.Data.UsedItemType.Diamond, IxdeZo.Data.PetDrawingManager.Instance.PetOncePrice, "宠物单抽"))
        {
            GoPurchaseOnce();
        }
    }

    public void GoPurchaseOnce()
    {
        // Slot Id doubles as the ring position that GenerateLighting aims at.
        IxdeZo.Data.PetDrawingItemInfo reward = IxdeZo.Data.PetDrawingManager.Instance.PurchaseOnce();
        List<int> positionList = new List<int>();
        List<IxdeZo.Data.CommonRewardData> rewardList = new List<IxdeZo.Data.CommonRewardData>();
        rewardList.Add(reward.Reward);
        positionList.Add(reward.Id);
        PlayDrawingEffect(positionList);
        // The 0.6 s delay lets the draw effects play before the popup covers them.
        TimeHelper.StartDelayAction(() =>
        {
            IxdeZo.Data.RewardHelper.ShowPetDrawingPopUp(rewardList, () =>
            {
                StartRotate();
            }, () =>
            {
                // Drawing again re-enters PurchaseOnce, so the free, item and diamond checks run
                // again for every repeat.
                PurchaseOnce(btn_purchaseOnce);
            });
        }, 0.6f);
    }

    void PurchaseTence(GameObject btn)
    {
        // One item 29 is used if held; otherwise the draw needs the diamond ten-draw price. Both
        // branches then run the same result flow.
        if (IxdeZo.Data.ItemManager.Instance.GetItemNumById(29) > 0)
        {
            IxdeZo.Data.ItemManager.Instance.UseItem(29, 1);
            List<IxdeZo.Data.PetDrawingItemInfo> rewardList_Temp = IxdeZo.Data.PetDrawingManager.Instance.PurchaseTence();
            List<IxdeZo.Data.CommonRewardData> rewardList = new List<IxdeZo.Data.CommonRewardData>();
            List<int> positionList = new List<int>();
            // Rewards and positions are collected in the same order, one pair for each drawn
            // entry.
            rewardList_Temp.ForEach((t) =>
                {
                    rewardList.Add(t.Reward);
                });
            rewardList_Temp.ForEach((t) =>
            {
                positionList.Add(t.Id);
            });
            PlayDrawingEffect(positionList);
            TimeHelper.StartDelayAction(() =>
            {
                IxdeZo.Data.RewardHelper.ShowPetDrawingPopUp(rewardList, () =>
                {
                    StartRotate();
                }, () =>
                {
                    // Repeats go back through PurchaseTence, so the item-or-diamond choice is made
                    // again each time.
                    PurchaseTence(btn_purchaseTence);
                });
            }, 0.6f);
        }
        else if (IxdeZo.Data.RewardHelper.IsCostAvailable(IxdeZo.Data.UsedItemType.Diamond, IxdeZo.Data.PetDrawingManager.Instance.PetTencePrice, "宠物十连抽"))
        {
            List<IxdeZo.Data.PetDrawingItemInfo> rewardList_Temp = IxdeZo.Data.PetDrawingManager.Instance.PurchaseTence();
            List<IxdeZo.Data.CommonRewardData> rewardList = new List<IxdeZo.Data.CommonRewardData>();
            List<int> positionList = new List<int>();
            rewardList_Temp.ForEach((t) =>
            {
                rewardList.Add(t.Reward);
            });
            rewardList_Temp.ForEach((t) =>
            {
                positionList.Add(t.Id);
            });
            PlayDrawingEffect(positionList);
            TimeHelper.StartDelayAction(() =>
            {
                IxdeZo.Data.RewardHelper.ShowPetDrawingPopUp(rewardList, () =>
                {
                    StartRotate();
                }, () =>
                {
                    PurchaseTence(btn_purchaseTence);
                });
            }, 0.6f);
        }
    }

    /// <summary>
    /// Full redraw of prices, slots, refresh price and "new" badge, for use when the page is
    /// opened.
    /// </summary>
    public void RefreshUI()
    {
        RefreshSprite();
        RefreshItemsUI();
        label_refreshPrice.text = IxdeZo.Data.PetDrawingManager.Instance.RefreshPrice.ToString();
        purchaseOnceNew.SetActive(IxdeZo.Data.NewLogicManager.Instance.HasNewPetDrawing);
    }

    //刷新商品信息
    public void RefreshItemsUI()
    {
        // For example, with 12 entries slots 0 to 11 show keys 1 to 12. rewards needs at least
        // Count elements.
        for (int i = 0; i < IxdeZo.Data.PetDrawingManager.Instance.AllItemData.Count; i++)
        {
            IxdeZo.Data.PetDrawingItemInfo info = IxdeZo.Data.PetDrawingManager.Instance.AllItemData[i + 1];
            Transform reward = FensaVel.UI.MMUIHelper.FindDeepChild(rewards[i], "reward");
            // Old reward icons are destroyed before one new icon is built, so repeated refreshes
            // don't stack children.
            FensaVel.UI.MMUIHelper.DestroyAllChildren(reward);
            GenerateReward(info.Reward, reward.gameObject);
        }
    }

    void GenerateReward(IxdeZo.Data.CommonRewardData theReward, GameObject targetReward)
    {
        // Types without a case here leave the slot empty.
        switch (theReward.RewardType)
        {
            case IxdeZo.Data.CommonRewardType.Gold:
            case IxdeZo.Data.CommonRewardType.Diamond:
            case IxdeZo.Data.CommonRewardType.Honour:
            case IxdeZo.Data.CommonRewardType.Melten:
                GameObject common_reward = (GameObject)Instantiate(common);
                // Parenting through transform.parent keeps the world transform, so local scale,
                // position and angles are reset to sit the icon on the slot.
                common_reward.transform.parent = targetReward.transform;
                common_reward.transform.localScale = Vector3.one;
                common_reward.transform.localPosition = Vector3.zero;
                common_reward.transform.localEulerAngles = Vector3.zero;
                common_reward.GetComponent<IxdeZo.Data.IRewardSet>().SetThisRewardInfo(theReward);
                IxdeZo.Data.RewardHelper.AddButtonEvent(common_reward,theReward);
                break;
            case IxdeZo.Data.CommonRewardType.Equip:
                GameObject equip_reward = (GameObject)Instantiate(equip);
                equip_reward.transform.parent = targetReward.transform;
                equip_reward.transform.localScale = Vector3.one;
                equip_reward.transform.localPosition = Vector3.zero;
                equip_reward.transform.localEulerAngles = Vector3.zero;
                equip_reward.GetComponent<IxdeZo.Data.IRewardSet>().SetThisRewardInfo(theReward);
                IxdeZo.Data.RewardHelper.AddButtonEvent(equip_reward, theReward);
                break;
            case IxdeZo.Data.CommonRewardType.GeniusFrag:
                GameObject genius_reward = (GameObject)Instantiate(genius);
                genius_reward.transform.parent = targetReward.transform;
                genius_reward.transform.localScale = Vector3.one;
                genius_reward.transform.localPosition = Vector3.zero;
                genius_reward.GetComponent<IxdeZo.Data.IRewardSet>().SetThisRewardInfo(theReward);
                IxdeZo.Data.RewardHelper.AddButtonEvent(genius_reward, theReward);
                break;
            case IxdeZo.Data.CommonRewardType.Item:
                GameObject item_reward = (GameObject)Instantiate(item);
                item_reward.transform.parent = targetReward.transform;
                item_reward.transform.localPosition = Vector3.zero;
                item_reward.transform.localScale = Vector3.one;
                item_reward.transform.localEulerAngles = Vector3.zero;
                item_reward.GetComponent<IxdeZo.Data.IRewardSet>().SetThisRewardInfo(theReward);
                IxdeZo.Data.RewardHelper.AddButtonEvent(item_reward, theReward);
                break;
            case IxdeZo.Data.CommonRewardType.Fashion:
                GameObject fashion_reward = (GameObject)Instantiate(fashion);
                fashion_reward.transform.parent = targetReward.transform;
                fashion_reward.transform.localPosition = Vector3.zero;
                fashion_reward.transform.localEulerAngles = Vector3.zero;
                fashion_reward.transform.localScale = Vector3.one;
                // Fashion prefabs are filled through FashionItemUI with the fashion data rather
                // than through IRewardSet.
                fashion_reward.GetComponent<IxdeZo.UI.FashionItemUI>().SetFashionItemInfo(theReward.fashion);
				IxdeZo.Data.RewardHelper.AddButtonEvent(fashion_reward, theReward);
				break;
            case IxdeZo.Data.CommonRewardType.PetFrag:
            case IxdeZo.Data.CommonRewardType.Pet:
                GameObject pet_reward = (GameObject)Instantiate(pet);
                pet_reward.transform.parent = targetReward.transform;
                pet_reward.transform.localPosition = Vector3.zero;
                pet_reward.transform.localScale = Vector3.one;
                pet_reward.transform.localEulerAngles = Vector3.zero;
                pet_reward.GetComponent<IxdeZo.Data.IRewardSet>().SetThisRewardInfo(theReward);
                if (theReward.RewardType == IxdeZo.Data.CommonRewardType.Pet)
                {
                    // Full pets, not fragments, get an extra effect in the same slot.
                    GameObject effect_obj = (GameObject)Instantiate(effect);
                    effect_obj.transform.parent = targetReward.transform;
                    effect_obj.transform.localPosition = Vector3.zero;
                    effect_obj.transform.localScale = Vector3.one;
                    effect_obj.transform.localEulerAngles = Vector3.zero;
                    // The modifier ties the effect's render order to the pet widget with the BACK
                    // setting.
                    FensaVel.UI.RenderQueueModifier modifier = effect_obj.AddComponent<FensaVel.UI.RenderQueueModifier>();
                    modifier.m_target = pet_reward.GetComponent<UIWidget>();
                    modifier.m_type = FensaVel.UI.RenderQueueModifier.RenderType.BACK;
                }
                IxdeZo.Data.RewardHelper.AddButtonEvent(pet_reward, theReward);
                break;
        }
    }

    public void StartRotate()
    {
        // Found at call time, so icons rebuilt since the last spin are included.
        TweenRotateHelper[] tweenRotates = rewardPanel.GetComponentsInChildren<TweenRotateHelper>();
        foreach (TweenRotateHelper rotate in tweenRotates)
        {
            rotate.StartRotate();
        }
    }

    //抽取动效
	[Button]
    public void PlayDrawingEffect(List<int> positionList)
    {
        // AddPrefab receives Vector3.one and Vector3.zero, placing the effect on this page.
        GameObject effect_1 = (GameObject)Instantiate(ChouquEffect1);
        IxdeZo.Data.RewardHelper.AddPrefab(gameObject.transform, effect_1, Vector3.one, Vector3.zero);
        StartCoroutine(GenerateLighting(positionList));
    }

    public IEnumerator GenerateLighting(List<int> positionList)
    {
        // The per-slot sparks start 0.2 s after the main effect.
        yield return new WaitForSeconds(0.2f);

        for (int i = 0; i < positionList.Count; i++)
        {
            GameObject effect_2 = (GameObject)Instantiate(ChouquEffect2);
            IxdeZo.Data.RewardHelper.AddPrefab(transform.gameObject.transform, effect_2, Vector3.one, new Vector3(0, 0, 0));
            // Aims the spark's "bf" child at slot positionList[i], stepping -30 degrees per
            // position and offset by slot 0's own angle and 180. For example, position 4 gives z =
            // -90 - r0 - 180, where r0 is slot 0's z angle.
            FensaVel.UI.MMUIHelper.FindDeepChild(effect_2, "bf").localEulerAngles = new Vector3(0, 0, (positionList[i] - 1) * -30) - rewards[0].transform.localEulerAngles - new Vector3(0, 0, 180);
        }
    }

    public void RefreshNew(string key)
    {
        // Other keys from NewLogicManager are ignored here.
        if (key == "NewStoreReward")
        {
            purchaseOnceNew.SetActive(IxdeZo.Data.NewLogicManager.Instance.HasNewPetDrawing);
        }
    }

    public void RefreshSprite()
    {
        // The badge shows only during the pet activity, though its text is set either way. A
        // PetDiscount of 0.8 displays as "8" followed by the fixed suffix.
        discount_spr.SetActive(IxdeZo.Data.EDActivityManager.Instance.IsInPetActivity);
        FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(discount_spr, "Label").text =
            (IxdeZo.Data.EDActivityManager.Instance.PetDiscount*10).ToString() + "折";
        // Coin label shows the count of item 22.
        label_petCoin.text = IxdeZo.Data.ItemManager.Instance.GetItemNumById(22).ToString();
        // Each draw button shows the held count of its item (28 for single, 29 for ten) with that
        // item's sprite, or the diamond price with the shared sprite when none is held.
        if (IxdeZo.Data.ItemManager.Instance.GetItemNumById(28) > 0)
        {
            PurchaseOncePrice.spriteName = "ding_5_13";
            PurchaseOnceLabel.text = IxdeZo.Data.ItemManager.Instance.GetItemNumById(28).ToString();
        }
        else
        {
            PurchaseOncePrice.spriteName = "ding_5_2";
            PurchaseOnceLabel.text = IxdeZo.Data.PetDrawingManager.Instance.PetOncePrice.ToString();
        }
        if (IxdeZo.Data.ItemManager.Instance.GetItemNumById(29) > 0)
        {
            PurchaseTencePrice.spriteName = "ding_5_14";
            PurchaseTenceLabel.text = IxdeZo.Data.ItemManager.Instance.GetItemNumById(29).ToString();
        }
        else
        {
            PurchaseTencePrice.spriteName = "ding_5_2";
            PurchaseTenceLabel.text = IxdeZo.Data.PetDrawingManager.Instance.PetTencePrice.ToString();
        }
        // Checked last, so a free draw overrides both the item count and the price: the sprite is
        // cleared and a fixed text is shown.
        if (IxdeZo.Data.PetDrawingManager.Instance.IsDrawingOnceFree)
        {
            PurchaseOncePrice.spriteName = string.Empty;
            PurchaseOnceLabel.text = "免费";
        }
    }
}
