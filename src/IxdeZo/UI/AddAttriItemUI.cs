using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// One primary attribute row of the add-points window: its value with the pending points and
    /// the buttons that add or take back one point. The window calls SetAttri again on every
    /// point event, which redraws the row.
    /// </summary>
    public class AddAttriItemUI : MonoBehaviour
    {
        UILabel label_attri;             //属性值
        GameObject btn_add;              //加点
        GameObject btn_minus;            //减点

        FLAttri thisAttri;

        void Awake()
        {
            LoadContent();
            UIEventListener.Get(btn_add).onClick = AddPoint;
            UIEventListener.Get(btn_minus).onClick = MinusPoint;
        }

        void LoadContent()
        {
            label_attri = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_attri");
            btn_add = MMUIHelper.FindDeepChild(gameObject, "btn_add").gameObject;
            btn_minus = MMUIHelper.FindDeepChild(gameObject, "btn_minus").gameObject;
        }

        public void SetAttri(FLAttri attri)
        {
            thisAttri = attri;
            RefreshUI();
        }

        void RefreshUI()
        {
            float value = User.Me.CurHero.FinalFLAttribute.GetAttriValue(thisAttri);
            float unsaved = User.Me.CurHero.UnSavedAttribute.GetAttriValue(thisAttri);
            label_attri.text = value.ToString("0");
            // Pending points follow the saved value in green, as on the window's other labels,
            // e.g. "30[00FF00FF]+2[-]".
            if (unsaved > 0)
            {
                label_attri.text = MMUIHelper.BuildString(label_attri.text, "[00FF00FF]+", unsaved, "[-]");
            }
            // Points can be added while free points remain, and taken back only from this
            // attribute's own pending points.
            btn_add.SetActive(User.Me.CurHero.LeftAttribute > 0);
            btn_minus.SetActive(unsaved > 0);
        }

        /// <summary>
        /// The redraw comes from the "AddAttri" event the hero raises, through the window.
        /// </summary>
        void AddPoint(GameObject button)
        {
            User.Me.CurHero.AddAttri(thisAttri);
        }

        void MinusPoint(GameObject button)
        {
            User.Me.CurHero.MinusAttri(thisAttri);
        }
    }
}
