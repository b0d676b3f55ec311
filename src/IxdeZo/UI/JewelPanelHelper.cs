/*
 * Shows the socket icons for one equipment position. Of the preset Jewels objects, as many are
 * activated as the item has sockets, all with the empty-socket sprite, and the rest are hidden.
 * The outside-battle overload then paints each equipped jewel by its type; the battle overload
 * only shows a given number of empty sockets.
 */
using UnityEngine;
using System.Collections.Generic;

using IxdeZo.Data;

namespace IxdeZo.UI
{
    public class JewelPanelHelper : MonoBehaviour
    {
        [SerializeField]
        UIGrid grid;

        [SerializeField]
        GameObject[] Jewels;

        /// <summary>
        /// 非战斗界面实现
        /// </summary>
        public void SetJewels(EquipPos pos)
        {
            //已安装的宝石数目
            int equipedNum = 0;
            // No item at this position leaves the socket count at zero, so every icon is hidden.
            if (User.Me.CurHero.EquipedList[pos] != null)
            {
                equipedNum = User.Me.CurHero.EquipedList[pos].JewelNum;
            }

            //安装宝石界面头部关键字赋值
            int temp = 0;
            // E.g. four icons and a socket count of 2: the first two show the empty sprite, the
            // last two are hidden.
            foreach (GameObject jewel in Jewels)
            {
                if (temp < equipedNum)
                {
                    jewel.SetActive(true);
                    jewel.GetComponent<UISprite>().spriteName = "6.1_slot_0";
                }
                else
                {
                    jewel.SetActive(false);
                }
                temp++;
            }
            Dictionary<int, JewelBaseInfo> dic = JewelManager.Instance.EquipJewelDic[pos];
            if (dic != null)
            {
                int tempJewelNum = 0;
                // Sprites are assigned to Jewels in enumeration order from index 0, not by the
                // dictionary's int key.
                foreach (KeyValuePair<int, JewelBaseInfo> pair in dic)
                {
                    Jewels[tempJewelNum].GetComponent<UISprite>().spriteName = JewelUIUtil.GetJewelslotName(pair.Value);
                    tempJewelNum++;
                }
            }
            grid.enabled = true;
        }

        /// <summary>
        /// 战斗界面实现
        /// </summary>
        public void SetJewels( int  largestNum)
        {
            //安装宝石界面头部关键字赋值

            int temp = 0;
            foreach (GameObject jewel in Jewels)
            {
                if (temp < largestNum)
                {
                    jewel.SetActive(true);
                    jewel.GetComponent<UISprite>().spriteName = "6.1_slot_0";
                }
                else
                {
                    jewel.SetActive(false);
                }
                temp++;
            }
            grid.enabled = true;
        }
    }
}
