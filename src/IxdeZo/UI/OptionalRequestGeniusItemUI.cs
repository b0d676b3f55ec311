using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// One talent the player may ask the guild for. Clicking it lights its background and raises
    /// "chooseOneRequestGenius" with its id; the popup then fades every other item's background.
    /// </summary>
    public class OptionalRequestGeniusItemUI : MonoBehaviour
    {
        public int curGeniusID;

        UISprite geniusIcon;
        UISprite geniusFrame;
        UILabel label_name;
        UILabel label_num;
        GameObject chosenBG;

        void Awake()
        {
            LoadContent();
            UIEventListener.Get(gameObject).onClick = ChooseGenius;
        }

        void LoadContent()
        {
            geniusIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "geniusIcon");
            geniusFrame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "geniusFrame");
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            label_num = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_num");
            chosenBG = MMUIHelper.FindDeepChild(gameObject, "chosenBG").gameObject;
        }

        public void InitItem(int geniusID)
        {
            curGeniusID = geniusID;
            GeniusInfo genius = Singleton<GeniusManager>.Instance.GetGeniusInfoById(geniusID);
            geniusIcon.spriteName = GeniusUIUtil.GetGeniusIconSprite(genius);
            geniusFrame.spriteName = GeniusUIUtil.GetGeniusFrameSprite(genius);
            label_name.text = genius.Name;
            // A request asks for RequestNum fragments, e.g. "x10".
            label_num.text = "x" + genius.RequestNum;
            chosenBG.SetActive(false);
        }

        public void BGFade()
        {
            chosenBG.SetActive(false);
        }

        void ChooseGenius(GameObject button)
        {
            chosenBG.SetActive(true);
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, curGeniusID, "chooseOneRequestGenius");
        }
    }
}
