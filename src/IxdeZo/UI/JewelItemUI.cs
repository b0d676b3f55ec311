/*
 * Draws one jewel cell showing a count, icon and frame, and runs an owner-supplied action when
 * clicked. SetItemInfo sets the jewel and count together, while SetJewelNum changes only the
 * count; both redraw. JewelComparer orders cells by their jewel data for sorting lists of these
 * cells.
 */
using UnityEngine;
using System.Collections;
using FensaVel.UI;
using IxdeZo.Data;
using System;
using System.Collections.Generic;

namespace IxdeZo.UI
{
    public class JewelItemUI : MonoBehaviour
    {
        /// <summary>
        /// Sorts cells in descending order by jewel type, then by effect type, then by level;
        /// negating CompareTo flips ascending into descending. Example: two jewels with equal types
        /// at levels 3 and 5 give -(3.CompareTo(5)) = 1, so the level 5 cell sorts first.
        /// </summary>
        public class JewelComparer : IComparer<JewelItemUI>
        {
            public int Compare(JewelItemUI a, JewelItemUI b)
            {
                JewelBaseInfo aTemp = a.thisJewelInfo;

                JewelBaseInfo bTemp = b.thisJewelInfo;

                int result = -aTemp.ThisJewelType.CompareTo(bTemp.ThisJewelType);

                if (result != 0)
                {
                    return result;
                }

                result = -aTemp.JewelEffectlType.CompareTo(bTemp.JewelEffectlType);

                if (result != 0)
                {
                    return result;
                }

                result = -aTemp.Level.CompareTo(bTemp.Level);

                return result;
            }
        }
        #region Varibales_Private
        private UILabel num = null;

        private UISprite itemIcon = null;

        private UISprite itemFrame = null;
        #endregion

        #region Variables_Public
        /// <summary>
        /// Public so JewelComparer and the owners can read it. It is hidden from the inspector
        /// because SetItemInfo sets it at runtime.
        /// </summary>
        [HideInInspector]
        public JewelBaseInfo thisJewelInfo;

        private int JewelNum;

        /// <summary>
        /// The owner's click action; clicks do nothing while it is unset.
        /// </summary>
        private Action clickDelegate;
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
        #region Methods_Private
        private void OnClick()
        {
           if(clickDelegate != null)
           {
               clickDelegate.Invoke();
           }
        }

        /// <summary>
        /// Changes only the count, but RefreshUI also redraws the sprites from thisJewelInfo, so
        /// SetItemInfo must have run first.
        /// </summary>
        public void SetJewelNum(int num)
        {
            JewelNum = num;

            RefreshUI();
        }

        public void SetItemInfo(JewelBaseInfo itemInfo, int num)
        {
            thisJewelInfo = itemInfo;
            JewelNum = num;

            RefreshUI();
        }

        public void SetClickDelegate(Action click)
        {
            clickDelegate = click;
        }

        private void RefreshUI()
        {
            num.text = JewelNum.ToString();

            itemIcon.spriteName = JewelUIUtil.GetJewelSpriteName(thisJewelInfo);

            // The button sprite changes only when the icon carries a UIButton, so cells without
            // one still work.
            if (itemIcon.GetComponent<UIButton>() != null)
            {
                itemIcon.GetComponent<UIButton>().normalSprite = JewelUIUtil.GetJewelSpriteName(thisJewelInfo);
            }

            itemFrame.spriteName = JewelUIUtil.GetJewelFrameName(thisJewelInfo);
        }

        private void LoadContent()
        {
            num = MMUIHelper.FindDeepChild<UILabel>(gameObject, "num");

            itemIcon = GetComponent<UISprite>();

            itemFrame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "frame");
        }
        #endregion
    }
}
