/*
 * Fills one row of a fashion-swap list for a single FashionInfo and lets the player wear it or
 * take it off. Awake caches the child widgets; after that, SetFashionToChange chooses the button
 * label and handler from whether the hero's body fashion in that position is this one. RefreshUI
 * then writes the icon, name, description, position, match type, bonus rows and new marker.
 * Wearing closes the swap and detail popups and shows a short message; removing takes off the
 * fashion in that position.
 */
using UnityEngine;
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    public class ChangeFashionItemUI : MonoBehaviour
    {
        #region Varibales_Private

        private GameObject btn_loadOrUnload = null;

        private UILabel label_fTitle = null;

        private UILabel label_des = null;

        private UILabel label_pos = null;

        private UILabel label_matchType = null;

        private UILabel label_bonus = null;

        private UISprite fIcon = null;

        private Transform bonusList = null;

        private GameObject isNew = null;

        private FashionInfo thisFashionInfo = null;

        /// <summary>
        /// Local position of the first bonus row; each later row sits _deltaY lower.
        /// </summary>
        private Vector3 _startPos = new Vector3(-150.5f, -168.0f, 0);

        private float _deltaY = -25.0f;
        #endregion

        #region Variables_Public

        /// <summary>
        /// Payload for one row in a looping list; it wraps the FashionInfo the row should show.
        /// </summary>
        public class ChangeFashionItemData : LoopItemData
        {
            public FashionInfo FashionData;

            public ChangeFashionItemData(FashionInfo fashionData)
            {
                FashionData = fashionData;
            }
        }


        #endregion

        [SerializeField]
        private UILabel bonusLabelPrefab;

        #region UnityEngine_Methods

        private void Awake()
        {
            LoadContent();
        }

               
        #endregion
        #region Methods_Private

        private void LoadContent()
        {
            btn_loadOrUnload = MMUIHelper.FindDeepChild(gameObject, "btn_loadOrUnload").gameObject;

            label_fTitle = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_fTitle");

            label_des = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_des");

            label_pos = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_pos");

            label_matchType = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_matchType");

            label_bonus = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_bonus");

            fIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "fIcon");

            isNew = MMUIHelper.FindDeepChild(gameObject, "isNew").gameObject;

            bonusList = MMUIHelper.FindDeepChild(gameObject, "bonusList");
        }
        #endregion

        #region Mthods_Public

        public void SetFashionToChange(FashionInfo fashion)
        {
            thisFashionInfo = fashion;

            // Comparing against the hero's worn fashion for this position decides between the
            // unload and load actions.
            if (User.Me.CurHero.BodyFashionList[thisFashionInfo.FaPosition] == thisFashionInfo)
            {
                btn_loadOrUnload.transform.FindChild("label").GetComponent<UILabel>().text = Localization.Get("unload");
                // Plain assignment replaces the previous handler when the row is reused for
                // another fashion.
                UIEventListener.Get(btn_loadOrUnload).onClick = UnloadThisFashion;
            }
            else
            {
                btn_loadOrUnload.transform.FindChild("label").GetComponent<UILabel>().text = Localization.Get("load");
                UIEventListener.Get(btn_loadOrUnload).onClick = ChangeThisFashion;
            }
            RefreshUI();
        }

        private void RefreshUI()
        {
            fIcon.spriteName = EquipUIUtil.GetFashionSpriteName(thisFashionInfo);
            label_fTitle.text = thisFashionInfo.FaName;
            label_des.text = thisFashionInfo.Des;
            label_pos.text = EquipUIUtil.GetFashionPosString(thisFashionInfo);
            label_matchType.text = HeroUIUtil.GetMatchTypeDes(thisFashionInfo.MatchedType);

            SetBonusLabel();
            if (thisFashionInfo.IsNew && !thisFashionInfo.IsEquiped)
            {
                isNew.SetActive(true);
            }
            else
            {
                isNew.SetActive(false);
            }
        }

        private void SetBonusLabel()
        {
            // Old bonus labels are destroyed before new ones are built, so a refresh does not pile
            // them up.
            MMUIHelper.DestroyAllChildren(bonusList);

            int i = 0;
            foreach (KeyValuePair<SLAttri, float> aPair in thisFashionInfo.BonusDic)
            {
                UILabel bonus = GameObject.Instantiate(bonusLabelPrefab) as UILabel;

                bonus.transform.SetParent(bonusList);
                bonus.transform.localScale = Vector3.one;
                // Row i sits at y = -168 + i * -25, so the third bonus (i = 2) lands at y = -218.
                bonus.transform.localPosition = _startPos + new Vector3(0, i * _deltaY, 0);

                // The "0%" format multiplies by 100 and rounds to a whole percent, so a value of
                // 0.15 reads as the attribute name, "+", then "15%".
                bonus.text = MMUIHelper.BuildString(AttributeUIUtil.GetSLAttriString(aPair.Key), "+", string.Format("{0:0%}", aPair.Value));

                i++;
            }
        }

        private void ChangeThisFashion(GameObject button)
        {
            User.Me.CurHero.WearFashion(thisFashionInfo);

            Singleton<MMUIManager>.Instance.CloseWindow("ChangeFashionPopup");

            Singleton<MMUIManager>.Instance.CloseWindow("FashionDetailPopup");

            // The message is a fixed literal, not a Localization key.
            MessageHelper.ShowShortMessage(new string[] { "时装更换成功！" });
        }

        private void UnloadThisFashion(GameObject button)
        {
            User.Me.CurHero.GetOffFashion(thisFashionInfo.FaPosition);
        }
        #endregion
    }
}
