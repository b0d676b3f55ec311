/*
 * Maps items to sprite names, frame names and a name key, using fixed ID tables and the item's
 * color.
 */
using UnityEngine;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    public class ItemUIUtil
    {
        public static string GetItemSpriteName(ItemInfo item)
        {
            // Any ID up to 16, including zero or a negative ID, uses its number as the sprite
            // name; for example, ID 7 gives '7'.
            if (item.ID <= 16)
            {
                return item.ID.ToString();
            }
            if (item.ID == 17) { return "dj_sx"; }
            if (item.ID == 18) { return "dj_jn"; }
            if (item.ID == 19) { return "dj_sl"; }
            if (item.ID == 20) { return "dj_sd"; }
            if (item.ID == 21) { return "dj_sddl"; }
            if (item.ID == 22) { return "dj_cwjb"; }
            if (item.ID == 23) { return "cw_3"; }
            if (item.ID == 24) { return "cw_4"; }
            if (item.ID == 25) { return "cw_2"; }
            if (item.ID == 26) { return "lw_1_1"; }
            if (item.ID == 27) { return "lw_1_2"; }
            if (item.ID == 28) { return "dj_juan_1"; }
            if (item.ID == 29) { return "dj_juan_2"; }
            if (item.ID == 30) { return "cw_1_1"; }
            if (item.ID == 31) { return "cw_1_2"; }
            if (item.ID == 32) { return "cw_1_3"; }
            if (item.ID == 33) { return "cw_1_4"; }
            if (item.ID == 34) { return "dj_rl"; }
            // IDs above 34 get an empty name.
            return string.Empty;
        }
        public static string GetItemFrameSpriteName(ItemInfo item)
        {
            // The frame index is the numeric value of ItemColor.
            return "kuang_" + (int)item.ItemColor;
        }

        public static string GetItemName(ItemInfo item)
        {
            // Only IDs 19, 20, 21, 28 and 29 have their own entry; all other items share '1'.
            if (item.ID == 19) { return "ding_5_7"; }
            else if (item.ID == 20) { return "ding_5_6"; }
            else if (item.ID == 21) { return "ding_5_8"; }
            else if (item.ID == 28) { return "ding_5_13"; }
            else if (item.ID == 29) { return "ding_5_14"; }
            else
            {
                return "1";
            }
        }
    }
}
