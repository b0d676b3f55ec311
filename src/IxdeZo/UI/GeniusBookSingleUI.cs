/*
 * Shows one genius entry: icon, frame and name, then either an owned label when unlocked or a
 * fragment progress bar when locked, plus a "new" badge. Awake caches the widgets and binds both
 * the detail button and the icon to GeniusCheck. It also subscribes to UserDataEventManager, where
 * "GeniusLevelUp" redraws, and to NewLogicManager, where "NewGeniusLogicDataChange" updates the
 * badge; OnDestroy removes both subscriptions. Both handlers read thisGeniusInfo, so SetGeniusInfo
 * must run before those events arrive. GeniusCheck either gains a copy of a locked genius that is
 * ready, or opens a detail popup.
 */
using UnityEngine;
using System.Collections;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    public class GeniusBookSingleUI : MonoBehaviour, FensaVel.IValueChangeEventListener
    {
        UISprite genius_Icon;
        UnityEngine.GameObject mask_Genius;
        UILabel geniusName;
        UnityEngine.GameObject owned;
        UnityEngine.GameObject label_owned;
        UnityEngine.GameObject exp;
        UISprite curExp;
        UILabel detail;
        UnityEngine.GameObject btn_detail;
        UILabel label_detail;
        UnityEngine.GameObject haveNew;
        UISprite genius_background;

        GeniusInfo thisGeniusInfo;
        void Awake()
        {
            LoadContent();
            // The button and the icon share one click handler, so tapping either does the same
            // thing.
            UIEventListener.Get(btn_detail).onClick = GeniusCheck;
            UIEventListener.Get(genius_Icon.gameObject).onClick = GeniusCheck;
            Register(UserDataEventManager.Instance);
            NewLogicManager.Instance.NewLogicEvent += HandleNewLogicChange;
        }
        void OnDestroy()
        {
            UnRegister(UserDataEventManager.Instance);
            NewLogicManager.Instance.NewLogicEvent -= HandleNewLogicChange;
        }


        #region new逻辑

        public void HandleNewLogicChange(string key)
        {
            //new(按钮与新标签)逻辑
            if (key == "NewGeniusLogicDataChange")
            {
                RefreshNewLogic();
            }
        }

        private void RefreshNewLogic()
        {
            // The badge is shown exactly when IsLevelUpAvailable is true.
            haveNew.SetActive(false);
            if (thisGeniusInfo.IsLevelUpAvailable)
            {
                haveNew.SetActive(true);
            }
        }

        #endregion

        public void LoadContent()
        {
            genius_Icon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "genius");
            mask_Genius = MMUIHelper.FindDeepChild(gameObject, "mask_genius").gameObject;
            geniusName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_gTitle");
            owned = MMUIHelper.FindDeepChild(gameObject, "owned").gameObject;
            label_owned = MMUIHelper.FindDeepChild(owned, "label_owned").gameObject;
            exp = MMUIHelper.FindDeepChild(owned, "exp").gameObject;
            curExp = MMUIHelper.FindDeepChild<UISprite>(exp, "curExp");
            detail = MMUIHelper.FindDeepChild<UILabel>(exp, "detail");
            btn_detail = MMUIHelper.FindDeepChild(gameObject, "btn_detail").gameObject;
            label_detail = MMUIHelper.FindDeepChild<UILabel>(btn_detail, "label_detail");
            haveNew = MMUIHelper.FindDeepChild(gameObject, "haveNew").gameObject;
            genius_background = MMUIHelper.FindDeepChild<UISprite>(gameObject, "genius_background");
        }
        #region MVC

        public void Register(FensaVel.IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(FensaVel.IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {

            // Inactive entries ignore level-up events. The NewLogic handler above has no such
            // check.
            if (this.gameObject.activeSelf)
            {
                switch (key)
                {
                    //升级在当前界面或者主界面升级都会检查
                    case "GeniusLevelUp":
                        RefreshUI();
                        break;


                    default:
                        break;
                }
            }
        }
        #endregion

        public void SetGeniusInfo(GeniusInfo genius)
        {
            thisGeniusInfo = genius;
            RefreshUI();
            RefreshNewLogic();
        }

        public void RefreshUI()
        {
            genius_Icon.spriteName = GeniusUIUtil.GetGeniusIconSprite(thisGeniusInfo);
            // normalSprite is set as well so the UIButton's normal state shows this genius's icon
            // instead of its own default.
            genius_Icon.GetComponent<UIButton>().normalSprite = GeniusUIUtil.GetGeniusIconSprite(thisGeniusInfo);
            genius_background.spriteName = GeniusUIUtil.GetGeniusFrameSprite(thisGeniusInfo);
            //已解锁天赋
            if (thisGeniusInfo.IsUnlocked)
            {
                // Unlocked: the mask is hidden, the level is added to the title, and the owned
                // label replaces the progress bar.
                mask_Genius.gameObject.SetActive(false);
                geniusName.text = thisGeniusInfo.Name + "  " + thisGeniusInfo.CurrentLevel + Localization.Get("lv");

                label_owned.gameObject.SetActive(true);
                exp.SetActive(false);
                label_detail.text = Localization.Get("check");
            }
            //未解锁天赋
            else {
                // Locked: the mask is shown, the title has no level, and the fragment progress is
                // drawn.
                mask_Genius.gameObject.SetActive(true);

                geniusName.text = thisGeniusInfo.Name;

                label_owned.gameObject.SetActive(false);
                exp.SetActive(true);
                RefreshExpUI();

            }

        }

        private void RefreshExpUI() {

            // When ready, the bar uses a different sprite, is filled completely and the button
            // reads "create". The count text still shows fragments against the amount needed.
            if (thisGeniusInfo.IsLevelUpAvailable)
            {
                curExp.spriteName = "tianfutujian_tiao_3";
                curExp.fillAmount = 1;
                detail.text = User.Me.CurHero.GeniusFragList[thisGeniusInfo.Id] + "/" + thisGeniusInfo.unlockNextLevelHonour;
                label_detail.text = Localization.Get("create");
            }
            else
            {
                curExp.spriteName = "tianfutujian_tiao_2";
                // The 1f factor keeps the division in floating point. For example, 30 fragments of
                // 120 needed gives a fill of 0.25. Fragment counts are read from GeniusFragList by
                // genius Id.
                curExp.fillAmount = User.Me.CurHero.GeniusFragList[thisGeniusInfo.Id] * 1f / thisGeniusInfo.unlockNextLevelHonour;
                detail.text = User.Me.CurHero.GeniusFragList[thisGeniusInfo.Id] + "/" + thisGeniusInfo.unlockNextLevelHonour;
                label_detail.text = Localization.Get("check");
            }
        }


        private void GeniusCheck(UnityEngine.GameObject btn)
        {
            // Only a locked genius that is ready creates a new genius. Unlocked ones, and locked
            // ones still short of fragments, open the detail popup.
            if (!thisGeniusInfo.IsUnlocked && thisGeniusInfo.IsLevelUpAvailable)
            {
                //强化
                GeniusInfo tmpInfo = thisGeniusInfo.GetCopy();
                User.Me.CurHero.GainNewGenius(tmpInfo);
            }
            else
			{
				//详情按钮
				MMUIManager.Instance.OpenWindow("GeniusGeneratePopup",new Hashtable{{"GeniusInfo", thisGeniusInfo }});
			}
        }
    }
}
