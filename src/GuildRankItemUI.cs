/*
 * Shows one guild's row in a guild ranking list: name, power, level, member count, rank and icon.
 * Awake caches the child widgets by name. SetThisGuild then stores the guild, fills the text
 * labels and calls RefreshUI, which sets the icon sprite and chooses between a numeric rank label
 * and a medal sprite. SetThisGuild relies on Awake having run first, since the widget fields are
 * empty until then.
 */
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

public class GuildRankItemUI : MonoBehaviour
{
    protected GameObject sprite_honour;
    private UILabel label_rank;
    private UILabel label_guildMem;
    private UISprite guildIcon;
    private UILabel label_name;
    private UILabel label_level;
    private UILabel label_power;
    private GuildTotalPowerInfo thisGuild;

    /// <summary>
    /// Wraps one guild record so a looping list can hand it to a row.
    /// </summary>
    public class GuildInfoData : LoopItemData
    {
        public GuildTotalPowerInfo ThisGuildInfo;

        public GuildInfoData(GuildTotalPowerInfo guild)
        {
            ThisGuildInfo = guild;
        }
    }
    // Use this for initialization
    protected void Awake()
    {
        LoadContent();
    }
    void LoadContent()
    {
        sprite_honour = MMUIHelper.FindDeepChild(gameObject, "sprite_honour").gameObject;
        label_rank = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rank");
        label_guildMem = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_guildMem");
        guildIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "guildIcon");
        label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
        label_level = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_level");
        label_power = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_power");
    }
    

    public void SetThisGuild(GuildTotalPowerInfo guild)
    {
        thisGuild = guild;

        label_name.text = thisGuild.GuildName;
        label_power.text = "战力： "+ thisGuild.Power;
        label_level.text = "Lv"+ thisGuild.GuildLevel;
        label_guildMem.text = "成员： "+ thisGuild.GuildMember; 
        label_rank.text = thisGuild.Rank.ToString();
        RefreshUI();
    }

    void RefreshUI()
    {
        guildIcon.spriteName="5.8_tb_"+ thisGuild.GuildIcon;

        // Ranks 1 to 3 hide the numeric label and show a sprite whose name ends in the rank, so
        // rank 2 gives "5.5_2_2". Rank 0, negative ranks and ranks from 4 upward keep the number.
        if (thisGuild.Rank <= 3&& thisGuild.Rank>0)
        {
            label_rank.gameObject.SetActive(false);
            sprite_honour.gameObject.SetActive(true);
            sprite_honour.GetComponent<UISprite>().spriteName = "5.5_2_"+thisGuild.Rank;
        }
        else
        {
            label_rank.gameObject.SetActive(true);
            sprite_honour.gameObject.SetActive(false);
        }


    }

}
