using System.Collections;
using UnityEngine;
using FensaVel.UI;
using IxdeZo.Stage;

namespace IxdeZo.UI
{
    /// <summary>
    /// The stage fight's window. StageShell.Start leaves the heroes' AI stopped; the fight begins
    /// when this window opens. After a lost boss fight the stage no longer challenges its boss by
    /// itself, and the boss button challenges it again.
    /// </summary>
    public class FightWindowUI : MMUIBaseWindow
    {
        public override void LoadContent()
        {
            GameObject btn_challengeBoss = MMUIHelper.FindDeepChild(gameObject, "btn_challengeBoss").gameObject;
            UIEventListener.Get(btn_challengeBoss).onClick = go => StageShell.Instance.StartBossFight();
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            StageShell.Instance.StartHeroAI();
        }
    }
}
