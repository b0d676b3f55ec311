/*
 * Shows a title and text from the open hash, and its single button closes the window and then runs
 * the stored action if there is one.
 */
using System;
using System.Collections;
using UnityEngine;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// A rule or notice (MessageHelper.ShowNormalText): "Title" and "Content"; its button runs the
    /// optional "yesAction" and closes it.
    /// </summary>
    public class NormalTextPopupUI : MMUIBaseWindow
    {
        UILabel label_title;
        UILabel label_content;
        GameObject btn_yes;
        Action yesAction;

        public override void LoadContent()
        {
            label_title = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_title");
            label_content = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_content");
            btn_yes = MMUIHelper.FindDeepChild(gameObject, "btn_yes").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_yes).onClick = a =>
            {
                // Closing comes first, so the action can open another window after this one.
                MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
                if (yesAction != null)
                    yesAction();
            };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            label_title.text = hash["Title"] as string;
            label_content.text = hash["Content"] as string;
            // The key here is "yesAction", which differs from the "action_yes" key the yes/no
            // popup reads.
            yesAction = hash["yesAction"] as Action;
        }
    }
}
