/*
 * Popup that shows one guild member's hero details and six talent slots, plus the management
 * buttons that the viewing player's own rank allows. LoadContent finds the labels, sprites and
 * buttons by name; OnInitialize then wires the button clicks and subscribes to
 * UserDataEventManager. The popup is filled when a "memberPopup" value-change event arrives
 * carrying a GuildMemberInfo, which InitPopup stores in thisMember for the click handlers. Leader
 * transfer and kicking first open a NormalMessagePopup confirmation whose yes-action calls
 * GuildDataManager, while promote and demote are sent at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuildMemberInfoPopupUI : FensaVel.UI.MMUIBaseWindow,FensaVel.IValueChangeEventListener
{
    /// <summary>
    /// Instantiated six times on the first InitPopup to build the talent row.
    /// </summary>
    public GameObject GeniusBlockPrefeb;

    private GameObject closeBtn;
    private  GameObject changeLeaderBtn;
    private GameObject changeAuthorBtn;
    private GameObject kickBtn;

    private GameObject geniusParent;

    private UISprite headIcon;
    private UISprite headLine;
    private UILabel nameLabel;
    private UILabel lvlLabel;
    private UILabel heroTypeLabel;
    private UILabel powerLabel;

    private IxdeZo.Data.GuildMemberInfo thisMember;

    /// <summary>
    /// Holds the six talent blocks. It stays empty until the first InitPopup and is then reused for
    /// every later member.
    /// </summary>
    List<GameObject> geniusBlockList = new List<GameObject>();

    /// <summary>
    /// Relies on LoadContent having run first, because the click hooks use the button fields it
    /// sets.
    /// </summary>
    public override void OnInitialize()
    {
        base.OnInitialize ();
        Register (IxdeZo.Data.UserDataEventManager.Instance);
        geniusBlockList.Clear ();

        UIEventListener.Get (closeBtn).onClick = OnCloseButtonClick;
        UIEventListener.Get (changeLeaderBtn).onClick = OnChangeLeaderButtonClick;
        UIEventListener.Get (changeAuthorBtn).onClick = OnChangeAuthorButtonClick;
        UIEventListener.Get (kickBtn).onClick = OnKickButtonClick;
        
    }
    public override void OnWindowOpen (Hashtable hash, FensaVel.UI.MMUIWindowInfo windowInfoData)
    {
        base.OnWindowOpen (hash, windowInfoData);
    }
    
    public override void LoadContent ()
    {
        headIcon = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "headIcon").gameObject.GetComponent<UISprite> ();
        nameLabel = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "label_name").gameObject.GetComponent<UILabel> ();
        lvlLabel = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "label_level").gameObject.GetComponent<UILabel> ();
        heroTypeLabel = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "label_heroType").gameObject.GetComponent<UILabel> ();
        powerLabel = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "label_power").gameObject.GetComponent<UILabel> ();

        closeBtn = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "btn_close").gameObject;
        changeLeaderBtn = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "btn_changeLeader").gameObject;
        changeAuthorBtn = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "btn_changeAuthor").gameObject;
        kickBtn = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "btn_kick").gameObject;

        geniusParent = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "talentColumn").gameObject;
        headLine = FensaVel.UI.MMUIHelper.FindDeepChild (this.gameObject, "headLine").gameObject.GetComponent<UISprite> ();
    }
    #region IValueChangeEventListener implementation

    public void Register (FensaVel.IValueChangeEvent valueChangeEvent)
    {
        valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
    }

    public void UnRegister (FensaVel.IValueChangeEvent valueChangeEvent)
    {
        valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
    }

    public void UIResponceOnValueChange (object oldValue, object newValue, string key)
    {
        // Events are ignored while the popup's object is inactive, so the window must be open
        // before the event is raised. newValue is cast with as, so a value of another type reaches
        // InitPopup as null.
        if (gameObject.activeSelf) {
            if(key == "memberPopup"){
                InitPopup(newValue as IxdeZo.Data.GuildMemberInfo);
            }
        }
    }
    #endregion

    private void OnCloseButtonClick( GameObject btn ){
        FensaVel.UI.MMUIManager.Instance.CloseWindow ("GuildMemberInfoPopup");
    }

    private void OnChangeLeaderButtonClick( GameObject btn ){
        // The transfer is sent only if the player confirms. The delegate reads thisMember when it
        // runs, so it targets whichever member the popup shows at that moment.
        System.Action act = delegate() {
            IxdeZo.Data.GuildDataManager.Instance.ChangeLeader(thisMember.HeroUUID);
        };
        string content = "确认要将公会会长移交吗？";
        FensaVel.UI.MMUIManager.Instance.OpenWindow ("NormalMessagePopup", FensaVel.UI.MMUIHelper.Hash("content",content, "action_yes", act));
        return;
    }
    private void OnChangeAuthorButtonClick( GameObject btn ){
        // The action is chosen from the button's current label text, which InitPopup sets. The
        // promote text sends ImproveMember, and any other text sends DemoteMember.
        if(btn.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text == "提升"){
            IxdeZo.Data.GuildDataManager.Instance.ImproveMember(thisMember.HeroUUID);
        }else{
            IxdeZo.Data.GuildDataManager.Instance.DemoteMember(thisMember.HeroUUID);
        }
    }
    private void OnKickButtonClick( GameObject btn ){
        // A leader can never be kicked, and a vice leader only by the leader. These checks match
        // the button visibility set in InitPopup.
        if (thisMember.MemberAuthor == IxdeZo.Data.GuildAuthor.Leader) {
            MessageHelper.ShowShortMessage ("权限不足");
            return;
        }
        if (thisMember.MemberAuthor == IxdeZo.Data.GuildAuthor.ViceLeader){
            if(IxdeZo.Data.GuildDataManager.Instance.MyCurrentGuildStatus.MyAuthor != IxdeZo.Data.GuildAuthor.Leader){
                MessageHelper.ShowShortMessage ("权限不足");
                return;
            }
        }
        System.Action act = delegate() {
            IxdeZo.Data.GuildDataManager.Instance.KickMember(thisMember.HeroUUID);
        };
        string content = "确认要将该名玩家踢出公会吗？";
        FensaVel.UI.MMUIManager.Instance.OpenWindow ("NormalMessagePopup", FensaVel.UI.MMUIHelper.Hash("content",content, "action_yes", act));

        return;
    }

    public void InitPopup(IxdeZo.Data.GuildMemberInfo data){
        thisMember = data;
        
        // Only the four listed hero types set the head icon; any other type keeps the previous
        // member's icon.
        switch (data.HeroType)
        {
            case IxdeZo.Data.HeroType.Archer:
                headIcon.spriteName = "ding_2_3";
                break;
            case IxdeZo.Data.HeroType.Warrior:
                headIcon.spriteName = "ding_2_2";
                break;
            case IxdeZo.Data.HeroType.Mage:
                headIcon.spriteName = "ding_2_4";
                break;
            case IxdeZo.Data.HeroType.Knight:
                headIcon.spriteName = "ding_2_1";
                break;
        };
        heroTypeLabel.text = "职业: " + IxdeZo.UI.HeroUIUtil.GetHeroTypeDes (data.HeroType, data.UpgradeLevel);
        nameLabel.text = data.UserHeroName;
        lvlLabel.text = "Lv" + data.CurLevel.ToString();
        powerLabel.text = "战力：" + data.FightPower.ToString();

        headLine.spriteName = IxdeZo.UI.HeroUIUtil.GetHeadFrameSpriteName (data.UpgradeLevel);



        // Blocks are created once and reused on later calls. Each is parented under the talent
        // column and placed 94 units apart starting at x 325, so block 0 sits at 325 and block 5
        // at 795, all at y 257.
        if (geniusBlockList.Count == 0) {
            for (int i = 0; i < 6; i++) {
                GameObject geniusBlock = (GameObject)GameObject.Instantiate( GeniusBlockPrefeb );
                geniusBlock.transform.parent = geniusParent.transform;
                geniusBlock.transform.localScale = new Vector3( 1f,1f,1f);
                geniusBlock.transform.localPosition = new Vector3( 325 + i*94,257,0);
                geniusBlockList.Add(geniusBlock);
            }
        }
        for (int i = 0; i < 6; i++) {
            // GeniusSlotInfo is read with keys 1 to 6, so block i shows slot i+1. A null slot
            // shows a locked block instead.
            if(data.GeniusSlotInfo[i+1] != null){
                geniusBlockList[i].GetComponent<IxdeZo.UI.GeniusBlockUI>().InitializeGeniusBlock(data.GeniusSlotInfo[i+1]);
            }else{
                geniusBlockList[i].GetComponent<IxdeZo.UI.GeniusBlockUI>().InitializeLockBlock();
            }
        }

        // Each button is hidden first and then shown only if allowed, so a reused popup never
        // keeps a button from an earlier member.
        changeLeaderBtn.SetActive (false);
        if (IxdeZo.Data.GuildDataManager.Instance.MyCurrentGuildStatus.MyAuthor == IxdeZo.Data.GuildAuthor.Leader) {
            changeLeaderBtn.SetActive (true);
        }

        kickBtn.SetActive (false);
        // Leaders and vice leaders see the kick button, except when the member shown is the
        // leader.
        if (IxdeZo.Data.GuildDataManager.Instance.MyCurrentGuildStatus.MyAuthor == IxdeZo.Data.GuildAuthor.Leader || IxdeZo.Data.GuildDataManager.Instance.MyCurrentGuildStatus.MyAuthor == IxdeZo.Data.GuildAuthor.ViceLeader) {
            kickBtn.SetActive (true);

            if( thisMember.MemberAuthor == IxdeZo.Data.GuildAuthor.Leader ){
                kickBtn.SetActive (false);
            }
        }

        changeAuthorBtn.SetActive (false);
        // Only a leader may change ranks. A vice leader gets the demote label, a plain member gets
        // the promote label, and the leader's own entry shows no button. OnChangeAuthorButtonClick
        // reads this label text back to decide which request to send.
        if (IxdeZo.Data.GuildDataManager.Instance.MyCurrentGuildStatus.MyAuthor == IxdeZo.Data.GuildAuthor.Leader) {
            if (thisMember.MemberAuthor == IxdeZo.Data.GuildAuthor.Leader) {

            }else if(thisMember.MemberAuthor == IxdeZo.Data.GuildAuthor.ViceLeader){
                changeAuthorBtn.SetActive (true);
                changeAuthorBtn.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = "降职";
            }else{
                changeAuthorBtn.SetActive (true);
                changeAuthorBtn.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = "提升";
            }
        }
    }





}
