using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>J14 the PvP arena; J11 dungeons and artifacts; J49 leaderboards.</summary>
    public sealed class ArenaTests : GameTest
    {
        /// <summary>A hero past stage 1 (the PVP module) at rank 4 under three rivals.</summary>
        GameProcess StartInArena(out GameServer.Hero hero, out GameServer.Hero[] rivals)
        {
            GameServer.Hero me = null;
            var game = StartWithSavedHero(h =>
            {
                me = h;
                Seed(h, "heroCommonData", "CurMaxStage", 2);
                foreach (var attribute in new[] { "Strength", "Agility", "Stamina" })
                    Seed(h, "heroAttriData", attribute, 300);
            });
            hero = me;
            lock (server.State.Lock)
            {
                bool isRegister;
                var account = server.State.FindOrCreateAccount("rivals", out isRegister);
                rivals = new[] { "Rival1", "Rival2", "Rival3" }.Select((name, i) => server.State.CreateHero(account, "Warrior", name, (i + 1).ToString())).ToArray();
                for (int i = 0; i < rivals.Length; i++)
                    rivals[i].CurrentPvpRank = rivals[i].TopPvpRank = i + 1;
                me.CurrentPvpRank = me.TopPvpRank = 4;
            }
            return game;
        }

        [Fact]
        public void BeatingABetterRankedRivalSwapsRanksAndShowsTheRecord()
        {
            GameServer.Hero hero;
            GameServer.Hero[] rivals;
            using (var game = StartInArena(out hero, out rivals))
            {
                game.Send("click btn_PvpWindow");
                var screen = game.WaitFor("playerInfoItem3");
                Assert.Contains("Rival3", screen);
                Assert.Contains("排名： 4", screen);
                game.Send("click UIRoot/PvpWindow/arenaPage/playerInfoItem3/btn_challenge");
                Assert.Contains("最高排名： 3", game.WaitFor("TopPvpRankPopup", 120));
                var me = hero;
                var rival = rivals[2];
                WaitForServer(game, () => me.CurrentPvpRank == 3 && rival.CurrentPvpRank == 4 && me.TopPvpRank == 3, "the ranks swapped");
                Assert.Contains("竞技场最高排名奖励", hero.Mails.Single().MailTitle);
                game.Send("click UIRoot/TopPvpRankPopup/btn_close");
                game.Send("click btn_PvpWindow");
                game.WaitFor("label_leftTimes text=\"剩余挑战次数： 4\"");
                game.Send("click btn_record");
                screen = game.WaitFor("recordItem(Clone)");
                Assert.Contains("Rival3  Lv.1", screen);
                Assert.Contains("排名上升1", screen);
            }
        }

        [Fact]
        public void TheArenaStaysShutBeforeTheFirstStageIsCleared()
        {
            using (var game = StartWithNewHero())
            {
                game.Send("click btn_PvpWindow");
                game.WaitFor("竞技场尚未开启");
                Assert.DoesNotContain("\n  PvpWindow", game.Screen());
            }
        }

        [Fact]
        public void ClearingADungeonsFirstLevelUnlocksItsArtifact()
        {
            using (var game = StartWithSavedHero(h =>
            {
                Seed(h, "heroCommonData", "CurMaxStage", 3);
                foreach (var attribute in new[] { "Strength", "Agility", "Stamina" })
                    Seed(h, "heroAttriData", attribute, 300);
            }))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_DungeonWindow");
                Assert.Contains("已通关 0/5", game.WaitFor("dungeonItem(Clone)"));
                game.Send("click btn_enter");
                Assert.Contains("首次通关第1层获得", game.WaitFor("levelItem1"));
                game.Send("click UIRoot/DungeonDetailWindow/grid/levelItem1/btn_challenge");
                WaitForServer(game, () => hero.Saves["heroArtifactData"].Count == 1
                    && hero.Saves["heroDungeonData"][0]["PassStageId"].ToString() == "2", "artifact 1 and dungeon level 1 cleared", 120);
                game.Send("click btn_DungeonWindow");
                game.Send("click btn_enter");
                var screen = game.WaitFor("levelItem2");
                Assert.Contains("（已获得）", screen);
                Assert.Contains("已通关", screen);
                // A cleared level is swept with one of the day's sweeps.
                game.Send("click UIRoot/DungeonDetailWindow/grid/levelItem1/btn_rush");
                Assert.Contains("500金币", game.WaitFor("今日扫荡次数： 2"));
            }
        }
    
        [Fact]
        public void TheLeaderboardsRankHeroesByPowerAndByArenaRank()
        {
            using (var game = StartWithNewHero())
            {
                var hero = server.State.Heroes.Values.Single();
                lock (server.State.Lock)
                {
                    bool isRegister;
                    var rival = server.State.CreateHero(server.State.FindOrCreateAccount("rivals", out isRegister), "Mage", "Rival", "1");
                    Seed(rival, "heroCommonData", "CurrentPower", 99999);
                }
                game.Send("click btn_EDTotalRankPopup");
                // The power board puts the stronger rival first; the arena board the hero, created first.
                var screen = game.WaitFor("label_power text=\"战斗力: 99999\"");
                Assert.True(screen.IndexOf("\"Rival\"") < screen.IndexOf("\"" + hero.Name + "\""), screen);
                game.Send("click btn_pvp");
                screen = game.WaitFor("rank_pvp\n      contentPanel\n        PlayerRankItem(Clone)");
                Assert.True(screen.IndexOf("\"" + hero.Name + "\"") < screen.IndexOf("\"Rival\""), screen);
            }
        }
    }
}
