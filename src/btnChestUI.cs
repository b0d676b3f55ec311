/*
 * Claim button for the first chest that is completed but not yet received. When there is none, it
 * swaps the sprite and removes its click handler.
 */
using UnityEngine;
using IxdeZo.Data;
using IxdeZo.UI;

public class btnChestUI : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void RefreshUI()
    { 
		ChestTaskInfo chest =  Singleton<EDTaskManager>.Instance.CurrentChestTaskList.Find((t) => {
			return  t.IsCompleted && !t.IsReceived;
		});
		if (chest != null)
		{
			this.GetComponent<UISprite>().spriteName = "4.1_button_3_2";
			this.GetComponent<UIButton>().normalSprite = "4.1_button_3_2";
			// The lambda captures the chest found now, so after task state changes RefreshUI must
			// run again to target the next chest.
			UIEventListener.Get(this.gameObject).onClick = (go) => 
			{
				Singleton<EDTaskManager>.Instance.ReceiveTask
				(
					chest
				);
			};
		}
		else
		{
			this.GetComponent<UISprite>().spriteName = "4.1_button_3_1";
			this.GetComponent<UIButton>().normalSprite = "4.1_button_3_1";
			UIEventListener.Get(this.gameObject).onClick = null;
		}
		
	}

}
