/*
 * Provides one row that explains where a genius can be obtained. SetThisGeniusSource stores the
 * genius and its source type and writes a matching label. Pressing the go button runs JumpTo,
 * which opens the window for that source and then closes the pet windows. Awake finds the children
 * and wires the button, so SetThisGeniusSource must only be called after Awake.
 */
using UnityEngine;

public class GeniusTipsItemUI : MonoBehaviour
{
    UILabel label_tips;
    GameObject btn_go;
    IxdeZo.Data.GeniusSourceType TheGeniusSource;
    IxdeZo.Data.GeniusInfo TheGenius;
    // Use this for initialization
    void Awake()
    {
        LoadContent();
        UIEventListener.Get(btn_go).onClick = JumpTo;
    }

    void LoadContent()
    {
        label_tips = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_tips");
        btn_go = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_go").gameObject;
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetThisGeniusSource(IxdeZo.Data.GeniusInfo genius, IxdeZo.Data.GeniusSourceType type)
    {
        TheGeniusSource = type;
        TheGenius = genius;
        // A source type other than these three leaves the label text unchanged.
        switch (type)
        {
            case IxdeZo.Data.GeniusSourceType.PrivilegeGift:
                label_tips.text = "特权——礼包赠送";
                break;
            case IxdeZo.Data.GeniusSourceType.Store:
                label_tips.text = "商城——天赋抽取";
                break;
            case IxdeZo.Data.GeniusSourceType.Stage:
                // This needs a stage whose ID equals the genius's FirstOccurStage. List.Find
                // returns null when none matches, and reading Name on null throws.
                label_tips.text = "关卡——" + IxdeZo.Data.StageManager.Instance.StageInfoList.Find(t => t.ID == genius.FirstOccurStage).Name;
                break;
        }
    }

    void JumpTo(GameObject btn)
    {
        switch (TheGeniusSource)
        {
            case IxdeZo.Data.GeniusSourceType.PrivilegeGift:
                FensaVel.UI.MMUIManager.Instance.OpenWindow("PrivilegePopup");
                break;
            case IxdeZo.Data.GeniusSourceType.Store:
                FensaVel.UI.MMUIManager.Instance.OpenWindow("StoreWindow",FensaVel.UI.MMUIHelper.Hash("Page","Genius"));
                break;
            case IxdeZo.Data.GeniusSourceType.Stage:
                // With CurMaxStage 40 and FirstOccurStage 45, the player sees a message and the
                // method returns before the pet windows are closed. With CurMaxStage 45 or higher,
                // the big map opens focused on that stage.
                if ((int)IxdeZo.User.Me.CurHero.CurMaxStage < TheGenius.FirstOccurStage)
                {
                    MessageHelper.ShowShortMessage("关卡尚未开启！");
                    return;
                }
                FensaVel.UI.MMUIManager.Instance.OpenWindow("BigMapWindow", FensaVel.UI.MMUIHelper.Hash("FocusID", TheGenius.FirstOccurStage, "Rush", 1));
                break;
        }
        
        // These closes run after every source, including unlisted ones; only the locked-stage
        // return skips them.
        FensaVel.UI.MMUIManager.Instance.CloseWindow("PetDetailPopup");
        FensaVel.UI.MMUIManager.Instance.CloseWindow("PetWindow");
    }
}
