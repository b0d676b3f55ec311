/*
 * Public fields filled from one guild leaderboard JSON entry, matched by field name during
 * deserialization.
 */
namespace IxdeZo.Data
{
    public class GuildTotalPowerInfo
    {
        public int Rank;
        public int GuildId;
        public int GuildIcon;
        public string GuildName;
        public int GuildLevel;
        public int Power;
        public string GuildMember;
    }
}
