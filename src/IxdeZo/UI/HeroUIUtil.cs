/*
 * Static helpers that turn hero data into localized text and into sprite names built from fixed
 * prefixes.
 */
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    public class HeroUIUtil
    {
        public static string GetHeroTypeDes(HeroType type)
        {
            switch (type)
            {
                case HeroType.Archer:
                    return Localization.Get("ArcherDes");
                case HeroType.Knight:
                    return Localization.Get("KnightDes");
                case HeroType.Mage:
                    return Localization.Get("MageDes");
                case HeroType.Warrior:
                    return Localization.Get("WarriorDes");
                // Types not listed get an empty string instead of a localization lookup.
                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// This nickname depends on upgrade level and comes from UpgradeManager, not from
        /// Localization.
        /// </summary>
        public static string GetHeroTypeDes(HeroType type,int upgradeLevel)
        {
            return UpgradeManager.Instance.GetHeroNickName(type,upgradeLevel);
        }
        public static string GetMatchTypeDes(MatchedHeroType type)
        {
            // The key is the enum name plus 'Des', so each MatchedHeroType value needs a matching
            // localization entry.
            string theStr = type.ToString() + "Des";
            return Localization.Get(theStr);
        }
        public static string GetHeroHeadIconName(HeroInfo hero)
        {
            return "ding_2_" + hero.ID.ToString();
        }

        /// <summary>
        /// Unlike the HeroInfo overload, this uses the enum's numeric value rather than the hero
        /// ID.
        /// </summary>
        public static string GetHeroHeadIconName(HeroType type)
        {
            return "ding_2_" + ((int)type).ToString();
        }

        public static string GetHeadFrameSpriteName(int id)
        {
            // Sprite numbering is one-based: id 0 gives 'tx_kuang_1'.
            return "tx_kuang_" + (id + 1);
        }

    }
}
