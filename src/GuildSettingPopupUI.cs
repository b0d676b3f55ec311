/*
 * Edits the current guild's badge, entry rule, required power and description. On open, RefreshUI
 * copies the guild's stored values into the widgets. Badge picks then arrive as value-change
 * events, and the three option buttons work as a single-choice group that sets curEntryMode. The
 * save button checks the inputs, passes curBadgeID, curEntryMode, the parsed power and the
 * description to GuildDataManager, and closes the window.
 */
using System.Collections;
using IxdeZo.Data;
using IxdeZo.UI;
using FensaVel;
using FensaVel.UI;
using UnityEngine;

public class GuildSettingPopupUI : MMUIBaseWindow,IValueChangeEventListener
{
    /// <summary>
    /// This is the badge number sent on save. RefreshUI overwrites it from the guild data, and the
    /// ChooseAnGuildIcon event can change it; values 1 to 8 are the ones matched to sprites.
    /// </summary>
    int curBadgeID = 1;
    UISprite guildBadgeIcon;
    UIInput guildDesInput;
    UIInput guildPowerNeedInput;
    UILabel nameLabel;

    GameObject btn_ScanBadge;
    GameObject btn_acceptAll;
    GameObject btn_acceptNone;
    GameObject btn_needPower;

    GameObject btn_saveSetting;
    GameObject btn_close;
    /// <summary>
    /// This is the entry rule sent on save, and only the SetToggle methods assign it. If the stored
    /// rule matches none of RefreshUI's cases, it keeps whatever value it held before.
    /// </summary>
    public TermsOfEntry curEntryMode;

    public override void OnInitialize()
    {
        base.OnInitialize();
        // Subscribing here lets ChooseAnGuildIcon changes reach UIResponceOnValueChange. The
        // button bindings below use the objects LoadContent looked up, so those fields must be
        // filled before this runs.
        Register(UserDataEventManager.Instance);
        UIEventListener.Get(btn_ScanBadge).onClick = OnChooseBadgeBtnClick;
        UIEventListener.Get(btn_acceptAll).onClick = SetToggleA;
        UIEventListener.Get(btn_acceptNone).onClick = SetToggleB;
        UIEventListener.Get(btn_needPower).onClick = SetToggleC;
        UIEventListener.Get(btn_saveSetting).onClick = OnSaveSettingBtnClick;
        UIEventListener.Get(btn_close).onClick = OnCloseButtonClick;

    }

    public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
    {
        base.OnWindowOpen(hash, windowInfoData);
        // The guild data is re-read on every open, so edits left unsaved at the last close are
        // replaced by the stored values.
        RefreshUI();
    }
    
    /// <summary>
    /// Every widget is found by child name below this window. Each of the three option objects must
    /// contain a child named tik, because the SetToggle methods look it up.
    /// </summary>
    public override void LoadContent()
    {
        guildBadgeIcon = MMUIHelper.FindDeepChild(gameObject, "badgeIcon").gameObject.GetComponent<UISprite>();
        guildDesInput = MMUIHelper.FindDeepChild(gameObject, "inputDes").gameObject.GetComponent<UIInput>();
        guildPowerNeedInput = MMUIHelper.FindDeepChild(gameObject, "needpowerinput").gameObject.GetComponent<UIInput>();
        nameLabel = MMUIHelper.FindDeepChild(gameObject, "nameLabel").gameObject.GetComponent<UILabel>();
        btn_ScanBadge = MMUIHelper.FindDeepChild(gameObject, "btn_chooseBadge").gameObject;
        btn_acceptAll = MMUIHelper.FindDeepChild(gameObject, "option1").gameObject;
        btn_acceptNone = MMUIHelper.FindDeepChild(gameObject, "option2").gameObject;
        btn_needPower = MMUIHelper.FindDeepChild(gameObject, "option3").gameObject;

        btn_saveSetting = MMUIHelper.FindDeepChild(gameObject, "btn_save").gameObject;
        btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
    }

    public void Register(IValueChangeEvent valueChangeEvent)
    {
        valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;

    }

    public void UnRegister(IValueChangeEvent valueChangeEvent)
    {
        valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;

    }

    public void UIResponceOnValueChange(object oldValue, object newValue, string key)
    {

        // Events are ignored while the window object is inactive, so a badge picked then is not
        // applied here.
        if (gameObject.activeSelf)
        {
            switch (key)
            {
                case "ChooseAnGuildIcon":
                    // The sprite name is applied first and then mapped back to a number: for
                    // example, 5.8_tb_3 gives curBadgeID 3. A name outside the eight listed still
                    // changes the icon but leaves curBadgeID at its previous value.
                    guildBadgeIcon.spriteName = newValue.ToString();
                    switch (newValue.ToString())
                    {
                        case "5.8_tb_1":
                            curBadgeID = 1;
                            break;
                        case "5.8_tb_2":
                            curBadgeID = 2;
                            break;
                        case "5.8_tb_3":
                            curBadgeID = 3;
                            break;
                        case "5.8_tb_4":
                            curBadgeID = 4;
                            break;
                        case "5.8_tb_5":
                            curBadgeID = 5;
                            break;
                        case "5.8_tb_6":
                            curBadgeID = 6;
                            break;
                        case "5.8_tb_7":
                            curBadgeID = 7;
                            break;
                        case "5.8_tb_8":
                            curBadgeID = 8;
                            break;
                    }
                    break;


            }
        }
    }
    void OnCloseButtonClick(GameObject btn)
    {
        MMUIManager.Instance.CloseWindow("GuildSettingPopup");
    }

    /// <summary>
    /// SetToggleA, B and C form a single-choice group. Each shows the tik mark on its own option,
    /// hides it on the other two and sets curEntryMode. None of them reads the object argument,
    /// which is why RefreshUI can call them with the window object.
    /// </summary>
    void SetToggleA(GameObject btn)
    {
        btn_acceptAll.transform.FindChild("tik").gameObject.SetActive(true);
        btn_acceptNone.transform.FindChild("tik").gameObject.SetActive(false);
        btn_needPower.transform.FindChild("tik").gameObject.SetActive(false);
        curEntryMode = TermsOfEntry.ReceiveAll;
    }
    void SetToggleB(GameObject btn)
    {
        btn_acceptAll.transform.FindChild("tik").gameObject.SetActive(false);
        btn_acceptNone.transform.FindChild("tik").gameObject.SetActive(true);
        btn_needPower.transform.FindChild("tik").gameObject.SetActive(false);
        curEntryMode = TermsOfEntry.ReceiveNone;
    }
    void SetToggleC(GameObject btn)
    {
        btn_acceptAll.transform.FindChild("tik").gameObject.SetActive(false);
        btn_acceptNone.transform.FindChild("tik").gameObject.SetActive(false);
        btn_needPower.transform.FindChild("tik").gameObject.SetActive(true);
        curEntryMode = TermsOfEntry.NeedPower;
    }
    void OnSaveSettingBtnClick(GameObject btn)
    {
        string newDes = guildDesInput.label.text;
        TermsOfEntry newEntry = curEntryMode;
        // int.TryParse rejects empty or non-numeric text, and values outside the int range, so
        // the save stops with a message before anything is sent.
        int newNeedpower;
        if (!int.TryParse(guildPowerNeedInput.label.text, out newNeedpower))
        {
            MessageHelper.ShowShortMessage(new string[] { "请输入有效的战力数值" });
            return;
        }
        // The description is checked against the forbidden words only after the number parses.
        // Either failure shows a short message and returns with the window still open and nothing
        // sent.
        if (Singleton<RandomNameManager>.Instance.IsNameContainForbiddenWord(newDes))
        {
            MessageHelper.ShowShortMessage(new string[] { "公会简介不能包含敏感字符哟" });
            return;
        }
        Singleton<GuildDataManager>.Instance.ChangeGuildSetting(curBadgeID, newEntry, newNeedpower, newDes);
        MMUIManager.Instance.CloseWindow("GuildSettingPopup");
    }
	void OnChooseBadgeBtnClick(GameObject btn)
    {
        // This only opens the picker. Outside RefreshUI, curBadgeID changes solely through the
        // ChooseAnGuildIcon key in UIResponceOnValueChange, and only while this window is active.
        MMUIManager.Instance.OpenWindow("ChooseGuildBadgePopup");
    }
    void RefreshUI()
    {
        // curBadgeID takes the stored icon id as it is, even outside 1 to 8. In that case the
        // switch below sets no sprite and the icon keeps its last sprite.
        curBadgeID =GuildDataManager.Instance.MyCurrentGuildStatus.BasicGuildData.GuildIconID;
        switch (GuildDataManager.Instance.MyCurrentGuildStatus.BasicGuildData.GuildIconID)
        {
            case 1:
                guildBadgeIcon.spriteName = "5.8_tb_1";
                break;
            case 2:
                guildBadgeIcon.spriteName = "5.8_tb_2";

                break;

            case 3:
                guildBadgeIcon.spriteName = "5.8_tb_3";
                break;

            case 4:
                guildBadgeIcon.spriteName = "5.8_tb_4";
                break;

            case 5:
                guildBadgeIcon.spriteName = "5.8_tb_5";
                break;

            case 6:
                guildBadgeIcon.spriteName = "5.8_tb_6";
                break;

            case 7:
                guildBadgeIcon.spriteName = "5.8_tb_7";
                break;

            case 8:
                guildBadgeIcon.spriteName = "5.8_tb_8";
                break;
        }
        nameLabel.text = Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.BasicGuildData.GuildName;
        // These are the same labels OnSaveSettingBtnClick reads back, so saving without edits
        // resends the stored power and description.
        guildPowerNeedInput.label.text = GuildDataManager.Instance.MyCurrentGuildStatus.BasicGuildData.EntryPowerNeeded.ToString();
        guildDesInput.label.text =GuildDataManager.Instance.MyCurrentGuildStatus.GuildDes.ToString();
        // Choosing through the SetToggle methods keeps the tik marks and curEntryMode in step. An
        // unlisted rule leaves both as they were.
        switch (GuildDataManager.Instance.MyCurrentGuildStatus.BasicGuildData.EntryTerm)
        {
            default:
                break;
            case TermsOfEntry.NeedPower:
                SetToggleC(gameObject);
                break;
            case TermsOfEntry.ReceiveAll:
                SetToggleA(gameObject);
                break;
            case TermsOfEntry.ReceiveNone:
                SetToggleB(gameObject);
            break;
        }
    }
    
}
