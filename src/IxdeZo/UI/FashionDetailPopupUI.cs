/*
 * Shows a popup describing one FashionInfo: its icon, name, description, slot, match type and one
 * label per bonus entry, plus a button that opens the change-fashion window for the same slot. The
 * window framework calls LoadContent to look up child widgets, then OnInitialize to wire clicks
 * and subscribe to NewLogicManager, then OnWindowOpen with a Hashtable holding the fashion and the
 * calling window. SetFashionInfo stores the fashion in thisFashionInfo. RefreshUI, the bonus
 * labels, the new-item marker and the change button all read that field, so it must be set before
 * any of them run.
 */
using IxdeZo.Data;

namespace IxdeZo.UI
{
    using FensaVel.UI;
    using System.Collections;
    using UnityEngine;

    public class FashionDetailPopupUI : MMUIBaseWindow
    {
        private GameObject  btn_close;
        private GameObject  btn_changeFashion;
        private UISprite    bg;
        private UISprite    attriDes;
        private UILabel     label_fashionDes;
        private UILabel     label_fashionPos;
        private UILabel     label_fashionName;
        private UILabel     label_matchType;
        private UILabel     label_bonus;
        private UISprite    fashionIcon;
        private Transform   bonusList;
        private GameObject  changeFashion_isNew;
        private FashionInfo thisFashionInfo;

        /// <summary>
        /// Local position of the first bonus label. Each later label moves down by _deltaY, so the
        /// label at order 2 sits at y = -69 + 2 * -28 = -125.
        /// </summary>
        private Vector3 _startPos = new Vector3(-207, -69, 0);
        private float   _deltaY   = -28;

        /// <summary>
        /// Assigned in the inspector; SetBonusLabel clones it once per bonus entry.
        /// </summary>
        [SerializeField]
        private UILabel bonusLabelPrefab;

        /// <summary>
        /// Subscribed to NewLogicManager.NewLogicEvent in OnInitialize; every other key is ignored.
        /// </summary>
        public void HandleNewLogicChange(string key)
        {
            if (key == "NewFashionDataChange")
            {
                RefreshNewLogic();
            }
        }

        private void RefreshNewLogic()
        {
            var newLogic = Singleton<NewLogicManager>.Instance;
            // Hidden first, so the marker stays off unless all three hold: the popup is active,
            // new fashion exists, and the new positions include this fashion's slot.
            changeFashion_isNew.SetActive(false);
            if (gameObject.activeSelf && newLogic.HaveNewFashion && newLogic.NewFashionPos.Contains(thisFashionInfo.FaPosition))
            {
                changeFashion_isNew.SetActive(true);
            }
        }

        public override void LoadContent()
        {
            base.LoadContent();

            bg               = gameObject.FindDeepChild<UISprite>("bg");
            attriDes         = gameObject.FindDeepChild<UISprite>("attriDes");
            btn_close        = gameObject.FindDeepChild("btn_close").gameObject;
            btn_changeFashion = gameObject.FindDeepChild("btn_changeFashion").gameObject;
            fashionIcon      = gameObject.FindDeepChild<UISprite>("fashionIcon");
            label_fashionDes = gameObject.FindDeepChild<UILabel>("label_des");
            label_fashionPos = gameObject.FindDeepChild<UILabel>("label_fPos");
            label_fashionName= gameObject.FindDeepChild<UILabel>("fashionName");
            label_matchType  = gameObject.FindDeepChild<UILabel>("label_matchType");
            label_bonus      = gameObject.FindDeepChild<UILabel>("label_bonus");
            changeFashion_isNew = btn_changeFashion.FindDeepChild("haveNew").gameObject;
            bonusList        = gameObject.FindDeepChild("bonusList");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = a =>
            {
                Singleton<MMUIManager>.Instance.CloseWindow("FashionDetailPopup");
            };
            UIEventListener.Get(btn_changeFashion).onClick = GotoChangeFashionWindow;
            Singleton<NewLogicManager>.Instance.NewLogicEvent += HandleNewLogicChange;
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            var fInfo = hash["FashionInfo"] as FashionInfo;
            var fromWindow = hash["FromWindow"] as string;
            // Opened from the bag, the popup is view-only and hides the change button; any other
            // or missing FromWindow value shows the button.
            if (fromWindow == "Bag")
            {
                btn_changeFashion.SetActive(false);
            }
            else
            {
                btn_changeFashion.SetActive(true);
            }
            SetFashionInfo(fInfo);
            // Runs after SetFashionInfo because the marker test reads thisFashionInfo.FaPosition.
            RefreshNewLogic();
        }

        public void SetFashionInfo(FashionInfo fashion)
        {
            thisFashionInfo = fashion;
            RefreshUI();
        }

        private void RefreshUI()
        {
            fashionIcon.spriteName      = EquipUIUtil.GetFashionSpriteName(thisFashionInfo);
            label_matchType.text        = HeroUIUtil.GetMatchTypeDes(thisFashionInfo.MatchedType);
            label_fashionName.text      = thisFashionInfo.FaName;
            label_fashionDes.text       = thisFashionInfo.Des;
            label_fashionPos.text       = EquipUIUtil.GetFashionPosString(thisFashionInfo);
            // The background grows 27 units per bonus beyond the first: 3 bonuses give 259 + 27 *
            // 2 = 313, and attriDes gets 98 + 54 = 152. With no bonuses both shrink by 27.
            bg.height                   = 259 + 27 * (thisFashionInfo.BonusDic.Count - 1);
            attriDes.height             = 98 + 27 * (thisFashionInfo.BonusDic.Count - 1);
            SetBonusLabel();
        }

        private void SetBonusLabel()
        {
            // Clears the labels of the previously shown fashion so that reopening does not stack
            // new labels on old ones.
            bonusList.DestroyAllChildren();
            var order = 0;
            foreach (var bd in thisFashionInfo.BonusDic)
            {
                var label = Instantiate(bonusLabelPrefab);
                label.transform.SetParent(bonusList);
                label.transform.localScale    = Vector3.one;
                label.transform.localPosition = _startPos + new Vector3(0, order * _deltaY, 0);
                // Each entry renders as the attribute name, then '+', then the value as a whole
                // percentage, so 0.15 shows as 15%.
                label.text                    = MMUIHelper.BuildString(AttributeUIUtil.GetSLAttriString(bd.Key), "+", string.Format("{0:0%}", bd.Value));
                order++;
            }
        }

        private void GotoChangeFashionWindow(GameObject button)
        {
            // Passes only this fashion's slot, under the FashionPosition key.
            Singleton<MMUIManager>.Instance.OpenWindow("ChangeFashionPopup", MMUIHelper.Hash("FashionPosition", thisFashionInfo.FaPosition));
        }
    }
}
