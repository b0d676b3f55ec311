/*
 * Fills one row of an equipment-swap list for a single EquipInfo and lets the player wear or
 * remove that piece. Awake caches the child widgets by name through LoadContent, so
 * SetEquipToChange has to come after Awake. SetEquipToChange picks the button's label and handler
 * from whether the hero already wears this piece in its slot, then calls RefreshUI. RefreshUI
 * draws the icon, frame, title, points, new marker and jewels, and CreateAttriUI rebuilds the
 * attribute rows from prefabs. The wear handler closes both equipment popups after wearing; the
 * remove handler only empties the slot.
 */
using UnityEngine;
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Data;
namespace IxdeZo.UI
{
    public class ChangeEquipItemUI : MonoBehaviour
    {
        #region Varibales_Private

        private GameObject btn_loadOrUnload = null;

        private UILabel label_eTitle = null;

        private UILabel label_ePoint = null;

        private UILabel label_rPoint = null;

        private UISprite eIcon = null;

        private UISprite eFrame = null;

        private GameObject isNew = null;

        private Transform baseAttriParent = null;

        private Transform colorAttriParent = null;

        private JewelPanelHelper jewelPanel = null;

        [SerializeField]
        private GameObject baseAttriPrefab = null;

        [SerializeField]
        private GameObject colorAttriPrefab = null;

        /// <summary>
        /// Fixed local cells for base attribute rows in a two-column grid. CreateAttriUI fills them
        /// in dictionary order, so the layout holds up to three base attributes.
        /// </summary>
        private Vector3[] baseAttriPos = {
            new Vector3(-150,-90,0),
            new Vector3(3,-90,0),
            new Vector3(-150,-120,0)
        };

        /// <summary>
        /// Cells for color attribute rows, laid out as a two-by-two grid, so the layout holds up to
        /// four color attributes.
        /// </summary>
        private Vector3[] colorAttriPos = {
            new Vector3(-150,-188,0),
            new Vector3(3, -188, 0),
            new Vector3(-150, -215, 0),
            new Vector3(3, -215, 0)
        };
        #endregion

        #region Variables_Public
        /// <summary>
        /// Payload for one row in a looping list; it wraps the EquipInfo the row should show.
        /// </summary>
        public class ChangeEquipItemData : LoopItemData
        {
            public EquipInfo EquipData;

            public ChangeEquipItemData(EquipInfo equipData)
            {
                EquipData = equipData;
            }
        }

        #endregion
        /// <summary>
        /// The piece on display; SetEquipToChange sets it, and every refresh and click handler
        /// reads it.
        /// </summary>
        EquipInfo thisEquipInfo;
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

        #region Methods_Private
        /// <summary>
        /// Finds each widget by its child name anywhere under this object, so these names must
        /// match the prefab hierarchy.
        /// </summary>
        private void LoadContent()
        {
            btn_loadOrUnload = MMUIHelper.FindDeepChild(gameObject, "btn_loadOrUnload").gameObject;

            label_eTitle = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_eTitle");

            label_ePoint = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_ePoint");

            label_rPoint = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rPoint");

            eIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "eIcon");

            eFrame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "frame");

            isNew = MMUIHelper.FindDeepChild(gameObject, "isNew").gameObject;

            baseAttriParent = MMUIHelper.FindDeepChild(gameObject, "baseAttri");

            colorAttriParent = MMUIHelper.FindDeepChild(gameObject, "colorAttri");

            jewelPanel = MMUIHelper.FindDeepChild<JewelPanelHelper>(gameObject, "jewelPanel");
        }

        #endregion

        #region Mthods_Public

        public void SetEquipToChange(EquipInfo equip)
        {
            thisEquipInfo = equip;

            // The piece counts as worn only when the hero's equipped entry for its position is
            // this same EquipInfo. A different piece in that slot still yields the load button.
            if (User.Me.CurHero.EquipedList[thisEquipInfo.EquipPosition] == thisEquipInfo)
            {
                btn_loadOrUnload.transform.FindChild("label").GetComponent<UILabel>().text = Localization.Get("unload");
                // Assigning onClick replaces any earlier handler, so a row reused for another
                // piece does not keep the old action.
                UIEventListener.Get(btn_loadOrUnload).onClick = UnloadThisEquip;
            }
            else
            {
                btn_loadOrUnload.transform.FindChild("label").GetComponent<UILabel>().text = Localization.Get("load");
                UIEventListener.Get(btn_loadOrUnload).onClick = ChangeThisEquip;
            }
            RefreshUI();
        }
        private void RefreshUI()
        {
            eIcon.spriteName = EquipUIUtil.GetEquipSpriteName(thisEquipInfo);

            eFrame.spriteName = EquipUIUtil.GetEquipFrameSpriteName(thisEquipInfo);

            // The refine data belongs to the hero's slot, not to the piece. Any piece shown for
            // that position therefore carries the slot's refine level and refine points.
            RefineInfo info = User.Me.CurHero.PosRefineData[thisEquipInfo.EquipPosition];

            // The title is built from "+", the refine level, a space and the name, then wrapped in
            // the piece's color. For example, refine level 3 on a piece named Blade with display
            // level 20 gives a colored "+3 Blade" followed by " Lv20".
            string eTitle = MMUIHelper.BuildString(new object[] {
                    "+", info.CurLevel , " ",
                    thisEquipInfo.Name
                    });

            eTitle = EquipUIUtil.GetColoredString(EquipUIUtil.GetColorValue(thisEquipInfo.EquipColor), eTitle);

            label_eTitle.text = MMUIHelper.BuildString(eTitle, " Lv", thisEquipInfo.DisplayLevel);

            label_ePoint.text = thisEquipInfo.Point.ToString();

            // EquipManager computes the refine points from the slot's RefineInfo; they are shown
            // beside the piece's own point value.
            label_rPoint.text = Singleton<EquipManager>.Instance.GetPoint(info).ToString();

            // The new marker shows only for pieces that are both new and not worn.
            if (thisEquipInfo.IsNew && ! thisEquipInfo.IsEquiped)
            {
                isNew.SetActive(true);
            }
            else
            {
                isNew.SetActive(false);
            }

            jewelPanel.SetJewels(thisEquipInfo.JewelNum);

            CreateAttriUI();
        }

        private void CreateAttriUI()
        {
            Dictionary<SLAttri, float> bDic = thisEquipInfo.BaseAttribute.GetNonEmptyAttriList();

            int i = 0;

            // Both parents are cleared first so that repeated refreshes do not stack old rows.
            MMUIHelper.DestroyAllChildren(baseAttriParent);
            MMUIHelper.DestroyAllChildren(colorAttriParent);

            foreach(KeyValuePair<SLAttri, float> aPair in bDic)
            {
                SLAttri key = aPair.Key;
                float value = aPair.Value;

                GameObject attri = GameObject.Instantiate(baseAttriPrefab) as GameObject;

                // SetParent keeps the world placement by default. Scale, rotation and position are
                // therefore reset in local space to seat the row in its grid cell.
                attri.transform.SetParent(baseAttriParent);
                attri.transform.localScale = Vector3.one;
                attri.transform.localRotation = Quaternion.identity;
                // i counts the rows placed so far and selects the cell; the third base attribute
                // lands at (-150,-120).
                attri.transform.localPosition = baseAttriPos[i];

                attri.GetComponent<BaseAttriUI>().SetAttri(key, value);
                attri.GetComponent<BaseAttriUI>().SetDepth(25);
                i++;
            }

            Dictionary<FLAttri, float> cDic = thisEquipInfo.ColorAttribute.GetNonEmptyAttriList();

            // Color rows start again at the first cell of their own grid.
            i = 0;

            foreach (KeyValuePair<FLAttri, float> aPair in cDic)
            {
                FLAttri key = aPair.Key;
                float value = aPair.Value;

                GameObject attri = GameObject.Instantiate(colorAttriPrefab) as GameObject;

                attri.transform.SetParent(colorAttriParent);
                attri.transform.localScale = Vector3.one;
                attri.transform.localRotation = Quaternion.identity;
                attri.transform.localPosition = colorAttriPos[i];

                attri.GetComponent<ColorAttriUI>().SetAttri(key, value);
                attri.GetComponent<ColorAttriUI>().SetDepth(25);
                i++;
            }
        }

        /// <summary>
        /// Wears the piece, then closes both the swap popup and the equipment detail popup.
        /// </summary>
        private void ChangeThisEquip(GameObject button)
        {
            User.Me.CurHero.WearEquip(thisEquipInfo);

            Singleton<MMUIManager>.Instance.CloseWindow("ChangeEquipPopup");

            Singleton<MMUIManager>.Instance.CloseWindow("EquipDetailPopup");
        }

        /// <summary>
        /// Removal goes by position, so whatever the hero wears in that slot comes off.
        /// </summary>
        private void UnloadThisEquip(GameObject button)
        {
            User.Me.CurHero.GetOffEquip(thisEquipInfo.EquipPosition);
        }
        #endregion
    }
}
