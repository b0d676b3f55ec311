/*
 * Shows one chat line as single-line "Sender: content" text on this object's UILabel, cut to fit a
 * fixed width and followed by an ellipsis when shortened.
 */
using UnityEngine;
using IxdeZo.Data;

public class MsgScrollLine : MonoBehaviour
{
    public ChatLineData curline;

    public void InitMsgLine(ChatLineData inCD)
    {
        // A null line leaves the label and curline unchanged.
        if (inCD == null)
        {
            return;
        }
        curline = inCD;

        UILabel currentLabel = gameObject.GetComponent<UILabel>();
        bool beenTruncated = false;
        // Newlines become spaces in the passed ChatLineData itself, not only in the label.
        inCD.Content = inCD.Content.Replace("\n", " ");
        string contentStr = inCD.SenderName + ": " + inCD.Content;

        currentLabel.text = contentStr;
        currentLabel.UpdateNGUIText();
        NGUIText.fontSize = 40;
        NGUIText.Update(true);
        Vector2 theSize = NGUIText.CalculatePrintedSize(currentLabel.text) / 2f;

        // Text is measured at font size 40, and the halved size doubled back is compared with 825;
        // the loop removes one trailing character per pass and re-measures until the text fits.
        while (theSize.x * 2 > 825)
        {
            contentStr = contentStr.Remove(contentStr.Length - 1);
            beenTruncated = true;
            currentLabel.text = contentStr;
            currentLabel.UpdateNGUIText();
            NGUIText.fontSize = 40 ;
            NGUIText.Update(true);
            theSize = NGUIText.CalculatePrintedSize(currentLabel.text) / 2f;
        }
        if (beenTruncated)
        {
            currentLabel.text = currentLabel.text + "...";
        }
    }

    public void ClearMsgLine()
    {
        UILabel currentLabel = gameObject.GetComponent<UILabel>();
        currentLabel.text = string.Empty;
    }
}
