using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// One boss of the guild boss window: its name and level, the fraction of HP the guild has
    /// left it, and the challenge button. A defeated boss shows its mark instead of the button.
    /// </summary>
    public class GuildBossBarUI : MonoBehaviour
    {
        UILabel label_name;
        UISprite hpFill;
        UILabel label_hp;
        GameObject defeated;
        GameObject btn_fight;

        GuildBossSimpleData thisBoss;

        void Awake()
        {
            LoadContent();
            UIEventListener.Get(btn_fight).onClick = Fight;
        }

        void LoadContent()
        {
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            hpFill = MMUIHelper.FindDeepChild<UISprite>(gameObject, "hpFill");
            label_hp = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_hp");
            defeated = MMUIHelper.FindDeepChild(gameObject, "defeated").gameObject;
            btn_fight = MMUIHelper.FindDeepChild(gameObject, "btn_fight").gameObject;
        }

        public void InitBar(GuildBossSimpleData boss)
        {
            thisBoss = boss;
            GuildBossInfo info = GetBossInfo();
            // The name comes from the monster table; GetGuildBoss is not used here because it
            // changes the shared monster template.
            MonsterInfo monster = Singleton<MonsterManager>.Instance.MonsterList.Find(m => m.ID == info.BOSSID);
            label_name.text = MMUIHelper.BuildString(monster.ShowName, "  Lv", info.BOSSLevel);
            // HPRemain is the fraction left, e.g. 0.375 fills three eighths and reads "37.5%".
            hpFill.fillAmount = thisBoss.HPRemain;
            label_hp.text = (thisBoss.HPRemain * 100).ToString("0.#") + "%";
            defeated.SetActive(thisBoss.IsDefeated);
            btn_fight.SetActive(!thisBoss.IsDefeated);
        }

        /// <summary>
        /// The boss's BossID is the LevelID of its table row.
        /// </summary>
        GuildBossInfo GetBossInfo()
        {
            return Singleton<GuildDataManager>.Instance.AllGuildBossInfoList.Find(b => b.LevelID == thisBoss.BossID);
        }

        /// <summary>
        /// The fight starts when the server grants it ("guildBossFightStart"), which then closes
        /// this window and opens the fight window.
        /// </summary>
        void Fight(GameObject button)
        {
            GuildBossModuleInfo bossInfo = Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.BossInfo;
            if (!bossInfo.IsGuildBossFightAvailable)
            {
                MessageHelper.ShowShortMessage("现在不能挑战公会BOSS");
                return;
            }
            if (bossInfo.ChallengeChanceRemain <= 0)
            {
                MessageHelper.ShowShortMessage("今日挑战次数已用完");
                return;
            }
            Singleton<GuildDataManager>.Instance.CurSelectGuildBoss = GetBossInfo();
            Singleton<GuildDataManager>.Instance.StartGuildBossFight(thisBoss.BossID);
        }
    }
}
