/*
 * Lists the kill reward of each defeated guild boss and every total-damage reward the guild has
 * reached. The lists are built from GuildDataManager's boss status and LocalData's reward tables.
 * OnInitialize subscribes to UserDataEventManager. OnWindowOpen, and each "refreshGuildLoot"
 * change while the window is active, rebuild both lists from scratch.
 */
using System.Collections;
using UnityEngine;
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// The guild boss spoils: a kill reward for each boss the guild has defeated, and the rewards
    /// for the guild's total boss damage it has reached. Each is received once a week.
    /// </summary>
    public class GuildBossLootPopupUI : MMUIBaseWindow, IValueChangeEventListener
    {
        /// <summary>
        /// LoadContent does not look up these column prefabs, so they must be assigned on the
        /// component. The kill prefab needs GuildBossKillRewardColumn and the damage prefab needs
        /// MailColumnUI.
        /// </summary>
        public GameObject KillRewardColumn;
        public GameObject DamageRewardColumn;

        Transform killList;
        Transform damageList;
        GameObject btn_close;

        public override void LoadContent()
        {
            killList = MMUIHelper.FindDeepChild(gameObject, "killList");
            damageList = MMUIHelper.FindDeepChild(gameObject, "damageList");
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            Register(UserDataEventManager.Instance);
            UIEventListener.Get(btn_close).onClick = a => MMUIManager.Instance.CloseWindow("GuildBossLootPopup");
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            RefreshUI();
        }

        #region IValueChangeEventListener implementation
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
            if (gameObject.activeSelf && key == "refreshGuildLoot")
            {
                RefreshUI();
            }
        }
        #endregion

        void RefreshUI()
        {
            GuildBossModuleInfo bossInfo = GuildDataManager.Instance.MyCurrentGuildStatus.BossInfo;
            // Old columns are destroyed first so that a refresh does not duplicate them.
            MMUIHelper.DestroyAllChildren(killList);
            foreach (GuildBossSimpleData boss in bossInfo.GuildBossDataList)
            {
                if (!boss.IsDefeated)
                {
                    continue;
                }
                GameObject go = (GameObject)GameObject.Instantiate(KillRewardColumn);
                go.transform.parent = killList;
                // The table row is matched by LevelID equal to the boss's BossID. When no row
                // matches, Find returns null and that null is what the column receives.
                go.GetComponent<GuildBossKillRewardColumn>().InitializeMailColumn(LocalData.Instance.GuildBossDataList.Find(b => b.LevelID == boss.BossID));
            }
            MMUIHelper.DestroyAllChildren(damageList);
            foreach (GuildBossTotalDamageRewardData reward in LocalData.Instance.GuildBossTotalDamageRewardDataList)
            {
                // A reward shows once the guild total reaches its threshold; for example, a total
                // of 5000 shows a 5000 reward but not a 6000 one.
                if (bossInfo.MyGuildTotalDamage < reward.DamageValue)
                {
                    continue;
                }
                GameObject go = (GameObject)GameObject.Instantiate(DamageRewardColumn);
                go.transform.parent = damageList;
                go.GetComponent<MailColumnUI>().InitializeMailColumn(reward);
            }
        }
    }
}
