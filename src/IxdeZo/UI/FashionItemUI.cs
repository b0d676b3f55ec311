/*
 * Draws one fashion cell in the bag and opens its detail popup when clicked. Awake caches the
 * icon, frame, name label and new marker. SetFashionItemInfo stores the fashion and redraws them.
 * SetDepth layers the sprites and the marker from one base value, and a click hands the fashion to
 * FashionDetailPopup, tagged as coming from the bag.
 */
using UnityEngine;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    public class FashionItemUI : MonoBehaviour
    {
        #region Varibales_Private

        private UISprite fashionIcon = null;

        private UISprite fashionFrame = null;

        private UILabel fashionName = null;

        private GameObject isNew = null;

        private FashionInfo thisFashionInfo = null;
        #endregion

        #region Variables_Public
        /// <summary>
        /// Payload for one bag cell in a looping list; it wraps the FashionInfo to draw.
        /// </summary>
        public class BagFashionItemData : LoopItemData
        {
            public FashionInfo FashionData;

            public BagFashionItemData(FashionInfo fashionData)
            {
                FashionData = fashionData;
            }
        }

        #endregion

        #region UnityEngine_Methods

        private void Awake()
        {
            LoadContent();
        }

               
        #endregion
        #region Methods_Private

        private void LoadContent()
        {
            fashionIcon = GetComponent<UISprite>();

            fashionFrame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "frame");

            fashionName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");

            isNew = MMUIHelper.FindDeepChild(gameObject, "isNew").gameObject;
        }
        #endregion

        #region Mthods_Public

        /// <summary>
        /// NGUI sends OnClick to this object. The detail popup opens only after a fashion has been
        /// set.
        /// </summary>
        private void OnClick()
        {

            if (thisFashionInfo != null)
            {
                Singleton<MMUIManager>.Instance.OpenWindow("FashionDetailPopup", MMUIHelper.Hash(new object[] 
                { 
                    "FromWindow", 
                    "Bag", 
                    "FashionInfo", 
                    thisFashionInfo 
                }));
            }
        }

        public void SetFashionItemInfo(FashionInfo fashion)
        {
            thisFashionInfo = fashion;

            RefreshUI();
        }

        /// <summary>
        /// Layers the widgets above the base: the icon at the base, the frame at +5, the marker at
        /// +10 and its label at +11. The name label keeps its own depth.
        /// </summary>
        public void SetDepth(int baseDepth)
        {
            fashionIcon.depth = baseDepth;

            fashionFrame.depth = baseDepth + 5;

            isNew.GetComponent<UISprite>().depth = baseDepth + 10;

            isNew.GetComponentInChildren<UILabel>().depth = baseDepth + 11;
        }

        private void RefreshUI()
        {
            fashionIcon.spriteName = EquipUIUtil.GetFashionSpriteName(thisFashionInfo);

            // The button sprite is updated only when the cell has a UIButton, so this script also
            // serves cells without one.
            if (GetComponent<UIButton>() != null)
            {
                GetComponent<UIButton>().normalSprite = EquipUIUtil.GetFashionSpriteName(thisFashionInfo);
            }

            fashionName.text = thisFashionInfo.FaName;

            fashionFrame.spriteName = EquipUIUtil.GetFashionFrameName(thisFashionInfo);

            // The marker follows IsNew alone, whether or not the fashion is worn.
            if (thisFashionInfo.IsNew)
            {
                isNew.SetActive(true);
            }
            else
            {
                isNew.SetActive(false);
            }
        }
        #endregion
    }
}
