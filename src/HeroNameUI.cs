/*
 * Shows a hero's name, current level and up to two badge sprites on NGUI widgets found under this
 * object. Awake caches the two labels and the two icon objects. RefreshName then hides both icons
 * and fills them in order from whichever of the reborn level and card type are positive.
 */
using UnityEngine;
using System.Collections.Generic;
using FensaVel.UI;

public class HeroNameUI : MonoBehaviour {

    //词条
    GameObject icon1;
    GameObject icon2;

    /// <summary>
    /// Holds icon1 then icon2, so badges fill those slots in that order.
    /// </summary>
    List<GameObject> icons = new List<GameObject>();

    protected UILabel label_name;
    protected UILabel label_level;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void Awake()
    {
        LoadContent();
    }

    protected virtual void LoadContent()
    {
        label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
        label_level = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_level");

        icon1 = MMUIHelper.FindDeepChild(gameObject, "icon1").gameObject;
        icon2 = MMUIHelper.FindDeepChild(gameObject, "icon2").gameObject;
        icons.Add(icon1);
        icons.Add(icon2);

      

        
    }

    public void RefreshName(string name, int rebornLevel, int cardType, int curLevel)
    {
        label_name.text = name;
        label_level.text = "Lv." + curLevel.ToString();

        //设置前置标签
        foreach (var item in icons)
        {
            // Both icons are hidden first so that a badge from an earlier call does not stay
            // visible when its value is now zero.
            item.SetActive(false);
        }
        List<string> icon_list = new List<string>();
        if (rebornLevel > 0)
        {
            icon_list.Add("ding_8_" + rebornLevel.ToString());
            Debug.Log(rebornLevel.ToString());
        }
        if (cardType > 0)
        {
            icon_list.Add("ding_10_" + cardType.ToString());
        }
        // At most two entries can be built, so icons[i] stays in range. For example, rebornLevel 0
        // and cardType 3 shows only icon1, with sprite "ding_10_3".
        for (int i = 0; i < icon_list.Count; i++)
        {
            icons[i].SetActive(true);
            icons[i].GetComponent<UISprite>().spriteName = icon_list[i];
        }
    }
}
