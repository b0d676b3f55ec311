using System.Collections;
using System.Collections.Generic;
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// One assist attribute slot on the wash and refine pages: the attribute's description and
    /// level (and on the refine page its refine progress), a select button that adds the slot to
    /// the page's TempAssistAttri list for the next wash or refine, and a short flash when the
    /// slot was washed or refined.
    /// </summary>
    public class PetAttriItemUI : MonoBehaviour
    {
        /// <summary>
        /// How long the wash or refine flash stays visible, in seconds.
        /// </summary>
        public float effectTime = 1f;

        UILabel label_des;
        UILabel label_level;
        UILabel label_refine;
        GameObject btn_select;
        GameObject selected;
        GameObject effect;
        UILabel label_effect;

        PetAssistAttriInfo thisAttri;
        PageType thisPage;
        int slotId;

        void Awake()
        {
            LoadContent();
            // The pages name their slots "PetAttri1" to "PetAttri4", so the slot id is the
            // number after the prefix.
            slotId = int.Parse(gameObject.name.Substring("PetAttri".Length));
            UIEventListener.Get(btn_select).onClick = SelectSlot;
        }

        void OnDisable()
        {
            // A flash cut short by hiding the page is not resumed.
            effect.SetActive(false);
        }

        void LoadContent()
        {
            label_des = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_des");
            label_level = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_level");
            label_refine = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_refine");
            btn_select = MMUIHelper.FindDeepChild(gameObject, "btn_select").gameObject;
            selected = MMUIHelper.FindDeepChild(btn_select, "selected").gameObject;
            effect = MMUIHelper.FindDeepChild(gameObject, "effect").gameObject;
            label_effect = MMUIHelper.FindDeepChild<UILabel>(effect, "label_effect");
        }

        /// <summary>
        /// A null attribute is a slot still locked.
        /// </summary>
        public void SetAttri(PetAssistAttriInfo attri, PageType page)
        {
            thisAttri = attri;
            thisPage = page;
            RefreshUI();
        }

        void RefreshUI()
        {
            btn_select.SetActive(thisAttri != null);
            label_level.gameObject.SetActive(thisAttri != null);
            label_refine.gameObject.SetActive(thisAttri != null && thisPage == PageType.Refine);
            if (thisAttri == null)
            {
                // Slot i unlocks at star i + 1, as the levelling page says.
                label_des.text = string.Format("{0}星之后解锁", (slotId + 1).ToString());
                label_des.color = new Color(0.5764706f, 0.5764706f, 0.7764706f);
                return;
            }
            label_des.text = thisAttri.ShowDescribe;
            label_des.color = PetUIUtil.GetPetAttriColor(thisAttri);
            label_level.text = "Lv" + thisAttri.Level;
            // NextAttriRefineNum of -1 marks an attribute at its top level.
            if (thisAttri.NextAttriRefineNum == -1)
            {
                label_refine.text = "已满级";
            }
            else
            {
                label_refine.text = string.Format("{0}/{1}", thisAttri.CurrentRefineValue.ToString(), thisAttri.NextAttriRefineNum.ToString());
            }
            selected.SetActive(SelectedSlots().Contains(slotId));
        }

        List<int> SelectedSlots()
        {
            return thisPage == PageType.Wash ? DetailPetWashPage.TempAssistAttri : DetailPetRefinePage.TempAssistAttri;
        }

        void SelectSlot(GameObject button)
        {
            List<int> slots = SelectedSlots();
            if (slots.Contains(slotId))
            {
                slots.Remove(slotId);
            }
            else
            {
                slots.Add(slotId);
            }
            selected.SetActive(slots.Contains(slotId));
        }

        /// <summary>
        /// The refined attribute is changed in place, so the row is redrawn from it, then the
        /// gain flashes, e.g. "精炼+3".
        /// </summary>
        public void ShowEffect(PetAttributeResult result)
        {
            RefreshUI();
            label_effect.text = result.IsLevelUp ? "升级" : "精炼+" + result.RefineNum;
            StartCoroutine(PlayEffect());
        }

        /// <summary>
        /// A wash puts a new attribute object into the slot, shown by the page's next SetAttri;
        /// this only flashes the slot.
        /// </summary>
        public void ShowWashEffect()
        {
            label_effect.text = "洗练";
            StartCoroutine(PlayEffect());
        }

        IEnumerator PlayEffect()
        {
            effect.SetActive(true);
            yield return new WaitForSeconds(effectTime);
            effect.SetActive(false);
        }
    }
}
