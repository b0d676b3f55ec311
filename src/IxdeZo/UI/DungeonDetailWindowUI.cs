/*
 * Lists one dungeon's levels and routes each one to a boss fight or a sweep. OnWindowOpen stores
 * the dungeon id from the hash, and RefreshUI rebuilds the labels and one row per level from a
 * hidden template. An event keyed DungeonStageRush from StageDataEventManager triggers the same
 * rebuild. The hero's pass entry for the dungeon decides each row's state and buttons. Challenge
 * and Rush both set DungeonManager.CurSelect before handing off, so the next step acts on the
 * chosen level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using IxdeZo.Data;
using IxdeZo.Stage;
using FensaVel;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// One dungeon's levels (hash "DungeonId"): the next level to clear is challenged in the stage
    /// (its boss, StageShell.StartDungeonBossFight), a cleared level is challenged again or swept
    /// with a daily sweep; the dungeon's artifact and whether the hero holds it.
    /// </summary>
    public class DungeonDetailWindowUI : MMUIBaseWindow, IValueChangeEventListener
    {
        GameObject btn_close;
        UILabel label_name;
        UILabel label_artifact;
        UILabel label_leftTimes;
        Transform grid;
        GameObject levelItem;
        /// <summary>
        /// Set on each open; both RefreshUI and the event handler read it.
        /// </summary>
        int dungeonId;

        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            // A hidden window skips the rebuild, since every open refreshes it anyway.
            if (gameObject.activeSelf && key == "DungeonStageRush")
            {
                RefreshUI();
            }
        }

        public override void LoadContent()
        {
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            label_artifact = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_artifact");
            label_leftTimes = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_leftTimes");
            grid = MMUIHelper.FindDeepChild(gameObject, "grid");
            levelItem = MMUIHelper.FindDeepChild(gameObject, "levelItem").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            // The template row stays hidden, so only its clones, activated in RefreshUI, appear in
            // the list.
            levelItem.SetActive(false);
            Register(Singleton<StageDataEventManager>.Instance);
            UIEventListener.Get(btn_close).onClick = go => MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            dungeonId = (int)hash["DungeonId"];
            RefreshUI();
        }

        void RefreshUI()
        {
            List<DungeonInfo> levels = Singleton<DungeonManager>.Instance.AllDungeonList[dungeonId];
            // next is the level id the hero may challenge now, and lower ids count as cleared.
            // With next 3, levels 1 and 2 show both buttons, level 3 shows only challenge, and
            // level 4 shows neither.
            int next = User.Me.CurHero.DungeonPassList[dungeonId];
            // The dungeon's name is read from its first level, so the level list must not be
            // empty.
            label_name.text = levels[0].Name;
            ArtifactInfo held = null;
            // Each artifact tied to this dungeon rewrites the label, so with several matches the
            // last one wins. With no match the label keeps its earlier text.
            foreach (ArtifactData data in Singleton<ArtifactManager>.Instance.ArtifactDataDic.Values)
            {
                if (data.DungeonId == dungeonId)
                {
                    held = User.Me.CurHero.ArtifactList.Find(a => a.Id == data.Id);
                    label_artifact.text = "神器：" + data.Name + (held != null ? "（已获得）" : "（首次通关第1层获得）");
                }
            }
            label_leftTimes.text = "今日扫荡次数： " + Singleton<DailyDataManager>.Instance.LeftDungeonStageRushTime;

            // Existing rows are destroyed before they are built again for the current pass state.
            MMUIHelper.DestroyAllChildren(grid);
            foreach (DungeonInfo info in levels)
            {
                // A copy is made so each row's click closures hold their own level.
                DungeonInfo level = info;
                GameObject go = (GameObject)Object.Instantiate(levelItem);
                go.name = "levelItem" + level.LevelId;
                go.transform.parent = grid;
                go.SetActive(true);
                MMUIHelper.FindDeepChild<UILabel>(go, "label_level").text = "第" + level.LevelId + "层  金币" + level.ClearGold + "  经验" + level.ClearExp;
                MMUIHelper.FindDeepChild<UILabel>(go, "label_state").text = level.LevelId < next ? "已通关" : level.LevelId == next ? "可挑战" : "未开启";
                GameObject btn_challenge = MMUIHelper.FindDeepChild(go, "btn_challenge").gameObject;
                GameObject btn_rush = MMUIHelper.FindDeepChild(go, "btn_rush").gameObject;
                btn_challenge.SetActive(level.LevelId <= next);
                // A sweep is offered only on cleared levels, while challenge is offered on cleared
                // levels and on the next one.
                btn_rush.SetActive(level.LevelId < next);
                UIEventListener.Get(btn_challenge).onClick = go2 => Challenge(level);
                UIEventListener.Get(btn_rush).onClick = go2 => Rush(level);
            }
        }

        void Challenge(DungeonInfo level)
        {
            // The chosen level is passed on only through CurSelect, so it is set before the fight
            // starts.
            Singleton<DungeonManager>.Instance.CurSelect = level;
            StageShell.Instance.StartDungeonBossFight();
            MMUIManager.Instance.OpenWindow("FightWindow");
        }

        void Rush(DungeonInfo level)
        {
            // The daily sweep count is checked before the request. The label re-reads it when the
            // DungeonStageRush event triggers a refresh.
            if (Singleton<DailyDataManager>.Instance.LeftDungeonStageRushTime <= 0)
            {
                MessageHelper.ShowShortMessage("扫荡次数不足！");
                return;
            }
            Singleton<DungeonManager>.Instance.CurSelect = level;
            Singleton<DungeonManager>.Instance.OnDungeonRush();
        }
    }
}
