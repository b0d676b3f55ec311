/*
 * Switches a button between two fixed sprites. Awake caches the UISprite and UIButton on this
 * object, so SetActive must be called after Awake. Both the sprite and the button's normal sprite
 * are set so that hover and press transitions keep the chosen look.
 */
using UnityEngine;

public class ToggleButtonhelper : MonoBehaviour {

	private UISprite theSprite;
	
	private UIButton theButton;
	
	// Use this for initialization
	void Awake () {
		theSprite = GetComponent<UISprite>();
		theButton = GetComponent<UIButton>();
	}
	
	public void SetActive(bool isActive)
	{
		if(isActive)
		{
			theSprite.spriteName = "4.1_button_2_1";
			theButton.normalSprite = "4.1_button_2_1";
		}
		else
		{
			theSprite.spriteName = "4.1_button_2_2";
			theButton.normalSprite = "4.1_button_2_2";
		}
	}
}
