/*
 * Lays out one chat bubble row in an NGUI list. InitializeChatColumn takes a ChatLineData and
 * places the sender name, an optional VIP medal and a background sprite sized to the measured
 * message text, then tints the bubble when the sender is the current hero. UpdateDepth stacks the
 * row's widgets above a given root depth. Clicking the sender name opens that sender's simple info
 * through FriendsManager, using the data stored by the last InitializeChatColumn call.
 */
using UnityEngine;
using FensaVel.UI;
using IxdeZo;
using IxdeZo.Data;
using IxdeZo.UI;

public class ChatColumn : MonoBehaviour
{
    GameObject senderName;
    GameObject senderMedal;
    GameObject contentK;
    GameObject contentLabel;
    GameObject vipLabel;

    /// <summary>
    /// Local x where the sender name is anchored; the medal and bubble positions are offset from
    /// it.
    /// </summary>
    private int SenderNameAnchorX = -320;
    /// <summary>
    /// Right-hand x limit for the bubble; the space left for text is this value minus the bubble's
    /// start x.
    /// </summary>
    private int MaxContentKAnchorX = 300;

    ChatLineData thisChatData;

    void Awake()
    {
        senderName = MMUIHelper.FindDeepChild(gameObject, "SenderName").gameObject;
        senderMedal = MMUIHelper.FindDeepChild(gameObject, "Medal").gameObject;
        contentK = MMUIHelper.FindDeepChild(gameObject, "ContentK").gameObject;
        contentLabel = MMUIHelper.FindDeepChild(gameObject, "ContentLabel").gameObject;
        vipLabel = MMUIHelper.FindDeepChild(gameObject, "VipLabel").gameObject;

        UIEventListener.Get(senderName).onClick = OnSenderNameClick;
    }

    public void UpdateDepth(int rootDepth)
    {
        // Labels sit at rootDepth + 2 and sprites at rootDepth + 1, so the text draws over the
        // bubble and medal.
        senderName.GetComponent<UILabel>().depth = rootDepth + 2;
        senderMedal.GetComponent<UISprite>().depth = rootDepth + 1;
        contentK.GetComponent<UISprite>().depth = rootDepth + 1;
        contentLabel.GetComponent<UILabel>().depth = rootDepth + 2;
        vipLabel.GetComponent<UILabel>().depth = rootDepth + 2;
    }

    /// <summary>
    /// InitializeChatColumn must run first, because this reads SenderUUID from thisChatData; only
    /// the UUID is filled in on the FriendInfo.
    /// </summary>
    void OnSenderNameClick(GameObject button)
    {
        FriendInfo fi = new FriendInfo();
        fi.UUID = thisChatData.SenderUUID.ToString();
        FriendsManager.Instance.ShowSimpleInfo(fi);
    }

    public void InitializeChatColumn(ChatLineData chatData)
    {
        thisChatData = chatData;

        // 初始化昵称部分
        senderName.GetComponent<UILabel>().text = chatData.SenderName;

        senderMedal.SetActive(true);
        if (chatData.SendUserLevel != 0)
        {
            // 玩家是VIP
            senderMedal.SetActive(true);
            vipLabel.GetComponent<UILabel>().text = "VIP" + chatData.SendUserLevel;
        }
        else
        {
            // 玩家的VIP等级是0级
            senderMedal.SetActive(false);
        }
        // Medal x is the name anchor plus half the rendered name width plus 5; e.g. a name 200
        // wide gives -320 + 100 + 5 = -215.
        int medalAnchorX = SenderNameAnchorX + (int)(senderName.GetComponent<UILabel>().TextLength.x / 2f) + 5;
        senderMedal.transform.localPosition = new Vector3(medalAnchorX, senderMedal.transform.localPosition.y, senderMedal.transform.localPosition.z);

        // The bubble starts 65 past the medal when the medal is shown, or at the medal's x for
        // level 0; with the -215 example that is -150 or -215, leaving 450 or 515 for the bubble.
        int kAnchorX = medalAnchorX + 65;
        if (chatData.SendUserLevel == 0)
        {
            kAnchorX -= 65;
        }
        int realContentKWidth = MaxContentKAnchorX - kAnchorX;

        contentK.transform.localPosition = new Vector3(kAnchorX, contentK.transform.localPosition.y, contentK.transform.localPosition.z);

        // 初始化内容部分

        int contentLength = chatData.Content.Length;

        // The wrap width is twice the free space, and the printed size and label height are halved
        // below, so the scales line up; e.g. 450 free gives a 900-wide label.
        int wrapLabelWidth = realContentKWidth * 2;

        contentLabel.GetComponent<UILabel>().width = wrapLabelWidth;
        // NGUIText is shared static state: UpdateNGUIText loads this label's settings, the font
        // size is then forced to 48 and applied with Update, and only then does
        // CalculatePrintedSize measure. Reordering these calls would measure with stale settings.
        contentLabel.GetComponent<UILabel>().UpdateNGUIText();
        NGUIText.fontSize = 48;
        NGUIText.Update(true);
        Vector2 theSize = NGUIText.CalculatePrintedSize(chatData.Content) / 2f;

        contentLabel.GetComponent<UILabel>().text = chatData.Content;

        // The bubble is the halved text width plus 35 wide and the halved label height plus 15
        // tall; the row's own sprite is 4 taller than the bubble.
        contentK.GetComponent<UISprite>().width = (int)theSize.x + 35;
        contentK.GetComponent<UISprite>().height = (contentLabel.GetComponent<UILabel>().height / 2 + 15);

        this.transform.gameObject.GetComponent<UISprite>().height = contentK.GetComponent<UISprite>().height + 4;

        // Lines whose sender name equals the current hero's name get a light blue bubble, and all
        // others are set back to white, so a row set up again for another line does not keep the
        // tint.
        if (thisChatData.SenderName == User.Me.CurHero.UserHeroName)
        {
            contentK.GetComponent<UISprite>().color = new Color((float)179 / (float)255, (float)211 / (float)255, 255f / (float)255, 1f);
        }
        else
        {
            contentK.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
        }

    }

    /// <summary>
    /// Estimates text width: characters with codes strictly between 19968 and 40869 count 1 and all
    /// others 0.55, the sum is truncated, then scaled; e.g. "ab" plus one such character gives
    /// (int)(1.1 + 1) = 2, times fontSize 20 and scale 1 = 40.
    /// </summary>
    int EvaluateStringLength(string str, int fontSize, float scale)
    {

        int asciiCount = 0;
        int hanziCount = 0;
        
        int space = 0;
        char[] chs = str.ToCharArray();
        foreach (char c in chs)
        {
            int ic = (int)c;
            if (ic > 19968 && ic < 40869)
            {
                // 汉字
                hanziCount += 1;
            }
            else
            {
                // ASCII + 其他
                asciiCount += 1;
            }
        }

        space = (int)((float)asciiCount * 0.55f + (float)hanziCount);

        return (int)((float)space  * fontSize *scale);
    }
}
