/*
 * Shows one genius with its icon, its name plus level, its description and a button. The button's
 * label and click handler depend on whether the genius is equipped. Awake caches the widgets.
 * SetThisGeniusInfo then stores the genius and redraws, so it must be called after Awake.
 */
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;
namespace IxdeZo.UI
{
    public class ChangeGeniusUI : MonoBehaviour
    {
        UISprite GeniusIcon;
        UILabel name;
        UILabel label_des;
        UnityEngine.GameObject btn_choose;
        UILabel label_choose;
        GeniusInfo ThisGeniusInfo;
        

        //传入的数据为当前及解锁的天赋，详见User.GeniusList;
        public class ChooseGeniusData : LoopItemData
        {
            public GeniusInfo theGenius;
            public ChooseGeniusData(GeniusInfo gData)
            {
                theGenius = gData;
            }
        }

        void Awake()
        {

            LoadContent();
        }
        void Start()
        {

        }

        void Update()
        {

        }

        void LoadContent()
        {
            GeniusIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "GeniusIcon");
            name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "name");
            label_des = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_des");
            btn_choose = MMUIHelper.FindDeepChild(gameObject, "btn_choose").gameObject;
            label_choose = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_choose");

        }

        //设置天赋洗礼的具体天赋
        public void SetThisGeniusInfo(GeniusInfo genius)
        {
            ThisGeniusInfo = genius;
            RefreshUI();
        }

        private void RefreshUI()
        {
            GeniusIcon.spriteName = GeniusUIUtil.GetGeniusIconSprite(ThisGeniusInfo);
            name.text = ThisGeniusInfo.Name + "  " + ThisGeniusInfo.CurrentLevel + "阶";
            label_des.text = ThisGeniusInfo.GeniusDisplayDes;
            if (ThisGeniusInfo.IsEquiped)
            {
                // Assigning onClick replaces the earlier handler, so redrawing after the equipped
                // state changes swaps between UnloadGenius and ChooseGenius instead of adding
                // both.
                UIEventListener.Get(btn_choose).onClick = UnloadGenius;
                label_choose.text = Localization.Get("unload");
            }
            else
            {
                UIEventListener.Get(btn_choose).onClick = ChooseGenius;
                label_choose.text = Localization.Get("change");
            }
        }

        //点击按钮。替换为该天赋
        private void ChooseGenius(UnityEngine.GameObject btn)
        {

        }

        //点击按钮。卸载天赋
        private void UnloadGenius(UnityEngine.GameObject btn)
        {

        }
    }
}
