/*
 * Tallies the main hero's combat damage for two fight modes. It registers with
 * StageDataEventManager, and each "NewCombatLog" value is read as a CombatLog. In a PVP fight the
 * damage is forwarded as a PvpDamageAccount event. In a guild boss fight it is added to
 * GuildDataManager's running FightDamageCount.
 */
using IxdeZo.Data;
using IxdeZo.Role;
using IxdeZo.Utils;
using IxdeZo.Stage;

using IxdeZo;

namespace IxdeZo.Data
{
    [XLua.Hotfix]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class DamageAccount : Singleton<DamageAccount>, FensaVel.IValueChangeEventListener
    {
        #region ValueChange
        public void Register(FensaVel.IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(FensaVel.IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            switch (key)
            {
                case "NewCombatLog":
                    DealDamage(newValue);
                    break;
            }
        }

        public override void InitEventListener()
        {
            Register(StageDataEventManager.Instance);
        }

        #endregion
        /// <summary>
        /// 处理战斗伤害
        /// </summary>
        public void DealDamage(object value)
        {
            var combatInfo = value as CombatLog;

            // A source that is not a Hero gives null and is skipped.
            var role = combatInfo.SourceRole as Hero;
            // Damage dealt by other heroes or by non-hero roles is ignored.
            if (role != null && role.IsMainHero)
            {
                // PVP is checked first, so if both flags are set, the guild boss count is not
                // updated.
                if (StageShell.Instance.m_FightingPVPEnemey)
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, combatInfo.DamageValue, "PvpDamageAccount");

                else if (StageShell.Instance.m_FightingGuildBoss)
                {
                    GuildDataManager.Instance.FightDamageCount += (int)combatInfo.DamageValue;                
                }

                   
            }
        }

    }
}
