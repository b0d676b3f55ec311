/*
 * Shows a popup with eight guild badge buttons laid out in a 4×2 grid. Clicking a badge sends that
 * badge's sprite name through the user data event manager under the key "ChooseAnGuildIcon" and
 * then closes the popup. The close button only closes it. OnInitialize uses itemParent and
 * closeBtn, which only LoadContent assigns, so LoadContent has to run first. The popup subscribes
 * to the event manager in OnInitialize and unsubscribes in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;
using System.Collections.Generic;

public class ChooseGuildBadgePopup : MMUIBaseWindow, IValueChangeEventListener
{
    /// <summary>
    /// Assigned in the inspector. Each instance must carry ChooseGuildIconButton and a UISprite on
    /// its root object, because both are fetched from the clone itself.
    /// </summary>
    public GameObject iconPrefeb;
    private GameObject scrollView;
    private GameObject itemParent;
    private GameObject closeBtn;
    private List<GameObject> iconList = new List<GameObject>();

    public override void OnInitialize()
    {
        base.OnInitialize();
        // UnRegister runs in OnDestroy, so the subscription ends when the popup is destroyed.
        Register(Singleton<IxdeZo.Data.UserDataEventManager>.Instance);
        iconList.Clear();
        for (int i = 0; i < 8; i++)
        {
            GameObject item = GameObject.Instantiate(iconPrefeb);
            item.transform.parent = itemParent.transform;
            item.transform.localScale = new Vector3(1, 1, 1);
            // Four columns sit at x = -190, -69, 52 and 173, and two rows at y = 79 and -68. For
            // example, i = 5 gives column 1 and row 1, so the badge lands at (-69, -68).
            item.transform.localPosition = new Vector3(-190 + 121 * (i % 4), 79 - 147 * (i / 4));
            // Ids run from 1 to 8, matching the eight cases in InitIcon.
            item.GetComponent<ChooseGuildIconButton>().InitIcon(i+1);
            iconList.Add(item);
        }
        foreach (var item in iconList)
        {
            UIEventListener.Get(item).onClick = ChooseAnIcon;
        }
        UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
    }

    public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
    {
        base.OnWindowOpen(hash, windowInfoData);
    }

    public override void LoadContent()
    {
        scrollView = MMUIHelper.FindDeepChild(gameObject, "Scroll View").gameObject;
        itemParent = MMUIHelper.FindDeepChild(gameObject, "itemParent").gameObject;
        closeBtn = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
    }

    #region IValueChangeEventListener
    public void Register(IValueChangeEvent valueChangeEvent)
    {
        valueChangeEvent.ValueChangeEvent += this.UIResponceOnValueChange;
    }

    public void UnRegister(IValueChangeEvent valueChangeEvent)
    {
        valueChangeEvent.ValueChangeEvent -= this.UIResponceOnValueChange;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        UnRegister(Singleton<IxdeZo.Data.UserDataEventManager>.Instance);
    }

    public void UIResponceOnValueChange(object oldValue, object newValue, string key)
    {
        if (gameObject.activeSelf)
        { 

        }
    }
    #endregion

    private void ChooseAnIcon(GameObject button)
    {
        // The new value is the sprite name that InitIcon set on this button. Any listener on the
        // same manager that checks this key receives it.
        Singleton<IxdeZo.Data.UserDataEventManager>.Instance.OnValueChange(1, button.GetComponent<UISprite>().spriteName, "ChooseAnGuildIcon");
        Singleton<MMUIManager>.Instance.CloseWindow("ChooseGuildBadgePopup");
    }

    private void OnCloseBtnClick(GameObject button)
    {
        Singleton<MMUIManager>.Instance.CloseWindow("ChooseGuildBadgePopup");
    }
}
