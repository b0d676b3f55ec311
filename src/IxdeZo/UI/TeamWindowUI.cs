/*
 * Each time the window opens, fills secretGrid with one labelled copy of the SecretItem template
 * for each entry of SecretStageManager's AllSecretInfoList. The whole row is clickable. The grid
 * is emptied first, so reopening rebuilds the list rather than adding to it.
 */
using System.Collections;
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// The team secret stages, one row each with its title and layer; choosing a row opens its team
    /// setup (ChooseSecretPopup) through SecretStageManager.ChooseSecret.
    /// </summary>
    public class TeamWindowUI : MMUIBaseWindow
    {
        GameObject btn_close;
        GameObject secretGrid;
        GameObject SecretItem;

        public override void LoadContent()
        {
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            secretGrid = MMUIHelper.FindDeepChild(gameObject, "secretGrid").gameObject;
            SecretItem = MMUIHelper.FindDeepChild(gameObject, "SecretItem").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = a => MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            MMUIHelper.DestroyAllChildren(secretGrid.transform);
            foreach (TeamSecretInfo secret in SecretStageManager.Instance.AllSecretInfoList)
            {
                // Copied so each row's click handler keeps its own secret.
                TeamSecretInfo thisSecret = secret;
                GameObject item = Instantiate(SecretItem) as GameObject;
                item.transform.parent = secretGrid.transform;
                item.SetActive(true);
                MMUIHelper.FindDeepChild<UILabel>(item, "label_secretName").text = secret.SecretTitle;
                // Shows progress as current over total; layer 3 of 10 gives "3/10".
                MMUIHelper.FindDeepChild<UILabel>(item, "label_currentLayer").text = secret.CurrentLayer + "/" + secret.TotalLayer;
                // The handler goes on the row itself rather than a child button, and the click
                // leaves this window open.
                UIEventListener.Get(item).onClick = a => SecretStageManager.Instance.ChooseSecret(thisSecret);
            }
        }
    }
}
