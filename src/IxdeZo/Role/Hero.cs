using IxdeZo.Data;
using IxdeZo.Stage;

namespace IxdeZo.Role
{
    /// <summary>
    /// A hero on the field: the player's own, a friend in a secret stage, or a ghost (another
    /// player's hero walking through the map). The main hero leads; the others follow it.
    /// </summary>
    public class Hero : RoleCpt
    {
        public bool IsMainHero;
        public bool IsFriendHero;
        public bool IsGhostHero;

        public void SetMainHero()
        {
            IsMainHero = true;
            gameObject.tag = "Player";
        }

        public void SetFollowHero()
        {
            IsMainHero = false;
            gameObject.tag = "Untagged";
        }

        /// <summary>
        /// Ends the 30 s guild boss fight (or the hero's death in it): the damage is reported, the
        /// boss is taken away and the hero goes back to the stage.
        /// </summary>
        public void EndGuildBossFight()
        {
            Singleton<GuildDataManager>.Instance.EndGuildBossFight();
            IxdeZo.Utils.Singleton<StageShell>.Instance.ClearAllMonsters();
            StartAI();
        }
    }
}
