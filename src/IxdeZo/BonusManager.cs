/*
 * Computes extra-experience and extra-gold multipliers from pet effects, the plunder genius and
 * active vigorous time, and exposes them in one static dictionary. Reading BonusDic rebuilds the
 * dictionary on every access, so the values follow current state. The same instance is returned
 * each time, so a held reference sees the next rebuild.
 */
using System.Collections.Generic;
using IxdeZo;
using IxdeZo.Data;
using IxdeZo.DataInterface;

namespace IxdeZo
{
    public class BonusManager
    {
        /// <summary>
        /// Shared by all readers; UpdateBonusDic empties and refills it.
        /// </summary>
        static Dictionary<BonusEnum, float> _bonusDic = new Dictionary<BonusEnum, float>();

        public static Dictionary<BonusEnum, float> BonusDic
        {
            get
            {
                UpdateBonusDic();
                return _bonusDic;
            }
        }

        static void UpdateBonusDic()
        {
            // Clearing first means no stale bonus survives from an earlier read. Example:
            // RefreshExpNum 0.2 with VigorousTime above 0 gives ExtraExp 1.2.
            _bonusDic.Clear();
            float expBonus = 0;
            float goldBonus = 0;
            //PetEffect: 
            expBonus += PetManager.Instance.RefreshExpNum;
            //福利：
            if (OfflineBonusManager.Instance.VigorousTime > 0)
            {
                expBonus += 1;
            }
            SetBonus(BonusEnum.ExtraExp, expBonus);


            //PetEffect:
            goldBonus += PetManager.Instance.AddMoneyNum;
            //天赋：
            IGeniusData plunderGenius = User.Me.CurHero.MyGeniusList.Find(g => g.GeniusType == GeniusType.Plunder);
            if (plunderGenius != null)
            {
                // A hero without a plunder genius adds nothing here. Example: AddMoneyNum 0.1,
                // genius value 0.3 and vigorous time give ExtraGold 1.4.
                goldBonus += plunderGenius.GeniusValue;
            }
            //福利：
            if (OfflineBonusManager.Instance.VigorousTime > 0)
            {
                goldBonus += 1;
            }

            SetBonus(BonusEnum.ExtraGold, goldBonus);
        }

        static void SetBonus(BonusEnum bonusType, float value)
        {
            // After the Clear in UpdateBonusDic the Add branch is taken; the update branch covers
            // a key set twice.
            if (_bonusDic.ContainsKey(bonusType))
            {
                _bonusDic[bonusType] = value;
            }
            else
            {
                _bonusDic.Add(bonusType, value);
            }
        }
    }
}
