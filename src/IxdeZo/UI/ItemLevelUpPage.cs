/*
 * Shows a pet's level, an experience bar toward the next level and four feed item slots, and
 * raises the pet one level when the button is pressed. A click calls PetManager.PetLevelUpOne. A
 * "PetUpOneLevel" event from UserDataEventManager, handled only while the page is active, replays
 * the alpha tween on the outer object. RefreshUI reads the level, experience and level tables from
 * PetManager and passes items 30 to 33 from ItemManager to the feed slots.
 */
using UnityEngine;
using FensaVel.UI;
using IxdeZo.Data;
using System.Collections.Generic;
using FensaVel;

namespace IxdeZo.UI
{
    public class ItemLevelUpPage : BasePetDetailPage, IValueChangeEventListener
    {
        UILabel label_level;
        GameObject btn_levelUp;
        GameObject haveNew;

        UISprite fillContent;
        UILabel label_fill;

        GameObject outer;

        GameObject feed1;
        GameObject feed2;
        GameObject feed3;
        GameObject feed4;

        /// <summary>
        /// A list in feed1 to feed4 order; each entry's position picks the item ID that RefreshUI
        /// gives it.
        /// </summary>
        List<GameObject> PetFeedDic = new List<GameObject>();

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
                if (key == "PetUpOneLevel")
                {
                    ShowLevelUpEffect();
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // btn_levelUp must already be assigned by LoadContent when the listener is attached.
            UIEventListener.Get(btn_levelUp).onClick = LevelUpOne;
            Register(Singleton<UserDataEventManager>.Instance);
        }

        void OnDestroy()
        {
            UnRegister(Singleton<UserDataEventManager>.Instance);
        }

        public override void LoadContent()
        {
            label_level = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_level");
            label_fill = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_fill");
            fillContent = MMUIHelper.FindDeepChild<UISprite>(gameObject, "fillContent");
            btn_levelUp = MMUIHelper.FindDeepChild(gameObject, "btn_levelUp").gameObject;
            haveNew = MMUIHelper.FindDeepChild(btn_levelUp, "haveNew").gameObject;

            outer = MMUIHelper.FindDeepChild(gameObject, "outer").gameObject;

            feed1 = MMUIHelper.FindDeepChild(gameObject, "feed1").gameObject;

            feed2 = MMUIHelper.FindDeepChild(gameObject, "feed2").gameObject;

            feed3 = MMUIHelper.FindDeepChild(gameObject, "feed3").gameObject;

            feed4 = MMUIHelper.FindDeepChild(gameObject, "feed4").gameObject;

            PetFeedDic.Add(feed1);
            PetFeedDic.Add(feed2);
            PetFeedDic.Add(feed3);
            PetFeedDic.Add(feed4);
        }

        public override void SetPet(PetInfo pet)
        {
            base.SetPet(pet);
        }

        public override void RefreshUI()
        {
            label_level.text = "等级 " + ThisPetInfo.CurrentLevel;
            if (ThisPetInfo.IsPetLevelAvailable)
            {
                haveNew.SetActive(true);
            }
            else
            {
                haveNew.SetActive(false);
            }
            // -1 means the pet cannot level further; the text says it cannot exceed the
            // character's level.
            if (ThisPetInfo.NextLevelUpNum == -1)
            {
                fillContent.fillAmount = 1;
                label_fill.text = "不能超过人物等级";
            }
            else
            {
                // Experience gained within the current level. Example: CurExp 250,
                // GetLevelUpNum(5) 200 and GetLevelNum(6) 100 give exp 50, a bar of 0.5 and the
                // label "50/100".
                int exp = ThisPetInfo.CurExp - (int)Singleton<PetManager>.Instance.GetLevelUpNum(ThisPetInfo.CurrentLevel);
                fillContent.fillAmount = exp * 1f / Singleton<PetManager>.Instance.GetLevelNum(ThisPetInfo.CurrentLevel + 1);
                label_fill.text = string.Format("{0}/{1}", exp.ToString(), Singleton<PetManager>.Instance.GetLevelNum(ThisPetInfo.CurrentLevel + 1).ToString());
            }

            for (int i = 0; i < PetFeedDic.Count; i++)
            {
                // Slot i gets item ID 30 + i, so feed1 gets 30 and feed4 gets 33.
                PetFeedDic[i].GetComponent<FeedDetailUI>().SetPetFeed(Singleton<ItemManager>.Instance.GetItemInfoByID(30 + i), ThisPetInfo);
            }
        }

        public void ShowLevelUpEffect()
        {
            TweenAlpha tween = outer.GetComponent<TweenAlpha>();
            // Resetting first lets the tween replay from its start even if the previous run has
            // not finished.
            tween.ResetToBeginning();
            tween.PlayForward();
        }

        public void LevelUpOne(GameObject btn)
        {
            Singleton<PetManager>.Instance.PetLevelUpOne(ThisPetInfo);
        }
    }
}
