/*
 * Displays a single jewel slot: the jewel's sprite and frame when a jewel is set, or an empty
 * placeholder when it is null. `Awake` caches the child objects, and `SetThisJewel` stores the
 * jewel and redraws.
 */
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    public class JewelGenerateItemUI : MonoBehaviour
    {
        GameObject jewel,  emptyJewel;
        UISprite frame;
        JewelBaseInfo thisJewelInfo;
        void Awake()
        {
            // Child lookups happen in `Awake`, so `SetThisJewel` works once the component has
            // awoken.
            LoadContent();
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        void LoadContent()
        {
            jewel = MMUIHelper.FindDeepChild(gameObject, "jewel").gameObject;
            frame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "frame");
            emptyJewel = MMUIHelper.FindDeepChild(gameObject, "emptyGenius").gameObject;
        }

        /// <summary>
        /// 设置此宝石
        /// </summary>
        public void SetThisJewel(JewelBaseInfo jewel1)
        {
            thisJewelInfo = jewel1;
            RefreshUI();
        }

        /// <summary>
        /// 刷新界面
        /// </summary>
        public void RefreshUI()
        {
            // A null jewel shows the "emptyGenius" child and hides the jewel sprite. The frame
            // sprite keeps its last name in that case.
            if (thisJewelInfo == null)
            {
                jewel.gameObject.SetActive(false);
                emptyJewel.gameObject.SetActive(true);
            }
            else
            {
                jewel.gameObject.SetActive(true);
                jewel.GetComponent<UISprite>().spriteName = JewelUIUtil.GetJewelSpriteName(thisJewelInfo);
                frame.spriteName = JewelUIUtil.GetJewelFrameName(thisJewelInfo);
                emptyJewel.gameObject.SetActive(false);
            }
        }
    }
}
