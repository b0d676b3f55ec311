using IxdeZo.Data;
using IxdeZo.Stage;
using UnityEngine;

namespace IxdeZo.Role
{
    /// <summary>
    /// An enemy on the field: a monster, a boss, or an opposing player's hero (PVP, invade).
    /// </summary>
    public class Monster : RoleCpt
    {
        /// <summary>
        /// An extra effect shown on the monster (set from Lua).
        /// </summary>
        public class MonsterExtraFx
        {
            public string FxName;
        }

        public bool IsBoss;
        public MonsterExtraFx ExtraFx;

        /// <summary>
        /// Summoned monsters (golem, brood) give no reward when killed.
        /// </summary>
        public bool IsSummoned;

        /// <summary>
        /// A boss tells the stage its fight has begun once it is on the field, under the key of
        /// the fight that StageShell.OnEnemyBorn started.
        /// </summary>
        public void Start()
        {
            if (!IsBoss || IsSummoned)
            {
                return;
            }
            StageShell shell = IxdeZo.Utils.Singleton<StageShell>.Instance;
            string key = null;
            if (shell.m_FightingBoss)
            {
                key = "CreateBoss";
            }
            else if (shell.m_FightingDungeonBoss)
            {
                key = "CreateDungeonBoss";
            }
            else if (shell.m_FightingPVPEnemey)
            {
                key = "CreatePVPBoss";
            }
            else if (shell.m_InvadingGhostEnemey)
            {
                key = "CreateGhostBoss";
            }
            else if (shell.m_DefendingGhostEnemey)
            {
                key = "CreateInvadingGhostBoss";
            }
            else if (shell.m_FightingGuildBoss)
            {
                key = "CreateGuildBoss";
            }
            shell.ShowBossIntroFlag = false;
            if (key != null)
            {
                Singleton<StageDataEventManager>.Instance.OnValueChange(null, this, key);
            }
        }

        public void LookAtHero()
        {
            Hero hero = RoleManager.Instance.MainHero();
            if (hero != null)
            {
                Vector3 target = hero.transform.position;
                target.y = transform.position.y;
                transform.LookAt(target);
            }
        }
    }
}
