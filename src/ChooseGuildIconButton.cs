/*
 * Sets this object's UISprite to one of eight badge sprites chosen by an id from 1 to 8, and
 * exposes the value-change listener methods.
 */
using UnityEngine;

public class ChooseGuildIconButton : MonoBehaviour, FensaVel.IValueChangeEventListener
{
    private UISprite thisicon;

    #region IValueChangeEventListener
    public void Register(FensaVel.IValueChangeEvent valueChangeEvent)
    {
        valueChangeEvent.ValueChangeEvent += this.UIResponceOnValueChange;
    }

    public void UnRegister(FensaVel.IValueChangeEvent valueChangeEvent)
    {
        valueChangeEvent.ValueChangeEvent -= this.UIResponceOnValueChange;
    }

    public void UIResponceOnValueChange(object oldValue, object newValue, string key)
    {
        if (gameObject.activeSelf)
        {

        }
    }
    #endregion
    void Awake()
    {
        // InitIcon writes through this cached sprite. Unity runs Awake during Instantiate when the
        // object is active, so a call made right after cloning finds the sprite already cached.
        thisicon = gameObject.GetComponent<UISprite>();
    }

    public void InitIcon(int ID)
    {
        // ID 3 selects "5.8_tb_3". An id outside 1–8 matches no case, so the sprite keeps the name
        // it had on the prefab.
        switch (ID)
        {
            case 1:
                thisicon.spriteName = "5.8_tb_1";
                break;
            case 2:
                thisicon.spriteName = "5.8_tb_2";
                break;
            case 3:
                thisicon.spriteName = "5.8_tb_3";
                break;
            case 4:
                thisicon.spriteName = "5.8_tb_4";
                break;
            case 5:
                thisicon.spriteName = "5.8_tb_5";
                break;
            case 6:
                thisicon.spriteName = "5.8_tb_6";
                break;
            case 7:
                thisicon.spriteName = "5.8_tb_7";
                break;
            case 8:
                thisicon.spriteName = "5.8_tb_8";
                break;
        }
    }
}
