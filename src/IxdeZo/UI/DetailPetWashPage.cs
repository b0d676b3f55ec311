/*
 * Shows four assist attribute slots for washing and plays a wash effect on the slots named by a
 * "WashPetAttribute" event. It subscribes to UserDataEventManager in Awake and unsubscribes in
 * OnDestroy, and it ignores events while the object is inactive. RefreshUI passes each slot's
 * AssistAttriInfoSlot entry to its PetAttriItemUI with PageType.Wash. The static TempAssistAttri
 * list is cleared on SetPet, OnEnable and OnDisable.
 */
using UnityEngine;
using FensaVel.UI;
using FensaVel;
using IxdeZo.Data;
using System.Collections.Generic;

namespace IxdeZo.UI
{
    public class DetailPetWashPage : BasePetDetailPage
    {
        GameObject PetAttri1;
        GameObject PetAttri2;
        GameObject PetAttri3;
        GameObject PetAttri4;

        /// <summary>
        /// Static, so every instance of this page shares one list.
        /// </summary>
        public static List<int> TempAssistAttri = new List<int>();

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
            if (gameObject.activeSelf)
            {
                if (key == "WashPetAttribute")
                {
                    // Here newValue is a list of slot keys. For example, [1, 3] plays the wash
                    // effect on slots 1 and 3. Any other type becomes null through as, and the
                    // event is ignored.
                    List<int> newList = newValue as List<int>;
                    if (newList != null && newList.Count != 0)
                    {
                        for (int i = 0; i < newList.Count; i++)
                        {
                            AttriDic[newList[i]].GetComponent<PetAttriItemUI>().ShowWashEffect();
                        }
                    }
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
            Register(Singleton<UserDataEventManager>.Instance);
        }

        public override void SetPet(PetInfo pet)
        {
            // Clearing before base.SetPet gives the new pet an empty list.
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
        }

        void OnDisable()
        {
            TempAssistAttri.Clear();
        }

        public override void LoadContent()
        {
            PetAttri1 = MMUIHelper.FindDeepChild(gameObject, "PetAttri1").gameObject;
            PetAttri2 = MMUIHelper.FindDeepChild(gameObject, "PetAttri2").gameObject;
            PetAttri3 = MMUIHelper.FindDeepChild(gameObject, "PetAttri3").gameObject;
            PetAttri4 = MMUIHelper.FindDeepChild(gameObject, "PetAttri4").gameObject;

            // Keys 1 to 4 match the slot keys of AssistAttriInfoSlot and the slot numbers a wash
            // event sends.
            AttriDic.Add(1, PetAttri1);
            AttriDic.Add(2, PetAttri2);
            AttriDic.Add(3, PetAttri3);
            AttriDic.Add(4, PetAttri4);
        }

        public override void RefreshUI()
        {
            for (int i = 1; i <= AttriDic.Count; i++)
            {
                AttriDic[i].GetComponent<PetAttriItemUI>().SetAttri(ThisPetInfo.AssistAttriInfoSlot[i], PageType.Wash);
            }
        }
    }
}
