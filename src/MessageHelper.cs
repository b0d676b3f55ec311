/*
 * Static helpers that open shared popup windows through MMUIManager by name, each packing its
 * arguments into a Hashtable under the keys the target window reads. ShowShortMessage opens a
 * short popup with a list of lines. ShowPurchaseTimesMessage builds the title, question, tips and
 * price for buying extra uses of a feature and opens the purchase popup. ShowTimesUsedUpMessage
 * swaps that popup for a message that leads to the privilege window, and ShowNormalText and
 * ShowNormalMessage open text and yes/no message popups. Key spelling differs per window: the text
 * popup reads Content and yesAction, the message popup reads content and action_yes, so each call
 * must match its window.
 */
using System.Collections;
using System.Collections.Generic;
using IxdeZo.Data;
using FensaVel.UI;

public class MessageHelper
{
    public static void ShowShortMessage(params string[] strList)
    {
        // Copies the params array into a List, which is what the MessageList key carries.
        var stringList = new List<string>();
        for (int i = 0; i < strList.Length; i++)
        {
            stringList.Add(strList[i]);
        }
        Singleton<MMUIManager>.Instance.OpenWindow("ShortPopUpWindow", MMUIHelper.Hash("MessageList", stringList));
    }

    /// <summary>
    /// For every type except Dungeon, the passed price is replaced by a lookup in the matching
    /// CommonData table keyed by currentTimes. Types without a case leave the title, content and
    /// tips empty.
    /// </summary>
    public static void ShowPurchaseTimesMessage(PurchaseTimesType type, int currentTimes, int leftTimes, int price, System.Action purchaseCallBack)
    {
        var content = string.Empty;
        var title = string.Empty;
        var tips = string.Empty;
        ItemInfo purchaseItem = null;
        switch (type)
        {
            case PurchaseTimesType.Dungeon:
                title += "购买挑战次数";
                content += "花费钻石购买地牢挑战次数？";
                tips += "今日可购买" + string.Format("{0}", leftTimes) + "次，每天早上5点重置，提升[FF984BFF]VIP等级[-]增加上限";
                // Dungeon and Stage also attach an item looked up from ItemManager by a fixed id;
                // the other types add no Item key.
                purchaseItem = ItemManager.Instance.AllItemDic[21];
                break;
            case PurchaseTimesType.Stage:
                title += "购买扫荡次数";
                content += "花费钻石购买扫荡次数？";
                tips += "今日可购买" + string.Format("{0}", leftTimes) + "次，每天早上5点重置，提升[FF984BFF]VIP等级[-]增加上限";
                // When currentTimes is not a key, the price comes from the key equal to the
                // table's entry count: with keys 1..5 and currentTimes 8, it reads key 5.
                if (CommonData.Instance.StageTimesPriceDic.ContainsKey(currentTimes))
                {
                    price = CommonData.Instance.StageTimesPriceDic[currentTimes];
                }
                else
                {
                    price = CommonData.Instance.StageTimesPriceDic[CommonData.Instance.StageTimesPriceDic.Keys.Count];
                }
                purchaseItem = ItemManager.Instance.AllItemDic[20];
                break;
            case PurchaseTimesType.Pvp:
                title += "购买挑战次数";
                content += "花费钻石购买竞技场挑战次数？";
                tips += "今日可购买" + string.Format("{0}", leftTimes) + "次，每天早上5点重置，提升[FF984BFF]VIP等级[-]增加上限";
                if (CommonData.Instance.PvpTimesPriceDic.ContainsKey(currentTimes))
                {
                    price = CommonData.Instance.PvpTimesPriceDic[currentTimes];
                }
                else
                {
                    price = CommonData.Instance.PvpTimesPriceDic[CommonData.Instance.PvpTimesPriceDic.Keys.Count];
                }
                // Pvp keeps purchaseItem null, so its popup gets no Item entry.
                break;
            case PurchaseTimesType.BlackStore:
                title += "购买刷新次数";
                content += "花费钻石购买商店刷新次数？";
                tips += "今日可购买" + string.Format("{0}", leftTimes) + "次，每天早上5点重置，提升[FF984BFF]VIP等级[-]增加上限";
                if (CommonData.Instance.BlackStoreTimesPriceDic.ContainsKey(currentTimes))
                {
                    price = CommonData.Instance.BlackStoreTimesPriceDic[currentTimes];
                }
                else
                {
                    price = CommonData.Instance.BlackStoreTimesPriceDic[CommonData.Instance.BlackStoreTimesPriceDic.Keys.Count];
                }
                break;
            case PurchaseTimesType.Build:
                title += "购买打造次数";
                content += "花费钻石购买装备打造次数？";
                tips += "今日可购买" + string.Format("{0}", leftTimes) + "次，每天早上5点重置，提升[FF984BFF]VIP等级[-]增加上限";
                if (CommonData.Instance.BuildTimesPriceDic.ContainsKey(currentTimes))
                {
                    price = CommonData.Instance.BuildTimesPriceDic[currentTimes];
                }
                else
                {
                    price = CommonData.Instance.BuildTimesPriceDic[CommonData.Instance.BuildTimesPriceDic.Keys.Count];
                }
                break;
            case PurchaseTimesType.FastFight:
                title += "购买快速战斗次数";
                content += "花费钻石购买快速战斗次数？";
                tips += "今日可购买" + string.Format("{0}", leftTimes) + "次，每天早上5点重置，提升[FF984BFF]VIP等级[-]增加上限";
                if (CommonData.Instance.FastFightTimesPriceDic.ContainsKey(currentTimes))
                {
                    price = CommonData.Instance.FastFightTimesPriceDic[currentTimes];
                }
                else
                {
                    price = CommonData.Instance.FastFightTimesPriceDic[CommonData.Instance.FastFightTimesPriceDic.Keys.Count];
                }
                break;

            case PurchaseTimesType.PurchaseGold:
                title += "购买金币次数";
                content += "花费钻石补充金币购买次数？";
                tips += "今日可购买" + string.Format("{0}", leftTimes) + "次，每天早上5点重置，提升[FF984BFF]VIP等级[-]增加上限";
                if (CommonData.Instance.GoldPurchaseTimesPriceDic.ContainsKey(currentTimes))
                {
                    price = CommonData.Instance.GoldPurchaseTimesPriceDic[currentTimes];
                }
                else
                {
                    price = CommonData.Instance.GoldPurchaseTimesPriceDic[CommonData.Instance.GoldPurchaseTimesPriceDic.Keys.Count];
                }
                break;
        }

        var data = new Hashtable();
        data.Add("Title", title);
        data.Add("Content", content);
        data.Add("ContentTips", tips);
        data.Add("PurchaseCallBack", purchaseCallBack);
        // Price is stored as an int; leftTimes only feeds the tips text.
        data.Add("Price", price);
        // The Item key is present only when an item was chosen above.
        if (purchaseItem != null)
        {
            data.Add("Item", purchaseItem);
        }
        Singleton<MMUIManager>.Instance.OpenWindow("NormalPurchasePopup", data);
    }

    /// <summary>
    /// Each known type yields two lines joined by CRLF. GuildStore has a case here but not in
    /// ShowPurchaseTimesMessage, and an unmatched type leaves the content empty.
    /// </summary>
    public static void ShowTimesUsedUpMessage(PurchaseTimesType type)
    {
        var firstPart = string.Empty;
        var secondPart = string.Empty;
        var finalText = string.Empty;
        switch (type)
        {
            case PurchaseTimesType.Dungeon:
                // [FF984BFF] opens a colour span in the label markup and [-] closes it.
                firstPart += "地牢购买次数已用完，每日早上[FF984BFF]5点[-]重置";
                secondPart += "提升[FF984BFF]VIP等级[-]增加上限";
                finalText = firstPart + "\r\n" + secondPart;
                break;
            case PurchaseTimesType.Stage:
                firstPart += "扫荡购买次数已用完，每日早上[FF984BFF]5点[-]重置";
                secondPart += "提升[FF984BFF]VIP等级[-]增加上限";
                finalText = firstPart + "\r\n" + secondPart;
                break;
            case PurchaseTimesType.Pvp:
                firstPart += "挑战次数已用完，每日早上[FF984BFF]5点[-]重置";
                secondPart += "提升[FF984BFF]VIP等级[-]增加上限";
                finalText = firstPart + "\r\n" + secondPart;
                break;
            case PurchaseTimesType.BlackStore:
                firstPart += "刷新次数已用完，每日早上[FF984BFF]5点[-]重置";
                secondPart += "提升[FF984BFF]VIP等级[-]增加上限";
                finalText = firstPart + "\r\n" + secondPart;
                break;
            case PurchaseTimesType.Build:
                firstPart += "打造次数已用完，每日早上[FF984BFF]5点[-]重置";
                secondPart += "提升[FF984BFF]VIP等级[-]增加上限";
                finalText = firstPart + "\r\n" + secondPart;
                break;
            case PurchaseTimesType.FastFight:
                firstPart += "快速战斗次数已用完，每日早上[FF984BFF]5点[-]重置";
                secondPart += "提升[FF984BFF]VIP等级[-]增加上限";
                finalText = firstPart + "\r\n" + secondPart;
                break;
            case PurchaseTimesType.PurchaseGold:
                firstPart += "金币购买次数已用完，每日早上[FF984BFF]5点[-]重置";
                secondPart += "提升[FF984BFF]VIP等级[-]增加上限";
                finalText = firstPart + "\r\n" + secondPart;
                break;
            case PurchaseTimesType.GuildStore:
                firstPart += "刷新次数已用完，每日早上[FF984BFF]5点[-]重置";
                secondPart += "提升[FF984BFF]VIP等级[-]增加上限";
                finalText = firstPart + "\r\n" + secondPart;
                break;
        }
        // Choosing yes opens the privilege window.
        System.Action yesCallBack = () =>
        {
            Singleton<MMUIManager>.Instance.OpenWindow("PrivilegePopup");
        };
        var data = new Hashtable();
        data.Add("content", finalText);
        data.Add("action_yes", yesCallBack);
        Singleton<MMUIManager>.Instance.OpenWindow("NormalMessagePopup", data);
        // Closes the purchase popup after opening the message, so the message takes its place.
        Singleton<MMUIManager>.Instance.CloseWindow("NormalPurchasePopup");
    }

    public static void ShowNormalText(string content, string title)
    {
        // This two-argument version passes no yesAction key.
        Singleton<MMUIManager>.Instance.OpenWindow("NormalTextPopup", MMUIHelper.Hash("Content", content, "Title", title));
    }

    public static void ShowNormalText(string content, string title, System.Action yesAction)
    {
        Singleton<MMUIManager>.Instance.OpenWindow("NormalTextPopup",
            MMUIHelper.Hash("Content", content, "Title", title, "yesAction", yesAction));
    }

    /// <summary>
    /// 打开NormalMessage
    /// </summary>
    public static void ShowNormalMessage(string content, System.Action YesCallBack)
    {
        // This overload passes only the yes callback; no action_no key is added.
        var data = new Hashtable();
        data.Add("content", content);
        data.Add("action_yes", YesCallBack);
        Singleton<MMUIManager>.Instance.OpenWindow("NormalMessagePopup", data);
    }

    /// <summary>
    /// 打开NormalMessage
    /// </summary>
    public static void ShowNormalMessage(string content, System.Action YesCallBack, System.Action noCallBack)
    {
        var data = new Hashtable();
        data.Add("content", content);
        data.Add("action_yes", YesCallBack);
        // The no callback is stored under action_no, alongside action_yes.
        data.Add("action_no", noCallBack);
        Singleton<MMUIManager>.Instance.OpenWindow("NormalMessagePopup", data);
    }
}
