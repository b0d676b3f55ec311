// The stand-in game server: the team secret stage's teammate (chooseTeammate), a copy of a friend's hero.
using LitJson;

namespace GameServer
{
    public partial class GameEvents
    {
        void RegisterTeam()
        {
            Handlers["chooseTeammate"] = ChooseTeammate;
        }

        /// <summary>The friend's full hero (the client's TeamPlayerInfo.RefreshTeamData) with the friendship's likability.</summary>
        void ChooseTeammate(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "myUUID");
            var mate = state.FindHero(data["teammateUUID"]);
            FriendLink link = null;
            if (hero == null || mate == null || !hero.Friends.TryGetValue(mate.HeroUUID, out link))
            {
                var fail = Reply(false);
                fail["error"] = "只能选择好友组队";
                session.Send("chooseTeammate", fail);
                return;
            }
            var teammate = GameState.InvadeHeroData(mate);
            teammate["Likability"] = link.Likability;
            teammate["CardType"] = 0;
            teammate["Privilege"] = 0;
            var reply = Reply(true);
            reply["teammate"] = teammate;
            session.Send("chooseTeammate", reply);
        }
    }
}
