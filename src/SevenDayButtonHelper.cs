/*
 * Drives one day tab of the seven-day activity. SetButton swaps the sprite for the active or
 * inactive state, then RefreshNew and RefreshLock read HappySevenDayManager to show a new-reward
 * marker and a lock. ButtonDay must be set before these calls, since it starts at 0.
 */
using UnityEngine;

public class SevenDayButtonHelper : MonoBehaviour {
	public int ButtonDay{get;set;}
	
	public GameObject haveNew;
	public GameObject lock1;
	
	// Use this for initialization
	void Awake () {
		LoadContent();
	}
	
	private void LoadContent()
	{
		haveNew = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject,"haveNew").gameObject;
		lock1 = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject,"lock1").gameObject;
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void SetButton(bool isActive)
	{
		if(!isActive)
		{
			// Both spriteName and UIButton.normalSprite are set so that the button's hover and
			// press transitions return to the new sprite instead of the old one.
			GetComponent<UISprite>().spriteName = "4.6_button_1";
			GetComponent<UIButton>().normalSprite = "4.6_button_1";
		}
		else
		{
			GetComponent<UISprite>().spriteName = "4.6_button_2";
			GetComponent<UIButton>().normalSprite = "4.6_button_2";
		}
		RefreshNew();
		RefreshLock();
	}
	
	public void RefreshLock()
	{
		// The lock is hidden once the open day reaches this tab's day. With OpenDay 3, tab 2 is
		// unlocked and tab 5 stays locked.
		if(Singleton<IxdeZo.Data.HappySevenDayManager>.Instance.OpenDay >= ButtonDay)
		{
			lock1.gameObject.SetActive(false);
		}
		else
		{
			lock1.SetActive(true);
		}
	}
	
	public void RefreshNew()
	{
		// When either close flag is set, the marker is hidden without searching the tasks.
		if(Singleton<IxdeZo.Data.HappySevenDayManager>.Instance.IsActivityClose 
		   ||Singleton<IxdeZo.Data.HappySevenDayManager>.Instance.IsSevenDayClose)
		{
			haveNew.SetActive(false);
			return;
		}
		// The marker shows when some task for this day is completed, not yet received, and already
		// open by the current day.
		var info = Singleton<IxdeZo.Data.HappySevenDayManager>.Instance.AllHappySevenActivityInfo.Find(t=>t.OpenDay == ButtonDay 
		                                                            && t.IsCompleted && !t.IsReceived 
		                                                            && (t.OpenDay <= Singleton<IxdeZo.Data.HappySevenDayManager>.Instance.OpenDay));
		if(info!=null)
		{
			haveNew.SetActive(true);
		}
		else
		{
			haveNew.SetActive(false);
		}
	}
}
