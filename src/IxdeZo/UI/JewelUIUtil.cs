/*
 * Maps a jewel's type, effect type and level to sprite names for its icon, its frame and its
 * socket icon.
 */
using UnityEngine;

using IxdeZo.Data;

namespace IxdeZo.UI
{
    public class JewelUIUtil
    {
        /// <summary>
        /// Returns "&lt;effect type number&gt;_&lt;level&gt;" for every jewel type; e.g. effect
        /// type 3 at level 2 gives "3_2".
        /// </summary>
        public static string GetJewelSpriteName(JewelBaseInfo jewel)
        {
            string tempResuolt = string.Empty;
            if (jewel.ThisJewelType == JewelType.Common)
            {
                tempResuolt = ((int)jewel.JewelEffectlType).ToString() + "_" + jewel.Level.ToString();
            }
            else
            {
                tempResuolt = ((int)jewel.JewelEffectlType).ToString() + "_" + jewel.Level.ToString();
            }
            return tempResuolt;
        }

        public static string GetJewelFrameName(JewelBaseInfo jewel)
        {
            string frame = "kuang";

            if (jewel.ThisJewelType == JewelType.Common)
            {
                // Common jewels share one frame per two levels: levels 1 and 2 give kuang_1,
                // levels 3 and 4 give kuang_2.
                int frameLevel = (jewel.Level - 1) / 2 + 1;
                frame = frame + "_" + frameLevel.ToString();
            }
            else
            {
                // Other jewel types use one frame per level.
                frame = frame + "_" + jewel.Level.ToString();
            }

            return frame;
        }
        

        /// <summary>
        /// 安装宝石界面头部关键字赋值
        /// </summary>
        public static string GetJewelslotName(JewelBaseInfo jewel)
        {
            string tempResuolt = string.Empty;
            // Null stands for an empty socket.
            if (jewel == null)
            {
                tempResuolt = "6.1_slot_0";
                return tempResuolt;
            }


            if (jewel.JewelEffectlType == JewelEffectType.Strength)
            {
                tempResuolt = "6.1_slot_1";
            }
            if (jewel.JewelEffectlType == JewelEffectType.Agility)
            {
                tempResuolt = "6.1_slot_2";
            }
            if (jewel.JewelEffectlType == JewelEffectType.Intelligence)
            {
                tempResuolt = "6.1_slot_3";
            }
            if (jewel.JewelEffectlType == JewelEffectType.Spirit)
            {
                tempResuolt = "6.1_slot_4";
            }
            if (jewel.JewelEffectlType == JewelEffectType.Stamina)
            {
                tempResuolt = "6.1_slot_5";
            }
            if (jewel.JewelEffectlType == JewelEffectType.Luck)
            {
                tempResuolt = "6.1_slot_6";
            }
            // Checked last so a Super jewel gets slot 7 whatever its effect type; a jewel whose
            // effect type is unlisted and that is not Super yields an empty string.
            if (jewel.ThisJewelType == JewelType.Super)
            {
                tempResuolt = "6.1_slot_7";
            }

            return tempResuolt;
        }
    }
}
