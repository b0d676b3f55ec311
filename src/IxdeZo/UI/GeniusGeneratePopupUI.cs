/*
 * Opens on the talent passed in the hash and fills the title, effect text and fragment progress.
 * It then rebuilds one source row for each entry of the talent's SourceList. LoadContent finds the
 * widgets, and OnInitialize hides the row template and wires the close button. Each OnWindowOpen
 * destroys the rows of the previous opening before cloning the template again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// A handbook talent (hash "GeniusInfo", from GeniusBookSingleUI): its name, level, effect and
    /// the fragments held against those the next level needs, and a row per place its fragments
    /// come from, each jumping there (GeniusTipsItemUI).
    /// </summary>
    public class GeniusGeneratePopupUI : MMUIBaseWindow
    {
        GameObject btn_close;
        UILabel label_gTitle;
        UILabel label_des;
        GeniusExpUI exp;
        GameObject tipsItem;

        /// <summary>
        /// Holds the row clones of the latest opening, so the next opening can destroy them.
        /// </summary>
        List<GameObject> TipsList = new List<GameObject>();

        public override void LoadContent()
        {
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            label_gTitle = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_gTitle");
            label_des = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_des");
            exp = MMUIHelper.FindDeepChild<GeniusExpUI>(gameObject, "exp");
            tipsItem = MMUIHelper.FindDeepChild(gameObject, "tipsItem").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            // The template stays hidden and serves only as the source of the clones, which are
            // switched on one by one.
            tipsItem.SetActive(false);
            UIEventListener.Get(btn_close).onClick = a => MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            GeniusInfo genius = (GeniusInfo)hash["GeniusInfo"];
            // The level suffix appears only for an unlocked talent.
            label_gTitle.text = genius.IsUnlocked ? genius.Name + "  " + genius.CurrentLevel + Localization.Get("lv") : genius.Name;
            // A talent not yet created shows the effect it is created with.
            GeniusInfo shown = genius;
            if (!genius.IsUnlocked)
            {
                // The initial level is set on the object GetCopy returns, not on genius itself,
                // which still goes to the progress widget and the rows below.
                shown = genius.GetCopy();
                shown.SetCurrentLevel(genius.InitLevel);
            }
            label_des.text = shown.GeniusDisplayDes;
            exp.SetGeniusInfo(genius);

            for (int i = 0; i < TipsList.Count; i++)
            {
                GameObject.Destroy(TipsList[i]);
            }
            TipsList.Clear();
            for (int i = 0; i < genius.SourceList.Count; i++)
            {
                GameObject tips = GameObject.Instantiate(tipsItem) as GameObject;
                tips.transform.parent = tipsItem.transform.parent;
                tips.transform.localScale = Vector3.one;
                // Each row sits 80 units below the previous one; for example, the third row (i =
                // 2) is 160 below the template.
                tips.transform.localPosition = tipsItem.transform.localPosition + new Vector3(0, -80 * i, 0);
                tips.SetActive(true);
                tips.GetComponent<GeniusTipsItemUI>().SetThisGeniusSource(genius, genius.SourceList[i]);
                TipsList.Add(tips);
            }
        }
    }
}
