/*
 * Fills a popup from a PvpSimpleInfo passed under "Hero" in the open hash. The player card
 * component takes the whole record, and three labels show rank, farthest stage and guild.
 * OnWindowOpen fills the widgets that LoadContent looked up by name, and it does so on every open,
 * so one instance serves each player shown in turn.
 */
using System.Collections;
using UnityEngine;
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// Popup with another player's card, arena rank, farthest stage and guild, opened by
    /// FriendsManager on the getSimpleInfo reply with the player under "Hero".
    /// </summary>
    public class CommonHeroInfoPopup : MMUIBaseWindow
    {
        PlayerInfoItem playerInfo;
        UILabel label_pvpRank;
        UILabel label_maxStage;
        UILabel label_guild;
        GameObject btn_close;

        public override void LoadContent()
        {
            playerInfo = MMUIHelper.FindDeepChild<PlayerInfoItem>(gameObject, "playerInfo");
            label_pvpRank = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_pvpRank");
            label_maxStage = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_maxStage");
            label_guild = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_guild");
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            // The close handler names the window by its literal key rather than through
            // WindowInfo.WindowKeyName.
            UIEventListener.Get(btn_close).onClick = go => Singleton<MMUIManager>.Instance.CloseWindow("CommonHeroInfoPopup");
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            PvpSimpleInfo hero = hash["Hero"] as PvpSimpleInfo;
            playerInfo.SetHeroInfo(hero);
            label_pvpRank.text = "竞技场排名: " + hero.CurrentPvpRank;
            label_maxStage.text = "最远关卡: " + hero.CurMaxStage;
            // The guild name is shown only when MySimpleGuildData reports the player in a guild;
            // otherwise the label reads 无.
            label_guild.text = "公会: " + (hero.MySimpleGuildData.IsInGuild ? hero.MySimpleGuildData.GuildName : "无");
        }
    }
}
