/*
 * Draws one equipment cell in the bag and opens its detail popup when clicked. Awake caches the
 * widgets. SetEquipItemInfo stores the piece and redraws the level, icon, button sprite, frame,
 * new marker and jewels. SetDepth stacks the widgets' draw order from one base value. A click
 * hands the piece to EquipDetailPopup, tagged as coming from the bag.
 */
using UnityEngine;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    public class EquipItemUI : MonoBehaviour
    {
        #region Variables_Private

        private UILabel level = null;
        
        private UISprite equipIcon = null;

        private UISprite equipFrame = null;
        
        private GameObject isNew = null;

        private JewelPanelHelper jewelPanel = null;

        private EquipInfo thisEquipInfo = null;
        #endregion

        #region Variables_Public
        /// <summary>
        /// Payload for one bag cell in a looping list; it wraps the EquipInfo to draw.
        /// </summary>
        public class BagEquipItemData : LoopItemData
        {
            public EquipInfo EquipData;

            public BagEquipItemData(EquipInfo equipData)
            {
                EquipData = equipData;
            }
        }

        #endregion

        #region UnityEngine_Methods

        private void Awake()
        {
            LoadContent();
        }

        private void Start()
        {

        }

        private void Update()
        {

        }
        #endregion

        #region Mthods_Public

        /// <summary>
        /// NGUI sends OnClick to this object. Nothing opens until a piece has been set.
        /// </summary>
        private void OnClick()
        {
            if (thisEquipInfo != null)
            {
                Singleton<MMUIManager>.Instance.OpenWindow("EquipDetailPopup", MMUIHelper.Hash(new object[]
                {
                    "FromWindow",
                    "Bag",
                    "EquipInfo",
                    thisEquipInfo
                }));
            }

        }

        public void SetEquipItemInfo(EquipInfo equip)
        {
            thisEquipInfo = equip;

            RefreshUI();
        }

        /// <summary>
        /// Layers the widgets above a base value: the icon at the base, the frame and level at +5,
        /// the new marker at +10 and its label at +11. A base of 20 gives 20, 25, 30 and 31. It
        /// relies on the widgets that Awake caches.
        /// </summary>
        public void SetDepth(int baseDepth)
        {
            equipIcon.depth = baseDepth;

            equipFrame.depth = baseDepth + 5;

            level.depth = baseDepth + 5;

            isNew.GetComponent<UISprite>().depth = baseDepth + 10;

            isNew.GetComponentInChildren<UILabel>().depth = baseDepth + 11;
        }

        private void RefreshUI()
        {
            level.text = "Lv " + thisEquipInfo.DisplayLevel.ToString();

            equipIcon.spriteName = EquipUIUtil.GetEquipSpriteName(thisEquipInfo);

            // Keeps the button's normal state showing the same sprite as the icon.
            GetComponent<UIButton>().normalSprite = EquipUIUtil.GetEquipSpriteName(thisEquipInfo);

            equipFrame.spriteName = EquipUIUtil.GetEquipFrameSpriteName(thisEquipInfo);

            // Unlike the swap row, this marker shows for any new piece, worn or not.
            if (thisEquipInfo.IsNew)
            {
                isNew.SetActive(true);
            }
            else
            {
                isNew.SetActive(false);
            }

            jewelPanel.SetJewels(thisEquipInfo.JewelNum);
        }

        private void LoadContent()
        {
            level = MMUIHelper.FindDeepChild<UILabel>(gameObject, "level");

            equipIcon = GetComponent<UISprite>();

            equipFrame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "frame");

            isNew = MMUIHelper.FindDeepChild(gameObject, "isNew").gameObject;

            jewelPanel = MMUIHelper.FindDeepChild<JewelPanelHelper>(gameObject, "jewelPanel");
        }

        #endregion
    }
}
