/*
 * Shows four assist attribute slots for refining and plays effects when a refine result arrives.
 * Awake subscribes to UserDataEventManager and OnDestroy unsubscribes. While the object is active,
 * a "RefinePetAttribute" event carries a list of PetAttributeResult; each result goes by SlotID to
 * its slot's PetAttriItemUI, and a largest RefineNum above 1 spawns one crit effect through a
 * coroutine. Spawned effects are tracked in ShowEffectList and destroyed whenever the page is
 * enabled or disabled. The static TempAssistAttri list is cleared on SetPet, OnEnable and
 * OnDisable.
 */
using UnityEngine;
using FensaVel.UI;
using FensaVel;
using IxdeZo.Data;
using System.Collections.Generic;
using System.Collections;
using com.alriro.lib.core;

namespace IxdeZo.UI
{
    public class DetailPetRefinePage : BasePetDetailPage, IValueChangeEventListener
    {
        GameObject PetAttri1;
        GameObject PetAttri2;
        GameObject PetAttri3;
        GameObject PetAttri4;

        /// <summary>
        /// Static, so every instance of this page shares one list, and a clear by any of them
        /// empties it for all.
        /// </summary>
        public static List<int> TempAssistAttri = new List<int>();

        Transform EffectTrans;

        public GameObject PetRefineCritEffect;

        /// <summary>
        /// Effects spawned by GenerateEffect, kept here so OnEnable and OnDisable can destroy any
        /// that remain.
        /// </summary>
        List<GameObject> ShowEffectList = new List<GameObject>();

        /// <summary>
        /// Slot keys 1 to 4 to slot objects; the SlotID of each refine result must be one of these
        /// keys.
        /// </summary>
        Dictionary<int, GameObject> AttriDic = new Dictionary<int, GameObject>();

        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            // Events that arrive while the page is inactive are dropped, so a hidden page plays no
            // effects.
            if (gameObject.activeSelf)
            {
                if (key == "RefinePetAttribute")
                {
                    List<PetAttributeResult> newList = newValue as List<PetAttributeResult>;
                    if (newList != null && newList.Count != 0)
                    {

                        for (int i = 0; i < newList.Count; i++)
                        {
                            AttriDic[newList[i].SlotID].GetComponent<PetAttriItemUI>().ShowEffect(newList[i]);

                        }
                        ShowRefineCrit(newList);
                    }
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // Crit effects are parented to this page's own transform.
            EffectTrans = transform;
            Register(Singleton<UserDataEventManager>.Instance);
        }

        public override void SetPet(PetInfo pet)
        {
            TempAssistAttri.Clear();
            base.SetPet(pet);
        }

        void OnDestroy()
        {
            UnRegister(Singleton<UserDataEventManager>.Instance);
        }

        void OnEnable()
        {
            TempAssistAttri.Clear();

            // Destroys effects left from an earlier showing, so reopening the page starts with
            // none on screen.
            for (int i = 0; i < ShowEffectList.Count; i++)
            {
                GameObject.Destroy(ShowEffectList[i]);
            }
            ShowEffectList.Clear();
        }

        void OnDisable()
        {
            TempAssistAttri.Clear();

            for (int i = 0; i < ShowEffectList.Count; i++)
            {
                GameObject.Destroy(ShowEffectList[i]);

            }
            ShowEffectList.Clear();
        }

        public override void LoadContent()
        {
            PetAttri1 = MMUIHelper.FindDeepChild(gameObject, "PetAttri1").gameObject;
            PetAttri2 = MMUIHelper.FindDeepChild(gameObject, "PetAttri2").gameObject;
            PetAttri3 = MMUIHelper.FindDeepChild(gameObject, "PetAttri3").gameObject;
            PetAttri4 = MMUIHelper.FindDeepChild(gameObject, "PetAttri4").gameObject;

            // Add throws on a key that already exists, so this relies on LoadContent running once
            // per instance.
            AttriDic.Add(1, PetAttri1);
            AttriDic.Add(2, PetAttri2);
            AttriDic.Add(3, PetAttri3);
            AttriDic.Add(4, PetAttri4);
        }

        public override void RefreshUI()
        {
            for (int i = 1; i <= AttriDic.Count; i++)
            {
                // Slot key i gets the matching AssistAttriInfoSlot entry, so that dictionary must
                // hold keys 1 to 4.
                AttriDic[i].GetComponent<PetAttriItemUI>().SetAttri(ThisPetInfo.AssistAttriInfoSlot[i], PageType.Refine);
            }
        }

        public void ShowRefineCrit(List<PetAttributeResult> theList)
        {
            // Starts at 1, so only a RefineNum above 1 counts as a crit. Example: RefineNum values
            // 1, 3 and 2 give 3 and one effect showing 3; all 1 spawn nothing.
            int showMaxNum = 1;
            foreach (PetAttributeResult item in theList)
            {
                if (item.RefineNum > showMaxNum)
                {
                    showMaxNum = item.RefineNum;
                }
            }
            if (showMaxNum > 1)
            {
                // Index 1 gives the effect zero delay, and it is flagged as the last one.
                StartCoroutine(GenerateEffect(showMaxNum, true, 1));
            }
        }

        [Button]
        public void TestShowRefineCrit()
        {
            // The loop runs once with i = 1: one effect for num 1, with no delay and flagged as
            // last.
            for (int i = 1; i <= 1; i++)
            {
                StartCoroutine(GenerateEffect(i, i == 1, i));
            }
        }

        IEnumerator GenerateEffect(int num, bool isLast, int index)
        {
            // The delay grows by 0.4 s per index: index 1 waits 0 s, index 3 waits 0.8 s.
            yield return new WaitForSeconds(0.4f * (index - 1));

            GameObject go = GameObject.Instantiate(PetRefineCritEffect) as GameObject;
            go.transform.parent = EffectTrans;
            // Changing the parent keeps world scale, so the local scale is reset to match the
            // parent's scale.
            go.transform.localScale = Vector3.one;
            go.GetComponent<PetRefineCritEffectUI>().AddWhenShowEnd(isLast);
            go.GetComponent<PetRefineCritEffectUI>().Show(num);
            ShowEffectList.Add(go);
        }
    }
}
