/*
 * Popup window that renames the current hero for a diamond price. LoadContent finds the buttons,
 * old-name label, input and price label. OnInitialize wires the close and confirm buttons and
 * subscribes to UserDataEventManager, and OnDestroy unsubscribes. RefreshUI shows the price and
 * current name and clears the input; it runs when the window opens and on a "ChangeName" event
 * while the window is active. The confirm handler checks the request locally and only then passes
 * the new name to AccountManager.
 */
using System;
using System.Collections;
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;
using FensaVel;

namespace IxdeZo.UI
{
    public class ChangeNamePopup : MMUIBaseWindow, IValueChangeEventListener
    {
        GameObject btn_close;
        GameObject btn_go;

        UILabel label_old;
        UIInput name_input;
        UILabel label_price;


        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        /// <summary>
        /// Only the "ChangeName" key is handled, and only while the window is active; RefreshUI
        /// then empties the input.
        /// </summary>
        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            if (key == "ChangeName")
            {
                if (gameObject.activeSelf)
                {
                    RefreshUI();
                }
            }
        }

        /// <summary>
        /// Relies on btn_close and btn_go already having been found by LoadContent.
        /// </summary>
        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = ClosePage;
            UIEventListener.Get(btn_go).onClick = ChangeName;

            Register(UserDataEventManager.Instance);
        }

        public override void OnDestroy()
        {
            UnRegister(UserDataEventManager.Instance);
        }

        public override void LoadContent()
        {
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            btn_go = MMUIHelper.FindDeepChild(gameObject, "btn_go").gameObject;


            label_old = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_old");
            name_input = MMUIHelper.FindDeepChild<UIInput>(gameObject, "name_input");
            label_price = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_price");
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);

            RefreshUI();
        }

        public void RefreshUI()
        {
            label_price.text = CommonData.Instance.ChangeNamePrice.ToString();
            label_old.text = "原昵称： " + User.Me.CurHero.UserHeroName;
            name_input.value = string.Empty;
        }

        /// <summary>
        /// The checks run in order and stop at the first failure, each showing a short message:
        /// enough diamonds, non-empty, different from the current name, no forbidden word, then
        /// rendered width.
        /// </summary>
        void ChangeName(GameObject btn)
        {
            if (User.Me.CurHero.Diamond < CommonData.Instance.ChangeNamePrice)
            {
                MessageHelper.ShowShortMessage(new string[] { "钻石不足！" });
            }
            else if (name_input.value == string.Empty)//不能为空
            {
                MessageHelper.ShowShortMessage(new string[] { "名字不能为空" });
            }
            else if(name_input.value == User.Me.CurHero.UserHeroName)
            {
                MessageHelper.ShowShortMessage(new string[] { "名字未改变" });
            }
            else if (RandomNameManager.Instance.IsNameContainForbiddenWord(name_input.value))//敏感词
            {
                MessageHelper.ShowShortMessage(new string[] { "名字中包含敏感字符" });
            }
            else
            {
                // Measures with the input label's font settings loaded into the shared NGUIText
                // state; a name wider than 167 units is rejected, e.g. 180 fails and 160 passes.
                name_input.label.UpdateNGUIText();
                NGUIText.Update(true);
                Vector2 a = NGUIText.CalculatePrintedSize(name_input.value);
                Debug.Log(a.x.ToString());
                if (a.x > 167)//长度
                {
                    MessageHelper.ShowShortMessage(new string[] { "这个名字太长了" });
                    return;
                }
                else
                {
                    // Only the two-character CR LF sequence is stripped before the name is sent.
                    string tempHeroName = "\r\n";
                    if (User.Me.CurHero.Diamond >= CommonData.Instance.ChangeNamePrice)
                    {
                        string newname = name_input.value.Replace(tempHeroName, string.Empty);
                        AccountManager.Instance.AskForChangeName(newname);
                    }
                }
            }
        }

        void ClosePage(GameObject btn)
        {
            MMUIManager.Instance.CloseWindow(this.gameObject.name);
        }
    }
}
