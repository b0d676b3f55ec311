/*
 * Shows the rewards of an opened pet chest in a popup that can be closed. LoadContent finds the
 * close button and the two labels. OnInitialize makes the close button close this window by its
 * own key. OnWindowOpen then sets the title and the reward text from the open hash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// Shows what an opened pet egg or pet gift held (RewardList, already given); ChestType is
    /// "PetEgg" or "PetGift".
    /// </summary>
    public class PetChestPopupUI : MMUIBaseWindow
    {
        GameObject btn_close;
        UILabel label_title;
        UILabel label_rewards;

        public override void LoadContent()
        {
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            label_title = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_title");
            label_rewards = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rewards");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = a => MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // A ChestType missing from the hash reads as null, and so does not equal "PetGift".
            // Like any other value that is not "PetGift", it gets the egg title.
            label_title.text = (string)hash["ChestType"] == "PetGift" ? "宠物礼包" : "宠物蛋";
            label_rewards.text = CommonRewardPopupUI.RewardLines((List<CommonRewardData>)hash["RewardList"]);
        }
    }
}
