/*
 * Shows the child object "Tip" while this button is held down and hides it on release; SetTips
 * puts text on its "label_content" label.
 */
using UnityEngine;
using FensaVel.UI;


public class ButtonTips : MonoBehaviour 
{

    GameObject Tip;
    UILabel tips;

	// Use this for initialization
    void Awake()
    {
        LoadContent();
	}

    void LoadContent()
    {
        Tip = MMUIHelper.FindDeepChild(gameObject, "Tip").gameObject;
        tips = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_content");
    }

    public void SetTips(string tip)
    {
        tips.text = tip;
    }

    void OnPress(bool isPress)
    {
        if (isPress)
        {
            Tip.SetActive(true);
        }
        else
        {
            Tip.SetActive(false);
        }
    }
}
