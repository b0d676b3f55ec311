/*
 * Shows one jewel socket of an equipment piece: Awake finds the child widgets, SetThisJewel stores
 * the jewel and the socket's position and hooks both the filled and the empty view to open
 * ChooseJewelPopup, and RefreshUI switches between the two views.
 */
using UnityEngine;

using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    public class JewelItemHelper : MonoBehaviour
    {
        GameObject jewel;
        UISprite frame;
        UILabel label_name;
        GameObject emptyJewel;

        JewelBaseInfo thisJewelInfo = null;

        void Awake()
        {
            LoadContent();
        }

        void LoadContent()
        {
            jewel = MMUIHelper.FindDeepChild(gameObject, "jewel").gameObject;
            frame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "frame");
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            emptyJewel = MMUIHelper.FindDeepChild(gameObject, "emptyJewel").gameObject;

        }

        public void SetThisJewel(JewelBaseInfo jewel1, EquipPos pos, int posId)
        {
            // The click handlers read this field at click time, while the position and position id
            // are captured as values.
            thisJewelInfo = jewel1;
            EquipPos tempPos = pos;
            int tempPosId = posId;
            // Assigning onClick replaces any earlier handler, so calling SetThisJewel again
            // rebinds instead of stacking popups.
            UIEventListener.Get(jewel).onClick = delegate (GameObject go)
            {
                MMUIManager.Instance.OpenWindow("ChooseJewelPopup", MMUIHelper.Hash(new object[] { "Jewel", thisJewelInfo, "EquipPos", tempPos, "PosId", tempPosId }));
            };

            UIEventListener.Get(emptyJewel).onClick = delegate (GameObject go)
            {
                MMUIManager.Instance.OpenWindow("ChooseJewelPopup", MMUIHelper.Hash(new object[] { "Jewel", thisJewelInfo, "EquipPos", tempPos, "PosId", tempPosId }));
            };
            RefreshUI();
        }

        public void RefreshUI()
        {
            // A null jewel shows only the empty socket view.
            if (thisJewelInfo==null)
            {
                jewel.gameObject.SetActive(false);
                emptyJewel.gameObject.SetActive(true);
            }
            else
            {
                jewel.gameObject.SetActive(true);
                jewel.GetComponent<UISprite>().spriteName = JewelUIUtil.GetJewelSpriteName(thisJewelInfo);
                // The button's normalSprite gets the same name so its state handling keeps showing
                // this jewel rather than an earlier sprite.
                jewel.GetComponent<UIButton>().normalSprite = JewelUIUtil.GetJewelSpriteName(thisJewelInfo);
                frame.spriteName = JewelUIUtil.GetJewelFrameName(thisJewelInfo);
                label_name.text = thisJewelInfo.Name;
                emptyJewel.gameObject.SetActive(false);
            }
        }
    }
}
