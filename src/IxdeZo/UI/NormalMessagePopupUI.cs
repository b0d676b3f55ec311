/*
 * Takes its text and actions from the open hash each time it opens. The button handlers are bound
 * once and read the action fields at click time, so every open replaces the previous actions.
 */
using System;
using System.Collections;
using UnityEngine;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// Question with yes and no buttons: shows "content", runs "action_yes" on yes and the
    /// optional "action_no" on no; either button closes it.
    /// </summary>
    public class NormalMessagePopupUI : MMUIBaseWindow
    {
        GameObject btn_yes;
        GameObject btn_no;
        UILabel label_content;

        Action yesAction;
        Action noAction;

        public override void LoadContent()
        {
            btn_yes = MMUIHelper.FindDeepChild(gameObject, "btn_yes").gameObject;
            btn_no = MMUIHelper.FindDeepChild(gameObject, "btn_no").gameObject;
            label_content = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_content");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_yes).onClick = a =>
            {
                // The window is closed before the action runs, so an action that opens another
                // window does so after this one is gone.
                MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
                if (yesAction != null)
                    yesAction();
            };
            UIEventListener.Get(btn_no).onClick = a =>
            {
                MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
                if (noAction != null)
                    noAction();
            };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            label_content.text = hash["content"] as string;
            yesAction = hash["action_yes"] as Action;
            // A Hashtable returns null for a missing key, so without "action_no" the no button
            // only closes the window.
            noAction = hash["action_no"] as Action;
        }
    }
}
