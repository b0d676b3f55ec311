/*
 * A loading popup that fills a progress bar and moves a glow effect along it as LoadProgressEvent
 * reports progress, while showing tips from a fixed list. The progress handler is attached in
 * OnInitialize and detached in OnDestroy. Each OnWindowOpen bumps a login counter in PlayerPrefs
 * and uses it to choose between the first tip and a random one.
 */
using System.Collections.Generic;

namespace IxdeZo.UI
{
    using Data;
    using FensaVel.UI;
    using System.Collections;
    using UnityEngine;

    public class LoadingPopupUI : MMUIBaseWindow
    {
        private UITexture    curProgress;
        private Transform    loadingBarEffect;
        private UILabel      label_progress;
        private UILabel      label_hint;

        /// <summary>
        /// SetFirstHint always shows index 0; SetRandomHint draws from the whole list.
        /// </summary>
        private List<string> hintList = new List<string>()
        {
            "勇士们会永不休止的进行战斗，在你离线时也为你赚取奖励",
            "怪物的有些技能需要持续施法，试着施放技能打断它",
            "不同的天赋搭配会有意想不到的效果，多多尝试吧",
            "无尽的征程怎么能少了好友的帮助呢？快去添加好友吧~",
            "战斗设置可以选择自动卖掉不需要的装备",
            "使用快速战斗可以飞一般地提升战斗力~",
            "不同的属性加点会赋予勇士不同的能力",
            "挑战地牢可以获得传说中的神器~",
            "战胜怪物首领后会自动进入下一关战斗"
        };

        public override void LoadContent()
        {
            curProgress      = gameObject.FindDeepChild<UITexture>("curProgress");
            loadingBarEffect = curProgress.gameObject.FindDeepChild("UI_denglu");
            label_progress   = curProgress.gameObject.FindDeepChild<UILabel>("label_progress");
            label_hint       = curProgress.gameObject.FindDeepChild<UILabel>("label_hint");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            LoadProgressEvent.Instance.OnLoadProgress += HandleOnLoadProgress;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            LoadProgressEvent.Instance.OnLoadProgress -= HandleOnLoadProgress;
        }

        private void HandleOnLoadProgress(float progress, string loadName)
        {
            // Maps raw progress 0..1 onto 0.1..0.95 of the bar. At 0.5 the bar fills to 0.525 and
            // the effect sits at x = -302 + 604 * 0.525 = 15.1, while the label still shows the
            // raw value, 50%.
            float realProgress = 0.1f + 0.85f * progress;
            curProgress.fillAmount           = realProgress;
            loadingBarEffect.localPosition   = new Vector3(-302f + 604f * realProgress, 6.5f, 0);
            label_progress.text              = string.Format("{0:0%}", progress);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            curProgress.fillAmount           = 0;

            //登陆页提示
            if (PlayerPrefs.HasKey("loginCount"))
            {
                var loginCount = PlayerPrefs.GetInt("loginCount");
                loginCount += 1;
                PlayerPrefs.SetInt("loginCount", loginCount);
            }
            else
            {
                PlayerPrefs.SetInt("loginCount", 1);
            }
            // The counter is 1 on the first open and 2 on the second, so those two opens show the
            // fixed first tip and every open from the third on shows a random one.
            if (PlayerPrefs.HasKey("loginCount") && PlayerPrefs.GetInt("loginCount") > 2)
            {
                SetRandomHint();
            }
            else
            {
                SetFirstHint();
            }
            // Invoked by method name, so renaming SetRandomHint breaks it. It starts with no delay
            // and then repeats every 4.5 seconds.
            InvokeRepeating("SetRandomHint", 0, 4.5f);
        }

        private void SetFirstHint()
        {
            int index = 0;
            var activityDes = hintList[index];
            label_hint.text = activityDes;
        }

        private void SetRandomHint()
        {
            // Random.Range with int arguments excludes the maximum, so the index runs from 0 to
            // Count - 1.
            int index = Random.Range(0, hintList.Count);
            var activityDes = hintList[index];
            label_hint.text = activityDes;
        }
    }

}
