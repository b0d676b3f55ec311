/*
 * Shows one jewel's icon, frame, description, name and bag count, plus one action button whose
 * role depends on the "Type" value. A "Generate" page shows the count, and its button opens
 * `JewelGeneratePopup` and closes this window. Any other type hides the count, and its button
 * calls `UnloadOneKindJewel` for this jewel's id and then closes.
 */
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;
using System.Collections;
using UnityEngine;

namespace IxdeZo.UI
{
    public class JewelDetailPopup:MMUIBaseWindow
    {
        GameObject btn_close, jewelNum, btn_jewel;
        UISprite jewelIcon, frame;
        UILabel label_des, label_num, jewel_label, jewelName;
        /// <summary>
        /// Holds the "Type" value from the last open. Only "Generate" is treated specially.
        /// </summary>
        string thisPageType;
        JewelBaseInfo thisJewelInfo;

        public override void LoadContent()
        {
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            jewelIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "jewelIcon");
            label_des = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_des");
            jewelNum = MMUIHelper.FindDeepChild(gameObject, "jewelNum").gameObject;
            frame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "frame");
            jewelName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "jewelName");

            // `label_num` is found under `jewelNum`, so hiding `jewelNum` also hides the count.
            label_num = MMUIHelper.FindDeepChild<UILabel>(jewelNum, "label_num");

            btn_jewel = MMUIHelper.FindDeepChild(gameObject, "btn_jewel").gameObject;
            jewel_label = MMUIHelper.FindDeepChild<UILabel>(btn_jewel, "label_jewel");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = ClosePage;
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            if (hash.Contains("Type"))
            {
                // If a later open omits "Type" or "JewelInfo", the value from the previous open
                // stays in use.
                thisPageType = hash["Type"].ToString();
            }
            if (hash.Contains("JewelInfo"))
            {
                thisJewelInfo = hash["JewelInfo"] as JewelBaseInfo; 
            }
            
            jewelIcon.spriteName = JewelUIUtil.GetJewelSpriteName(thisJewelInfo);
            frame.spriteName = JewelUIUtil.GetJewelFrameName(thisJewelInfo);
            label_des.text = thisJewelInfo.ShowDescribe;
            jewelName.text = thisJewelInfo.Name;
            // Reads the bag count by indexing `JewelsBag` with this jewel's id.
            label_num.text = Singleton<JewelManager>.Instance.JewelsBag[thisJewelInfo.Id].ToString();
            if (thisPageType == "Generate")
            {
                jewel_label.text = "宝石合成";
                jewelNum.SetActive(true);

                // Assigning `onClick` with `=` replaces the handler from any earlier open, so
                // handlers never stack on `btn_jewel`.
                UIEventListener.Get(btn_jewel).onClick =delegate(UnityEngine.GameObject go) { 
                    MMUIManager.Instance.OpenWindow("JewelGeneratePopup");
                    ClosePage(btn_jewel);
                };
            }
            else
            {
                jewelNum.SetActive(false);
                jewel_label.text = "一键卸下";

                UIEventListener.Get(btn_jewel).onClick = delegate (UnityEngine.GameObject go) {
                    // Captures the field `thisJewelInfo`, so the click uses whichever jewel the
                    // window holds when the button is pressed.
                    Singleton<JewelManager>.Instance.UnloadOneKindJewel(thisJewelInfo.Id);
                    ClosePage(btn_jewel);
                };
            }
        }

        public void ClosePage(GameObject btn)
        {
            MMUIManager.Instance.CloseWindow("JewelDetailPopup");
        }
    }
}
