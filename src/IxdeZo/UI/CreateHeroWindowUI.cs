using System;
using System.Collections;
using LitJson;
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// Hero creation: the player picks one of the four hero types and a name (a random one is
    /// offered), and the name is screened before AccountManager.CreateHero asks the server. The
    /// loading screen opens with the request, so it is up while the main scene loads.
    /// </summary>
    public class CreateHeroWindowUI : MMUIBaseWindow
    {
        GameObject btn_create;
        GameObject btn_random;
        GameObject btn_back;
        UIInput name_input;
        UILabel label_heroName;
        UILabel label_heroDes;

        HeroType curType = HeroType.Warrior;

        public override void LoadContent()
        {
            btn_create = MMUIHelper.FindDeepChild(gameObject, "btn_create").gameObject;
            btn_random = MMUIHelper.FindDeepChild(gameObject, "btn_random").gameObject;
            btn_back = MMUIHelper.FindDeepChild(gameObject, "btn_back").gameObject;
            name_input = MMUIHelper.FindDeepChild<UIInput>(gameObject, "name_input");
            label_heroName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_heroName");
            label_heroDes = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_heroDes");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            // One button per hero type, named after the type, e.g. "btn_Mage".
            foreach (HeroType type in Enum.GetValues(typeof(HeroType)))
            {
                HeroType thisType = type;
                UIEventListener.Get(MMUIHelper.FindDeepChild(gameObject, "btn_" + type).gameObject).onClick = a =>
                {
                    curType = thisType;
                    RefreshUI();
                };
            }
            UIEventListener.Get(btn_random).onClick = a => name_input.value = RandomNameManager.Instance.GenerateARandomName();
            UIEventListener.Get(btn_create).onClick = CreateHero;
            UIEventListener.Get(btn_back).onClick = a => MMUIManager.Instance.OpenWindow("SelectHeroWindow");

            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += OnServerMessage;
        }

        public override void OnDestroy()
        {
            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent -= OnServerMessage;
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            curType = HeroType.Warrior;
            name_input.value = RandomNameManager.Instance.GenerateARandomName();
            // Back to the hero list only when there is one.
            btn_back.SetActive(User.Me.HeroBaseList.Count > 0);
            RefreshUI();
        }

        void RefreshUI()
        {
            label_heroName.text = HeroManager.Instance.HeroTypeDic[curType].HeroName;
            label_heroDes.text = HeroUIUtil.GetHeroTypeDes(curType);
        }

        void CreateHero(GameObject btn)
        {
            string heroName = name_input.value.Trim();
            if (heroName == string.Empty)
            {
                MessageHelper.ShowShortMessage("名字不能为空");
            }
            else if (RandomNameManager.Instance.IsNameContainBlankOrSomeOhterSymbol(heroName))
            {
                MessageHelper.ShowShortMessage("名字中不能包含空格或特殊符号");
            }
            else if (RandomNameManager.Instance.IsNameContainForbiddenWord(heroName))
            {
                MessageHelper.ShowShortMessage("名字中包含敏感字符");
            }
            else
            {
                MMUIManager.Instance.OpenWindow("LoadingPopup");
                AccountManager.Instance.CreateHero(curType, heroName);
            }
        }

        /// <summary>
        /// A refused hero (the server's message is shown by AccountManager) takes the loading
        /// screen away again, so the player can choose another name.
        /// </summary>
        void OnServerMessage(string eventName, JsonData data)
        {
            if (eventName == "createHero" && !(bool)data["isSuccess"])
            {
                MMUIManager.Instance.CloseWindow("LoadingPopup");
            }
        }
    }
}
