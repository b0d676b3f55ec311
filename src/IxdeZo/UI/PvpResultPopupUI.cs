/*
 * Shows the outcome of one arena fight in a popup that can be closed, reading the topRankData
 * object and the isWin flag from the open hash.
 */
using System.Collections;
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// The result of an arena fight (hash "topRankData" and "isWin", from PvpManager's endPvp
    /// reply): won or lost and the rank now.
    /// </summary>
    public class PvpResultPopupUI : MMUIBaseWindow
    {
        GameObject btn_close;
        UILabel label_result;
        UILabel label_rank;

        public override void LoadContent()
        {
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            label_result = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_result");
            label_rank = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rank");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = go => MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Both entries are cast directly, so the hash must hold a topRankData under
            // "topRankData" and a bool under "isWin".
            topRankData data = (topRankData)hash["topRankData"];
            label_result.text = (bool)hash["isWin"] ? "挑战胜利" : "挑战失败";
            label_rank.text = "当前排名： " + data.CurrentRank;
        }
    }
}
