using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// One member of the player's guild ranked by guild boss damage (also the player's own row):
    /// rank or medal, head, name, level and damage.
    /// </summary>
    public class GuildBossDamagePRankItem : MonoBehaviour
    {
        GameObject sprite_honour;
        UILabel label_rank;
        UISprite headIcon;
        UILabel label_name;
        UILabel label_level;
        UILabel label_damage;

        void Awake()
        {
            LoadContent();
        }

        void LoadContent()
        {
            sprite_honour = MMUIHelper.FindDeepChild(gameObject, "sprite_honour").gameObject;
            label_rank = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rank");
            headIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "headIcon");
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            label_level = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_level");
            label_damage = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_damage");
        }

        /// <summary>
        /// damageRank is set by the popup after it sorts the members by damage.
        /// </summary>
        public void RefreshUI(GuildMemberInfo member)
        {
            headIcon.spriteName = HeroUIUtil.GetHeroHeadIconName(member.HeroType);
            label_name.text = member.UserHeroName;
            label_level.text = "Lv" + member.CurLevel;
            label_damage.text = "伤害： " + MMUIHelper.GetSNDisplay(member.GuildBossDamage);
            label_rank.text = member.damageRank.ToString();
            // Ranks 1 to 3 show a medal sprite named by rank instead of the number.
            if (member.damageRank <= 3)
            {
                label_rank.gameObject.SetActive(false);
                sprite_honour.SetActive(true);
                sprite_honour.GetComponent<UISprite>().spriteName = "5.5_2_" + member.damageRank;
            }
            else
            {
                label_rank.gameObject.SetActive(true);
                sprite_honour.SetActive(false);
            }
        }
    }
}
