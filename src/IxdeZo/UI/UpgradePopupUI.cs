/*
 * Each time the popup opens, fills it from the "UpgradeLevel" hash entry: it shows the level, and
 * the title HeroUIUtil gives the current hero's type at that level.
 */
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// Shown when the hero has upgraded: the "UpgradeLevel" reached and the hero type's title at
    /// that level.
    /// </summary>
    public class UpgradePopupUI : MMUIBaseWindow
    {
        UILabel label_level;
        UILabel label_nickName;
        GameObject btn_close;

        public override void LoadContent()
        {
            base.LoadContent();
            label_level = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_level");
            label_nickName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_nickName");
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = go => MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // The entry must hold a boxed ObscuredInt. The cast unboxes it and converts it to int;
            // a boxed plain int or a missing entry would throw.
            int level = (ObscuredInt)hash["UpgradeLevel"];
            label_level.text = level.ToString();
            // Uses the current hero's type, not one passed in the hash.
            label_nickName.text = HeroUIUtil.GetHeroTypeDes(User.Me.CurHero.HeroType, level);
        }
    }
}
