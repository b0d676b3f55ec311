using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// Sprite names, colours and position names for equipment and fashion; the mapping lives only
    /// in this code.
    /// </summary>
    public class EquipUIUtil
    {
        public static string GetEquipSpriteName(EquipInfo equip)
        {
            // The icon sprite is named by the equipment ID.
            return equip.ID.ToString();
        }

        public static string GetEquipFrameSpriteName(EquipInfo equip)
        {
            // Frame sprite number follows the numeric color value, as for items.
            return "kuang_" + (int)equip.EquipColor;
        }

        public static string GetFashionSpriteName(FashionInfo fashion)
        {
            return fashion.FasionId.ToString();
        }

        /// <summary>
        /// Fashion has no colour grade, so every fashion gets the top frame.
        /// </summary>
        public static string GetFashionFrameName(FashionInfo fashion)
        {
            return "kuang_5";
        }

        /// <summary>
        /// Text colour of an equipment grade, channels given as 0-255 values divided by 255.
        /// </summary>
        public static Color GetColorValue(EquipColor color)
        {
            switch (color)
            {
                case EquipColor.Green:
                    return new Color(61f / 255f, 221f / 255f, 72f / 255f);
                case EquipColor.Blue:
                    return new Color(81f / 255f, 200f / 255f, 255f / 255f);
                case EquipColor.Purple:
                    return new Color(175f / 255f, 97f / 255f, 255f / 255f);
                case EquipColor.Gold:
                    return new Color(255f / 255f, 185f / 255f, 81f / 255f);
                default:
                    return Color.white;
            }
        }

        /// <summary>
        /// Wraps the text in NGUI colour tags, e.g. "[3ddd48]Sword[-]".
        /// </summary>
        public static string GetColoredString(Color color, string text)
        {
            return MMUIHelper.BuildString("[", MMUIHelper.RGB2Hex(color), "]", text, "[-]");
        }

        public static string GetEquipPosString(EquipInfo equip)
        {
            switch (equip.EquipPosition)
            {
                case EquipPos.Weapon: return "武器";
                case EquipPos.OHWeapon: return "副手";
                case EquipPos.Helmet: return "头盔";
                case EquipPos.Armour: return "盔甲";
                case EquipPos.Glove: return "手套";
                case EquipPos.Boots: return "靴子";
                case EquipPos.Necklace: return "项链";
                case EquipPos.Ring: return "戒指";
                default: return string.Empty;
            }
        }

        public static string GetFashionPosString(FashionInfo fashion)
        {
            switch (fashion.FaPosition)
            {
                case FashionPos.Weapon: return "武器";
                case FashionPos.Helmet: return "头饰";
                case FashionPos.Mask: return "面具";
                case FashionPos.Wing: return "翅膀";
                case FashionPos.Belt: return "腰带";
                case FashionPos.Bracer: return "护腕";
                default: return string.Empty;
            }
        }
    }
}
