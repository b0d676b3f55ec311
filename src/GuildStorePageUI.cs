/*
 * Drives the guild store page: a grid of GuildStoreItemUI rows, the guild coin count, the refresh
 * price, and the back, coin and refresh buttons. It listens to UserDataEventManager from Awake
 * until OnDestroy. A store refresh event rebuilds the grid, while gold or sale events only redraw
 * the existing rows from their stored entries.
 */
using System.Collections.Generic;
using IxdeZo.Data;
using IxdeZo.UI;
using FensaVel;
using FensaVel.UI;
using UnityEngine;

public class GuildStorePageUI : MonoBehaviour, IValueChangeEventListener {

    [SerializeField]
    GameObject btn_back;
    UILabel label_guildCoin;
    [SerializeField]
    GameObject btn_guildCoin;
    Transform content;
    UILabel label_refreshPrice;
    GameObject btn_refresh;
    /// <summary>
    /// These are the rows made by the last GenerateItems call, which RefreshItems redraws without
    /// rebuilding.
    /// </summary>
    List<GuildStoreItemUI> theList = new List<GuildStoreItemUI>();
    public GameObject StoreItem;

    public void Register(IValueChangeEvent valueChangeEvent) {
        valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
    }

    public void UnRegister(IValueChangeEvent valueChangeEvent) {
        valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
    }

    public void UIResponceOnValueChange(object oldValue, object newValue, string key) {
        // Events count only while this page is active and StoreWindow is open. Otherwise they are
        // dropped until something calls RefreshUI.
        if(gameObject.activeSelf) {
            if(MMUIManager.Instance.IsWindowOpen("StoreWindow")) {
                if(key == "RefreshGuildStore") {
                    RefreshLabel();
                    GenerateItems();
                }
                if(key == "GuildGold" || key == "SoldGuildStoreItem") {
                    RefreshLabel();
                    RefreshItems();
                }
            }
        }
    }

    void Awake() {
        LoadContent();
        UIEventListener.Get(btn_back).onClick = go =>
        {
            MMUIManager.Instance.CloseWindow("StoreWindow");
            // Goes back to the window recorded in StoreWindowUI.sourceWindowKey, or to
            // CastleWindow if none is set. Clearing the key means a later back press without a new
            // source goes to CastleWindow.
            if(string.IsNullOrEmpty(StoreWindowUI.sourceWindowKey)) {
                MMUIManager.Instance.OpenWindow("CastleWindow");
            } else {
                MMUIManager.Instance.OpenWindow(StoreWindowUI.sourceWindowKey);
                StoreWindowUI.sourceWindowKey = string.Empty;
            }

        };
        UIEventListener.Get(btn_guildCoin).onClick = go =>
        {
            if(GuildDataManager.Instance.MyCurrentGuildStatus.IsInGuild)
                GuildDataManager.Instance.InitGuildMainData();
            else
                MMUIManager.Instance.OpenWindow("GuildCreateJoinWindow");
        };
        Register(UserDataEventManager.Instance);
        UIEventListener.Get(btn_refresh).onClick = RefreshStore;

    }

    void OnDestroy() {
        UnRegister(UserDataEventManager.Instance);
    }

    void LoadContent() {
        btn_back = MMUIHelper.FindDeepChild(gameObject, "btn_back").gameObject;
        label_guildCoin = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_guildCoin");
        content = MMUIHelper.FindDeepChild(gameObject, "content");
        label_refreshPrice = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_refreshPrice");
        btn_refresh = MMUIHelper.FindDeepChild(gameObject, "btn_refresh").gameObject;
        btn_guildCoin = MMUIHelper.FindDeepChild(gameObject, "btn_guildCoin").gameObject;
    }


    public void RefreshUI() {
        GenerateItems();
        RefreshLabel();
    }

    void RefreshStore(GameObject btn) {
        GuildStoreManager.Instance.RefreshStore();
    }

    public void RefreshLabel() {
        // A refresh price of 0 shows a fixed text instead of the number.
        if(GuildStoreManager.Instance.GuildRefreshPrice == 0) {
            label_refreshPrice.text = "免费";
        } else {
            label_refreshPrice.text = GuildStoreManager.Instance.GuildRefreshPrice.ToString();
        }
        label_guildCoin.text = GuildDataManager.Instance.MyGuildGoldNumber.ToString();
    }

    public void GenerateItems() {

        // Old rows are destroyed and the list is cleared before building, so repeated calls do not
        // stack rows.
        MMUIHelper.DestroyAllChildren(content);
        content.GetComponent<UIScrollView>().ResetPosition();
        theList.Clear();
        for(int i = 0; i < GuildStoreManager.Instance.AllGuildStoreInfo.Count; i++) {
            Vector3 start = new Vector3(-230f, 97f, 0);
            GameObject go = GameObject.Instantiate(StoreItem);
            go.transform.parent = content;
            go.transform.localScale = Vector3.one;
            // Entries are looked up by i + 1, so AllGuildStoreInfo is read at keys 1 through
            // Count.
            go.GetComponent<GuildStoreItemUI>().SetStoreItem(GuildStoreManager.Instance.AllGuildStoreInfo[i + 1]);
            // Rows fill columns of two: i = 0 sits at (-230, 97), i = 1 at (-230, -218) and i = 2
            // at (-10, 97).
            go.transform.localPosition = start + new Vector3(220 * (i / 2), -315 * (i % 2), 0);
            theList.Add(go.GetComponent<GuildStoreItemUI>());
        }
    }

    public void RefreshItems() {
        if(theList.Count != 0) {
            theList.ForEach(t => {
                t.RefreshUI();
            });
        }
    }

}
