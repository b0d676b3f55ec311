using System.Collections;
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// A won arena fight that reached a new best rank (hash "topRankData"): the new rank, the
    /// places gained and the diamonds the best rank pays (sent by mail).
    /// </summary>
    public class TopPvpRankPopupUI : MMUIBaseWindow
    {
        GameObject btn_close;
        UILabel label_currentRank;
        UILabel label_rankDelta;
        UILabel label_rewardDiamond;

        public override void LoadContent()
        {
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            label_currentRank = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_currentRank");
            label_rankDelta = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rankDelta");
            label_rewardDiamond = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rewardDiamond");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = go => MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            topRankData data = (topRankData)hash["topRankData"];
            label_currentRank.text = "最高排名： " + data.CurrentRank;
            label_rankDelta.text = "上升" + data.RankDelta + "名";
            label_rewardDiamond.text = data.RewardDiamond.ToString();
        }
    }
}
