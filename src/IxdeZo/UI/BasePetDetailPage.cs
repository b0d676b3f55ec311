using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// Base of the pet cultivate pages: finds the page's children on Awake and redraws them for
    /// the pet set with SetPet. Subclasses override LoadContent and RefreshUI.
    /// </summary>
    public class BasePetDetailPage : MonoBehaviour
    {
        public PetInfo ThisPetInfo;

        protected virtual void Awake()
        {
            LoadContent();
        }

        public virtual void LoadContent()
        {
        }

        public virtual void SetPet(PetInfo pet)
        {
            ThisPetInfo = pet;
            RefreshUI();
        }

        public virtual void RefreshUI()
        {
        }
    }
}
