/*
 * A popup that shows AnnouncementManager's title and content and closes from its own button.
 */
using System.Collections;
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// The game announcement (AnnouncementManager's title and content), opened after a returning
    /// player's hero enters the game.
    /// </summary>
    public class AnnouncementPopupUI : MMUIBaseWindow
    {
        GameObject btn_close;
        UILabel label_title;
        UILabel label_content;

        public override void LoadContent()
        {
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            label_title = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_title");
            label_content = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_content");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            // Closes by the window's own key name rather than a fixed string.
            UIEventListener.Get(btn_close).onClick = a => MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Read on every open, so reopening the popup shows the manager's current text.
            label_title.text = AnnouncementManager.Instance.Title;
            label_content.text = AnnouncementManager.Instance.Content;
        }
    }
}
