/*
 * Fills one row of a guild listing from a GuildShowData and lets the player ask to join that
 * guild. Awake finds the child labels, the icon sprite and the join button by name, and hooks the
 * button's click. InitGuildInfoShowBar writes the data into those widgets and keeps it, so the
 * click handler can pass its GuildID to GuildDataManager. The value-change listener methods
 * subscribe to an event but take no action on it.
 */
using UnityEngine;

public class GuildInfoShowBarUI : MonoBehaviour,FensaVel.IValueChangeEventListener {

    UILabel MemberCountLabel;
    UISprite GuildIcon;
    UILabel GuildName;
    UILabel GuildLevel;
    UILabel GuildRank;
    UILabel GuildTotalPower;
    UILabel GuildJoinDemand;
    GameObject JoinButton;

    /// <summary>
    /// Set only at the end of InitGuildInfoShowBar, and the join click reads its GuildID, so the
    /// bar must be initialised before the button can be used.
    /// </summary>
    IxdeZo.Data.GuildShowData thisGuildshowdata;

    /// <summary>
    /// Children are looked up by exact object name, so renaming any of these objects in the prefab
    /// breaks the binding.
    /// </summary>
    private void Awake(){
        MemberCountLabel = FensaVel.UI.MMUIHelper.FindDeepChild(this.gameObject,"membercount").gameObject.GetComponent<UILabel>();
        GuildIcon = FensaVel.UI.MMUIHelper.FindDeepChild(this.gameObject,"guildIcon").gameObject.GetComponent<UISprite>();
        GuildName = FensaVel.UI.MMUIHelper.FindDeepChild(this.gameObject,"guildName").gameObject.GetComponent<UILabel>();
        GuildLevel = FensaVel.UI.MMUIHelper.FindDeepChild(this.gameObject,"guildLevel").gameObject.GetComponent<UILabel>();
        GuildRank = FensaVel.UI.MMUIHelper.FindDeepChild(this.gameObject,"guildRank").gameObject.GetComponent<UILabel>();
        GuildTotalPower = FensaVel.UI.MMUIHelper.FindDeepChild(this.gameObject,"guildTotalpower").gameObject.GetComponent<UILabel>();
        GuildJoinDemand = FensaVel.UI.MMUIHelper.FindDeepChild(this.gameObject,"joinDemand").gameObject.GetComponent<UILabel>();
        JoinButton = FensaVel.UI.MMUIHelper.FindDeepChild(this.gameObject,"btn_join").gameObject;

        UIEventListener.Get(JoinButton).onClick = OnJoinButtonClick;
    }


    public void Register(FensaVel.IValueChangeEvent valueChangeEvent)  
    {  
        valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;  
    }  
    public  void UnRegister(FensaVel.IValueChangeEvent valueChangeEvent)  
    {  
        valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;  

    } 
    public  void UIResponceOnValueChange(object oldValue,object newValue,string key)  
    {  
        if(this.gameObject.activeSelf) {
           
        }
    } 

    private  void OnJoinButtonClick(GameObject btn){
        IxdeZo.Data.GuildDataManager.Instance.AskToJoinGuild(thisGuildshowdata.GuildID);
    }

    public void InitGuildInfoShowBar(IxdeZo.Data.GuildShowData showdata){
        // Shows current over maximum members; for example, 12 and 30 give "12/30".
        MemberCountLabel.text = showdata.CurMemberCount.ToString() + "/" + showdata.CurMaxMember.ToString();

        // Only icon IDs 1 to 8 change the sprite. Any other ID leaves the sprite the bar already
        // had, which on a reused bar is the previous guild's icon.
        switch(showdata.GuildIconID){
            case 1:GuildIcon.spriteName = "5.8_tb_1";
                break;
            case 2:GuildIcon.spriteName = "5.8_tb_2";
                break;
            case 3:GuildIcon.spriteName = "5.8_tb_3";
                break;
            case 4:GuildIcon.spriteName = "5.8_tb_4";
                break;
            case 5:GuildIcon.spriteName = "5.8_tb_5";
                break;
            case 6:GuildIcon.spriteName = "5.8_tb_6";
                break;
            case 7:GuildIcon.spriteName = "5.8_tb_7";
                break;
            case 8:GuildIcon.spriteName = "5.8_tb_8";
                break;
        }
        GuildName.text = showdata.GuildName;
        GuildLevel.text = showdata.GuildLevel.ToString();
        GuildRank.text = showdata.GuildRank.ToString();
        GuildTotalPower.text = showdata.GuildTotalPower.ToString();
        // Only these three entry terms set the demand text; any other value leaves the previous
        // text in place. For NeedPower the required power number is shown as given, inside fixed
        // text.
        if(showdata.EntryTerm == IxdeZo.Data.TermsOfEntry.NeedPower){
            GuildJoinDemand.text = "战力达到" + showdata.EntryPowerNeeded.ToString() + "万";
        }else if(showdata.EntryTerm == IxdeZo.Data.TermsOfEntry.ReceiveAll){
            GuildJoinDemand.text = "无";
        }else if(showdata.EntryTerm == IxdeZo.Data.TermsOfEntry.ReceiveNone){
            GuildJoinDemand.text = "不接受加入";
        }

        // Stored last, after every widget has been written, for use by OnJoinButtonClick.
        thisGuildshowdata = showdata;
    }


}
