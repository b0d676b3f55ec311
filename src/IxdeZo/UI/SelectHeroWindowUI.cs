using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// Hero selection: one slot per hero of the account (User.Me.HeroBaseList), a create button in
    /// each free unlocked slot and a lock on the others. Start enters the game with the chosen
    /// hero through AccountManager.SelectHero, with the loading screen up while the main scene loads.
    /// </summary>
    public class SelectHeroWindowUI : MMUIBaseWindow
    {
        /// <summary>
        /// User.GetUnlockedSlotNum gives at most four slots.
        /// </summary>
        const int SlotCount = 4;

        GameObject btn_start;
        List<GameObject> slotList = new List<GameObject>();

        HeroBaseData curHero;

        public override void LoadContent()
        {
            btn_start = MMUIHelper.FindDeepChild(gameObject, "btn_start").gameObject;
            slotList.Clear();
            for (int i = 1; i <= SlotCount; i++)
            {
                slotList.Add(MMUIHelper.FindDeepChild(gameObject, "heroSlot" + i).gameObject);
            }
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            for (int i = 0; i < SlotCount; i++)
            {
                int index = i;
                UIEventListener.Get(slotList[i]).onClick = a =>
                {
                    if (index < User.Me.HeroBaseList.Count)
                    {
                        curHero = User.Me.HeroBaseList[index];
                        RefreshUI();
                    }
                };
                UIEventListener.Get(MMUIHelper.FindDeepChild(slotList[i], "btn_add").gameObject).onClick = a =>
                {
                    MMUIManager.Instance.OpenWindow("CreateHeroWindow");
                };
            }
            UIEventListener.Get(btn_start).onClick = a =>
            {
                MMUIManager.Instance.OpenWindow("LoadingPopup");
                AccountManager.Instance.SelectHero(curHero);
            };

            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += OnServerMessage;
        }

        public override void OnDestroy()
        {
            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent -= OnServerMessage;
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // GameManager.StartGame opens this window only when the account has a hero.
            curHero = User.Me.HeroBaseList[0];
            RefreshUI();
        }

        void RefreshUI()
        {
            int unlockedNum = User.Me.GetUnlockedSlotNum();
            for (int i = 0; i < SlotCount; i++)
            {
                GameObject slot = slotList[i];
                bool hasHero = i < User.Me.HeroBaseList.Count;
                MMUIHelper.FindDeepChild(slot, "hero").gameObject.SetActive(hasHero);
                MMUIHelper.FindDeepChild(slot, "btn_add").gameObject.SetActive(!hasHero && i < unlockedNum);
                MMUIHelper.FindDeepChild(slot, "lock").gameObject.SetActive(!hasHero && i >= unlockedNum);
                MMUIHelper.FindDeepChild(slot, "chosen").gameObject.SetActive(hasHero && User.Me.HeroBaseList[i] == curHero);
                if (hasHero)
                {
                    HeroBaseData hero = User.Me.HeroBaseList[i];
                    HeroType type = (HeroType)Enum.Parse(typeof(HeroType), hero.HeroType);
                    MMUIHelper.FindDeepChild<UILabel>(slot, "label_name").text = hero.UserHeroName;
                    MMUIHelper.FindDeepChild<UILabel>(slot, "label_level").text = "Lv." + hero.UserHeroLevel;
                    MMUIHelper.FindDeepChild<UILabel>(slot, "label_type").text = HeroManager.Instance.HeroTypeDic[type].HeroName;
                }
            }
        }

        /// <summary>
        /// A refused selection takes the loading screen away again (a hero in play elsewhere also
        /// gets AccountManager's warning).
        /// </summary>
        void OnServerMessage(string eventName, JsonData data)
        {
            if (eventName == "selectHero" && !(bool)data["isSuccess"])
            {
                MMUIManager.Instance.CloseWindow("LoadingPopup");
            }
        }
    }
}
