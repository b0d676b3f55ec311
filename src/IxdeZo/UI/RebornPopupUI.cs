using System.Collections;
using UnityEngine;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    /// <summary>
    /// Shown once after the relog that follows a rebirth (UpgradeManager.AddQueue): the talent
    /// the rebirth gave ("Reward"). Its window row is Fixed: the queue opens it as LoadingPopup
    /// closes, and the FightWindow opened next would close a PopUp.
    /// </summary>
    public class RebornPopupUI : MMUIBaseWindow
    {
        UILabel label_reward;
        GameObject btn_close;

        public override void LoadContent()
        {
            label_reward = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_reward");
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = go => MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            label_reward.text = ((CommonRewardData)hash["Reward"]).Genius.Name;
        }
    }
}
