/*
 * Shows the pet's first skill (star row, name, type, effect text and icon sprite) and spawns a
 * star-up effect when a "PetSkillUp" event arrives while the page is active. The subscription to
 * UserDataEventManager lasts from Awake to OnDestroy.
 */
using UnityEngine;
using FensaVel.UI;
using IxdeZo.Data;
using FensaVel;
using com.alriro.lib.core;

namespace IxdeZo.UI
{
    public class DetailSkillUpPage : BasePetDetailPage, IValueChangeEventListener
    {
        GameObject PetSkillIcon;
        PetStarHelper stars;
        UILabel label_skillName;
        UILabel label_skillType;
        UILabel label_skillEffect;

        public GameObject starUpEffect;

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
                if (key == "PetSkillUp")
                {
                    StarUp();
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
            Register(Singleton<UserDataEventManager>.Instance);
        }

        void OnDestroy()
        {
            UnRegister(Singleton<UserDataEventManager>.Instance);
        }

        public override void LoadContent()
        {
            PetSkillIcon = MMUIHelper.FindDeepChild(gameObject, "PetSkillIcon").gameObject;
            label_skillName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_skillName");
            label_skillType = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_skillType");
            label_skillEffect = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_skillEffect");
            // The star row is searched under the skill icon rather than the whole page, so
            // PetSkillIcon must be found first.
            stars = MMUIHelper.FindDeepChild<PetStarHelper>(PetSkillIcon, "stars");
        }

        public override void RefreshUI()
        {
            // Only entry 0 of PetSkillList is shown, so the pet needs at least one skill;
            // CurrentStar is cast to int for the number of stars.
            stars.CreateStar((int)ThisPetInfo.PetSkillList[0].CurrentStar);
            label_skillName.text = ThisPetInfo.PetSkillList[0].SkillName;
            label_skillType.text = "类型: " + ThisPetInfo.PetSkillList[0].TheSkillType;
            label_skillEffect.text = "技能效果: " + ThisPetInfo.PetSkillList[0].ShowDescribe;

            // The icon sprite name comes from PetUIUtil for this pet.
            PetSkillIcon.GetComponent<UISprite>().spriteName = PetUIUtil.GetPetSkillName(ThisPetInfo);
        }

        [Button]
        void StarUp()
        {
            GameObject go = GameObject.Instantiate(starUpEffect) as GameObject;
            go.transform.parent = stars.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
        }
    }
}
