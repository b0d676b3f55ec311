/*
 * Fills a genius icon widget's sprite, frame sprite and name label from a GeniusInfo.
 */
using FensaVel.UI;
using UnityEngine;
using IxdeZo.Data;

/// <summary>
/// 天赋图标的ui
/// </summary>
public class heroInfoGeniusItem : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}

    public void RefreshUI(GeniusInfo genius)
    {
        //assign icon picture

        GetComponent<UISprite>().spriteName = GeniusUIUtil.GetGeniusIconSprite(genius);
        MMUIHelper.FindDeepChild<UISprite>(gameObject, "frame").spriteName = GeniusUIUtil.GetGeniusFrameSprite(genius);

        //assign name label
        var label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");

        // Puts the name on the first line and the level followed by the localized "lv" text on the
        // second line.
        label_name.text = MMUIHelper.BuildString(genius.Name, "\r\n", genius.CurrentLevel, Localization.Get("lv"));
    }
}
