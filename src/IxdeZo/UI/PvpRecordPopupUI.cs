/*
 * Rebuilds the battle-record list each time it opens. The old children of grid are destroyed, then
 * the hidden recordItem template is cloned once per entry of PvpManager.RecordList, in list order,
 * and each clone's labels are filled from its record.
 */
using System.Collections;
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// The arena's battle record (opened by PvpManager on the getBattleRecord reply): one row per
    /// fight with the opponent, the result, the rank change and the time.
    /// </summary>
    public class PvpRecordPopupUI : MMUIBaseWindow
    {
        GameObject btn_close;
        Transform grid;
        GameObject recordItem;

        public override void LoadContent()
        {
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            grid = MMUIHelper.FindDeepChild(gameObject, "grid");
            recordItem = MMUIHelper.FindDeepChild(gameObject, "recordItem").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            // The template stays hidden; only its clones are shown.
            recordItem.SetActive(false);
            UIEventListener.Get(btn_close).onClick = go => MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Clearing first keeps a reopened window from stacking rows left by earlier openings.
            MMUIHelper.DestroyAllChildren(grid);
            foreach (PvpRecordInfo record in Singleton<PvpManager>.Instance.RecordList)
            {
                GameObject go = (GameObject)Object.Instantiate(recordItem);
                go.transform.parent = grid;
                go.SetActive(true);
                MMUIHelper.FindDeepChild<UILabel>(go, "label_name").text = record.Name + "  Lv." + record.CurLevel;
                MMUIHelper.FindDeepChild<UILabel>(go, "label_result").text = record.IsWin ? "胜利" : "失败";
                // A positive RankDelta shows the rise text with the amount, and a negative one
                // shows the fall text with its absolute value (for example, -5 shows 5). Zero
                // shows the unchanged text.
                MMUIHelper.FindDeepChild<UILabel>(go, "label_rankDelta").text = record.RankDelta > 0 ? "排名上升" + record.RankDelta : record.RankDelta < 0 ? "排名下降" + (-record.RankDelta) : "排名不变";
                // The time shows month, day, hours and minutes; for example, 03-07 14:05.
                MMUIHelper.FindDeepChild<UILabel>(go, "label_time").text = record.PvpMeetTime.ToString("MM-dd HH:mm");
            }
        }
    }
}
