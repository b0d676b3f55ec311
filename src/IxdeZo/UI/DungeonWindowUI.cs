/*
 * Each time the window opens it throws away the old rows and builds one row per dungeon in the
 * manager's AllDungeonList by copying the hidden template row into the grid. A row's name comes
 * from the first entry of that dungeon's list. Its progress line shows either the cleared count or
 * the stage that unlocks it. Each row's enter button keeps that dungeon's id and unlocked flag as
 * they were when the window opened.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// The dungeons (key "DungeonWindow", through JumpHelper once the Artifact module is unlocked):
    /// one row per dungeon with its progress; an unlocked one opens DungeonDetailWindow.
    /// </summary>
    public class DungeonWindowUI : MMUIBaseWindow
    {
        GameObject btn_close;
        Transform grid;
        GameObject dungeonItem;

        public override void LoadContent()
        {
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            grid = MMUIHelper.FindDeepChild(gameObject, "grid");
            dungeonItem = MMUIHelper.FindDeepChild(gameObject, "dungeonItem").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            // The template stays hidden so that it never shows as a row; each copy is switched on
            // after it is parented.
            dungeonItem.SetActive(false);
            UIEventListener.Get(btn_close).onClick = go => MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Without this clear, reopening the window would add a second set of rows.
            MMUIHelper.DestroyAllChildren(grid);
            foreach (KeyValuePair<int, List<DungeonInfo>> pair in Singleton<DungeonManager>.Instance.AllDungeonList)
            {
                int dungeonId = pair.Key;
                // The id and this flag are fresh locals for each pass, so each button's delegate
                // keeps its own dungeon; a dungeon unlocked while the window is open still refuses
                // until reopening.
                bool unlocked = Singleton<DungeonManager>.Instance.IsDungeonUnlocked(dungeonId);
                GameObject go = (GameObject)Object.Instantiate(dungeonItem);
                go.transform.parent = grid;
                go.SetActive(true);
                // The dungeon's list must hold at least one entry.
                MMUIHelper.FindDeepChild<UILabel>(go, "label_name").text = pair.Value[0].Name;
                // The stored pass value is one above the count shown: a value of 4 with five
                // entries reads "已通关 3/5".
                int passed = User.Me.CurHero.DungeonPassList[dungeonId] - 1;
                MMUIHelper.FindDeepChild<UILabel>(go, "label_progress").text = unlocked
                    ? "已通关 " + passed + "/" + pair.Value.Count
                    : "通关第" + pair.Value[0].UnlockStageId + "关后开启";
                UIEventListener.Get(MMUIHelper.FindDeepChild(go, "btn_enter").gameObject).onClick = delegate
                {
                    if (unlocked)
                    {
                        MMUIManager.Instance.OpenWindow("DungeonDetailWindow", MMUIHelper.Hash("DungeonId", dungeonId));
                    }
                    else
                    {
                        MessageHelper.ShowShortMessage("地牢尚未开启！");
                    }
                };
            }
        }
    }
}
