using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>J5 stay connected: heartbeat, reconnect, resync.</summary>
    public sealed class ConnectionTests : GameTest
    {
        [Fact]
        public void ADroppedConnectionIsReopenedAndTheHeroResyncedWithTheNewDay()
        {
            using (var game = StartWithNewHero())
            {
                var hero = server.State.Heroes.Values.Single();
                GameServer.Session first;
                lock (server.State.Lock)
                {
                    first = hero.Session;
                }
                server.Events.DropConnection(hero);
                // A day passes while the link is dead; the resync after the reconnect brings its reset.
                var tomorrow = DateTime.Now.AddDays(1);
                server.State.Clock = () => tomorrow;
                // The guild list's request gets no answer: the spinner waits, then the client reconnects.
                game.Send("click btn_GuildMainWindow");
                game.WaitFor("WaitingObj");
                WaitForServer(game, () => hero.Session != null && hero.Session != first && hero.GameDay == GameServer.GameState.GameDayOf(tomorrow), "the hero back online and refreshed", 40);
                // The refresh reply's times: a day offline, paid as the offline bonus.
                Assert.Contains("label_time text=\"24小时0分钟\"", game.WaitFor("OfflineBonusPopup"));
                Assert.DoesNotContain("WaitingObj", game.Screen());
            }
        }

        [Fact]
        public void ARequestWaitingWhenTheLinkIsCutIsAnsweredAfterTheReconnect()
        {
            server.State.CreateGuild(OtherHero("会长"), "龙之谷", 1, "ReceiveAll", 0, "欢迎加入");
            using (var game = StartWithNewHero())
            {
                server.Events.CutConnection(MyHero());
                // The guild list's request is lost with the link: the spinner times out, a new link opens
                // and the request is sent again on it.
                game.Send("click btn_GuildMainWindow");
                game.WaitFor("龙之谷", 40);
            }
        }
    }
}
