/*
 * Sets up a click handler on OnInitialize for every EquipColor value, each bound to the button
 * named after that value. A click flips that colour's auto-sell flag and redraws every button's
 * marker. RefreshUI also runs on each open, so the "on" markers follow the stored settings.
 */
using System;
using System.Collections;
using UnityEngine;
using FensaVel;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    /// <summary>
    /// The fight settings: one button per equipment colour ("btn_" and the colour) turns its
    /// auto-sell on or off through GameSetting.SetDropSetting; the button's "on" child shows the
    /// setting.
    /// </summary>
    public class FightSettingPopupUI : MMUIBaseWindow
    {
        GameObject btn_close;

        public override void LoadContent()
        {
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = a => MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
            foreach (EquipColor color in Enum.GetValues(typeof(EquipColor)))
            {
                // A fresh copy for each pass, so each handler keeps its own colour instead of
                // sharing the loop variable.
                EquipColor c = color;
                // The window needs one button per enum value, named from the value's name, e.g.
                // "btn_Green".
                UIEventListener.Get(MMUIHelper.FindDeepChild(gameObject, "btn_" + c).gameObject).onClick = a =>
                {
                    // The new value is the negation of the stored one, so each click toggles it.
                    Singleton<GameSetting>.Instance.SetDropSetting(c, !Singleton<GameSetting>.Instance.EquipAutoSellData[c]);
                    RefreshUI();
                };
            }
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            RefreshUI();
        }

        void RefreshUI()
        {
            foreach (EquipColor color in Enum.GetValues(typeof(EquipColor)))
            {
                Transform button = MMUIHelper.FindDeepChild(gameObject, "btn_" + color);
                // EquipAutoSellData is read for every colour, so it needs an entry for each one.
                MMUIHelper.FindDeepChild(button.gameObject, "on").gameObject.SetActive(Singleton<GameSetting>.Instance.EquipAutoSellData[color]);
            }
        }
    }
}
