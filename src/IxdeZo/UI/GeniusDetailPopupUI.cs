/*
 * Opened with a hash holding "GeniusInfo" and "SlotId". OnWindowOpen fills the title, the
 * description and the fragment bar from the talent, and keeps the slot id. The change button
 * closes this popup before opening ChooseGeniusPopup for the same slot.
 */
using System.Collections;
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// A talent in a slot (hash "GeniusInfo" and "SlotId", from SelectGeniusUI): its name, level,
    /// effect and fragments; the change button opens the slot's ChooseGeniusPopup, where the talent
    /// is unloaded or replaced.
    /// </summary>
    public class GeniusDetailPopupUI : MMUIBaseWindow
    {
        GameObject btn_close;
        GameObject btn_change;
        UILabel label_gTitle;
        UILabel label_des;
        GeniusExpUI exp;
        int slotId;

        public override void LoadContent()
        {
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            btn_change = MMUIHelper.FindDeepChild(gameObject, "btn_change").gameObject;
            label_gTitle = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_gTitle");
            label_des = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_des");
            exp = MMUIHelper.FindDeepChild<GeniusExpUI>(gameObject, "exp");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = a => MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
            // This handler is wired once, but it reads slotId when clicked, so it always uses the
            // slot from the latest open.
            UIEventListener.Get(btn_change).onClick = a =>
            {
                // This popup closes first, so only the chooser stays open.
                MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
                MMUIManager.Instance.OpenWindow("ChooseGeniusPopup", MMUIHelper.Hash("SlotId", slotId));
            };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Both hash entries are cast directly, so a caller must always supply both keys.
            GeniusInfo genius = (GeniusInfo)hash["GeniusInfo"];
            slotId = (int)hash["SlotId"];
            // The level is followed by the localized "lv" string, with two spaces after the name.
            label_gTitle.text = genius.Name + "  " + genius.CurrentLevel + Localization.Get("lv");
            label_des.text = genius.GeniusDisplayDes;
            exp.SetGeniusInfo(genius);
        }
    }
}
