/*
 * Shows the text passed as "content". On confirm, it closes the popup and then runs the Action
 * passed as "action_confirm".
 */
using System;
using System.Collections;
using UnityEngine;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// Warning with a single confirm button (version expired, banned, maintenance, logged in
    /// elsewhere): shows "content" and runs "action_confirm" on confirm.
    /// </summary>
    public class WarnMessagePopupUI : MMUIBaseWindow
    {
        GameObject btn_confirm;
        UILabel label_content;

        /// <summary>
        /// Replaced on every open. It is null when the hash has no "action_confirm" or holds
        /// something other than an Action, and confirm then only closes the popup.
        /// </summary>
        Action confirmAction;

        public override void LoadContent()
        {
            btn_confirm = MMUIHelper.FindDeepChild(gameObject, "btn_confirm").gameObject;
            label_content = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_content");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_confirm).onClick = a =>
            {
                MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
                if (confirmAction != null)
                    confirmAction();
            };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // A missing or non-string "content" entry gives null text.
            label_content.text = hash["content"] as string;
            confirmAction = hash["action_confirm"] as Action;
        }
    }
}
