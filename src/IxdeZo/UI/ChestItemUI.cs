/*
 * Draws one liveness chest as received or not, and on click opens ChestHintPopup with the chest's
 * rewards. SetTaskInfo must run before Refresh or a click, because both read the stored task.
 */
using UnityEngine;
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;

namespace IxdeZo.UI
{
    public class ChestItemUI : MonoBehaviour 
    {
		UILabel thisText;
		UISprite thisPic;
		ChestTaskInfo	thisChestTaskInfo;

        void Awake()
        {
			thisText = MMUIHelper.FindDeepChild<UILabel>(gameObject, "Label");
			thisPic = GetComponent<UISprite>();
        }

		public void SetTaskInfo(ChestTaskInfo task)
		{
			thisChestTaskInfo = task;
			Refresh();
		}


		public void Refresh()
		{
			if (thisChestTaskInfo.IsReceived)
			{
				thisPic.spriteName = "4.1_3_2";
				this.GetComponent<UIButton>().normalSprite = "4.1_3_2";
				thisText.text = "已领";
				// Equal channels of 186/255, about 0.73 each, give a grey label for claimed
				// chests.
				thisText.color = new Color(186f/255f,186f/255f,186f/255f);
			}
			else
			{
				thisPic.spriteName = "4.1_3_1";
				this.GetComponent<UIButton>().normalSprite = "4.1_3_1";
				thisText.text = thisChestTaskInfo.TargetValue.ToString();
				thisText.color = new Color(255f/255f,234f/255f,90f/255f);
			}
		}

		/// <summary>
		/// NGUI delivers OnClick to this component as a message, so no listener is registered for
		/// it.
		/// </summary>
		private void OnClick()
		{
			Singleton<MMUIManager>.Instance.OpenWindow
			(
				"ChestHintPopup",MMUIHelper.Hash(
				"RewardList",thisChestTaskInfo.RewardList));
		}
        
    }
}
