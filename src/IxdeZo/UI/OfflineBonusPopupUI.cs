/*
 * Shows a finished bonus read from the open hash. The close button is its only control.
 */
using System.Collections;
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// What an offline stretch or a fast fight paid ("BonusData", an OfflineBonusInfo already
    /// given to the hero) under the "Title": the time, exp, gold and the number of equipment.
    /// </summary>
    public class OfflineBonusPopupUI : MMUIBaseWindow
    {
        GameObject btn_close;
        UILabel label_title;
        UILabel label_time;
        UILabel label_exp;
        UILabel label_gold;
        UILabel label_equip;

        public override void LoadContent()
        {
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            label_title = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_title");
            label_time = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_time");
            label_exp = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_exp");
            label_gold = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_gold");
            label_equip = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_equip");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = a => MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // "BonusData" must be an OfflineBonusInfo: if it is missing or of another type, `as`
            // gives null, and the first use below throws.
            OfflineBonusInfo bonus = hash["BonusData"] as OfflineBonusInfo;
            label_title.text = hash["Title"] as string;
            // Hours and minutes are shown as separate fields, e.g. hour 2 and min 5 display as
            // "2小时5分钟".
            label_time.text = bonus.hour + "小时" + bonus.min + "分钟";
            label_exp.text = bonus.Exp.ToString();
            label_gold.text = bonus.Gold.ToString();
            // Only the number of pieces is shown, not which ones.
            label_equip.text = bonus.EquipList.Count.ToString();
        }
    }
}
