/*
 * Shows a draw's rewards and keeps two callbacks taken from the open hash. OnWindowOpen stores the
 * callbacks and sets the reward text. OnWindowClose runs the close callback once and then clears
 * it. The again button closes the window and then runs the again callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// Shows what a pet draw gave (RewardList), one a line. Closing runs CloseCallBack; the again
    /// button closes it and runs AgainCallBack, which draws again by the same payment rules.
    /// </summary>
    public class PetDrawingPopupUI : MMUIBaseWindow
    {
        GameObject btn_close;
        GameObject btn_again;
        UILabel label_rewards;
        Action closeCallBack;
        Action againCallBack;

        public override void LoadContent()
        {
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            btn_again = MMUIHelper.FindDeepChild(gameObject, "btn_again").gameObject;
            label_rewards = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rewards");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = a => MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
            UIEventListener.Get(btn_again).onClick = a =>
            {
                // The callback is copied before CloseWindow, so the value stored at click time is
                // the one called afterwards.
                Action again = againCallBack;
                MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
                if (again != null)
                {
                    again();
                }
            };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // The as cast gives null for a missing or non-Action entry, and the null checks treat
            // that as no callback.
            closeCallBack = hash["CloseCallBack"] as Action;
            againCallBack = hash["AgainCallBack"] as Action;
            label_rewards.text = CommonRewardPopupUI.RewardLines((List<CommonRewardData>)hash["RewardList"]);
        }

        public override void OnWindowClose(Hashtable hash)
        {
            base.OnWindowClose(hash);
            if (closeCallBack != null)
            {
                Action call = closeCallBack;
                // The field is cleared before the call, so the callback runs at most once per
                // opening, even if a close happens again during the call.
                closeCallBack = null;
                call();
            }
        }
    }
}
