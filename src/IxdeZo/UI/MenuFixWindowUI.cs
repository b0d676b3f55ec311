using UnityEngine;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    /// <summary>
    /// The main menu, kept open beside the other windows. Each of its buttons is named "btn_" and
    /// the key of the screen it opens; JumpHelper opens that screen, or says that its module is
    /// still locked. The "mysteryGift" button claims the timed gift, "btn_petEgg" opens a pet egg.
    /// </summary>
    public class MenuFixWindowUI : MMUIBaseWindow
    {
        const string ButtonPrefix = "btn_";

        public override void LoadContent()
        {
            foreach (Transform child in transform)
            {
                if (child.name.StartsWith(ButtonPrefix))
                {
                    string key = child.name.Substring(ButtonPrefix.Length);
                    UIEventListener.Get(child.gameObject).onClick = go => JumpHelper.JumpTo(key);
                }
            }
            // The timed "mystery gift": OffLineRewardManager pays it once its hour has passed.
            UIEventListener.Get(MMUIHelper.FindDeepChild(gameObject, "mysteryGift").gameObject).onClick = go => OffLineRewardManager.Instance.GetOfflineReward();
            // The lucky card button deals the next card the hero holds (MagicCardPopup).
            UIEventListener.Get(transform.Find("btn_MagicCardPopup").gameObject).onClick = go => MagicCardManager.Instance.UseNewMagicCard();
            // The egg button opens the hero's next pet egg once pets are unlocked.
            UIEventListener.Get(transform.Find("btn_petEgg").gameObject).onClick = go => PetManager.Instance.OpenEggWhenGuider();
        }
    }
}
