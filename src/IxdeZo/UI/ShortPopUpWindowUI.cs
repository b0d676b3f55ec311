using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// Short notice: shows the lines of "MessageList" one under the other and closes itself after
    /// a few seconds; a new notice replaces the one on screen.
    /// </summary>
    public class ShortPopUpWindowUI : MMUIBaseWindow
    {
        const float ShowTime = 2f;

        UILabel label_message;

        public override void LoadContent()
        {
            label_message = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_message");
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            label_message.text = string.Join("\n", (List<string>)hash["MessageList"]);
            StopAllCoroutines();
            StartCoroutine(CloseLater());
        }

        IEnumerator CloseLater()
        {
            yield return new WaitForSeconds(ShowTime);
            MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
        }
    }
}
