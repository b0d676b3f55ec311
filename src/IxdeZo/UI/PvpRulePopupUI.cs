using UnityEngine;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>The arena's rules (key "pvprulePopup", from ArenaPageUI): the text is in the view.</summary>
    public class PvpRulePopupUI : MMUIBaseWindow
    {
        GameObject btn_close;

        public override void LoadContent()
        {
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = go => MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
        }
    }
}
