using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// One guild member's request for talent fragments: who asks, for which talent, how many have
    /// arrived, and a button that gives one of the player's own fragments.
    /// </summary>
    public class GeniusRequestItemUI : MonoBehaviour
    {
        UISprite geniusIcon;
        UISprite geniusFrame;
        UILabel label_memberName;
        UILabel label_geniusName;
        UISprite fillContent;
        UILabel label_fill;
        UILabel label_remain;
        GameObject btn_send;

        GeniusGiftRequestData thisRequest;

        void Awake()
        {
            LoadContent();
            UIEventListener.Get(btn_send).onClick = SendFrag;
        }

        void LoadContent()
        {
            geniusIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "geniusIcon");
            geniusFrame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "geniusFrame");
            label_memberName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_memberName");
            label_geniusName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_geniusName");
            fillContent = MMUIHelper.FindDeepChild<UISprite>(gameObject, "fillContent");
            label_fill = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_fill");
            label_remain = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_remain");
            btn_send = MMUIHelper.FindDeepChild(gameObject, "btn_send").gameObject;
        }

        public void InitItem(GeniusGiftRequestData request)
        {
            thisRequest = request;
            GeniusInfo genius = Singleton<GeniusManager>.Instance.GetGeniusInfoById(request.GeniusID);
            geniusIcon.spriteName = GeniusUIUtil.GetGeniusIconSprite(genius);
            geniusFrame.spriteName = GeniusUIUtil.GetGeniusFrameSprite(genius);
            label_memberName.text = request.MemberName;
            label_geniusName.text = genius.Name;
            // e.g. 3 of 10 fragments fills three tenths of the bar.
            fillContent.fillAmount = request.CurNumber * 1f / request.TotalNeedNumber;
            label_fill.text = request.CurNumber + "/" + request.TotalNeedNumber;
            label_remain.text = "今日还可捐赠: " + request.MyGiftTimeRemain;
            // The player cannot give to their own request.
            btn_send.SetActive(request.MemberUUID != User.Me.CurHero.HeroUUID);
        }

        /// <summary>
        /// The server counts the gifts against the talent's GiftNum; on success the list is
        /// fetched again and redrawn.
        /// </summary>
        void SendFrag(GameObject button)
        {
            if (thisRequest.MyGiftTimeRemain <= 0)
            {
                MessageHelper.ShowShortMessage("今日捐赠次数已用完");
                return;
            }
            if (thisRequest.CurNumber >= thisRequest.TotalNeedNumber)
            {
                MessageHelper.ShowShortMessage("该请求已完成");
                return;
            }
            if (User.Me.CurHero.GeniusFragList[thisRequest.GeniusID] <= 0)
            {
                MessageHelper.ShowShortMessage("天赋碎片不足");
                return;
            }
            GeniusInfo genius = Singleton<GeniusManager>.Instance.GetGeniusInfoById(thisRequest.GeniusID);
            Singleton<GuildDataManager>.Instance.TrySendAGeniusFrag(thisRequest.RequestID, thisRequest.GeniusID, thisRequest.MemberUUID, genius.GiftNum);
        }
    }
}
