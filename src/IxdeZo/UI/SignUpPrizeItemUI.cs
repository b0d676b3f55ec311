/*
 * Drives one prize cell of the sign-up grid. On Awake it finds its child widgets by name and hooks
 * a click on its own object that passes ItemID to SignUpManager. The window that creates the cell
 * sets ItemID to the cell's list index and toggles the already-claimed tip and the highlight.
 */
using UnityEngine;
using FensaVel;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    public class SignUpPrizeItemUI : MonoBehaviour
    {
        public GameObject IDLabel;
        public GameObject NameLabel;
        GameObject AlreadyGetTip;
        public GameObject PrizeItemIcon;
        public GameObject ChooseK;
        public GameObject PrizeItemIconFrame;
        public int ItemID;

        public void SetPrizeWindow()
        {
        }

        void Awake()
        {
            UIEventListener.Get(this.gameObject).onClick = OnCurrentPrizeGetClick;

            LoadContent();
        }

        void OnCurrentPrizeGetClick(GameObject button)
        {
            Singleton<SignUpManager>.Instance.TryGetSignUpPrizeFromTappingPrizeIcon(ItemID);
        }

        public void LoadContent()
        {
            // These lookups run in Awake, so they replace any references assigned in the
            // Inspector.
            IDLabel = MMUIHelper.FindDeepChild(gameObject, "IDLabel").gameObject;
            NameLabel = MMUIHelper.FindDeepChild(gameObject, "NameLabel").gameObject;
            AlreadyGetTip = MMUIHelper.FindDeepChild(gameObject, "AlreadyGetTip").gameObject;
            PrizeItemIcon = MMUIHelper.FindDeepChild(gameObject, "PrizeIcon").gameObject;
            ChooseK = MMUIHelper.FindDeepChild(gameObject, "ChooseK").gameObject;
            PrizeItemIconFrame = MMUIHelper.FindDeepChild(gameObject, "PrizeIconKuang").gameObject;
        }

        public void SetAlreadyGetTip(bool how)
        {
            AlreadyGetTip.SetActive(how);
        }
    }
}
