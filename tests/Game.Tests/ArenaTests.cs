/*
 * Runs the arena, dungeons, leaderboards and artifacts on heroes whose saves are seeded past each
 * feature's stage gate. Tests that need a second hero create it either inside the seeding callback
 * with OtherHero or with server.State.CreateHero under server.State.Lock. They then compare the
 * server's hero objects with what the client draws. A wait of 120 is passed wherever a fight has
 * to finish before anything can be checked.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>J14 the PvP arena; J11 dungeons and artifacts; J49 leaderboards.</summary>
    public sealed class ArenaTests : GameTest
    {
        [Fact]
        public void WithTwoHeroesRobotsFillTheRowsAndBeatingTheBetterRankedRivalSwapsRanks()
        {
            // Both heroes are captured out of the seeding callback so the checks after the fight
            // can read their ranks directly.
            GameServer.Hero hero = null, rival = null;
            // A hero past stage 1 (the PVP module) at rank 2 under one rival, whose new day pays the reward of rank 2.
            using (var game = StartWithSavedHero(h =>
            {
                hero = h;
                // CurMaxStage 2 places the hero past stage 1, which gates the arena, and the
                // raised attributes go into the fight below.
                Seed(h, "heroCommonData", "CurMaxStage", 2);
                foreach (var attribute in new[] { "Strength", "Agility", "Stamina" })
                    Seed(h, "heroAttriData", attribute, 300);
                // Moving GameDay back a day turns the login into a new day, which mails the daily
                // reward for rank 2: Diamond 90, Honour 900.
                h.GameDay = h.GameDay.AddDays(-1);
                rival = OtherHero("Rival1");
                rival.CurrentPvpRank = rival.TopPvpRank = 1;
                h.CurrentPvpRank = h.TopPvpRank = 2;
            }))
            {
                game.Send("click btn_PvpWindow");
                // A third row appears although only two heroes exist, so the list holds entries
                // that are not heroes.
                var screen = game.WaitFor("playerInfoItem3");
                Assert.Contains("Rival1", screen);
                Assert.Contains("兰斯", screen);
                Assert.Contains("排名： 2", screen);
                game.Send("click btn_rule");
                game.WaitFor("每天可挑战5次");
                game.Send("click UIRoot/pvprulePopup/btn_close");
                // Row 1 holds the rank-1 rival. Beating it swaps the two ranks and sets the hero's
                // top rank to 1, which brings the top-rank popup and its mail.
                game.Send("click UIRoot/PvpWindow/arenaPage/playerInfoItem1/btn_challenge");
                Assert.Contains("最高排名： 1", game.WaitFor("TopPvpRankPopup", 120));
                WaitForServer(game, () => hero.CurrentPvpRank == 1 && rival.CurrentPvpRank == 2 && hero.TopPvpRank == 1, "the ranks swapped");
                var daily = hero.Mails.Single(m => m.MailTitle == "竞技场每日排名奖励").Rewards;
                Assert.Equal("Diamond 90, Honour 900", string.Join(", ", daily.Select(r => r.Type + " " + r.Value)));
                Assert.Contains(hero.Mails, m => m.MailTitle == "竞技场最高排名奖励");
                game.Send("click UIRoot/TopPvpRankPopup/btn_close");
                game.Send("click btn_PvpWindow");
                // One of the five daily challenges is used, which leaves 4.
                game.WaitFor("label_leftTimes text=\"剩余挑战次数： 4\"");
                game.Send("click btn_record");
                screen = game.WaitFor("recordItem(Clone)");
                Assert.Contains("Rival1  Lv.1", screen);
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
                // The pattern matches only a PvpWindow node two spaces into the screen tree, so
                // the text of the btn_PvpWindow button does not count.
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
                // Clearing level 1 adds one artifact entry and moves PassStageId to "2", the next
                // level to clear.
                WaitForServer(game, () => hero.Saves["heroArtifactData"].Count == 1
                    && hero.Saves["heroDungeonData"][0]["PassStageId"].ToString() == "2", "artifact 1 and dungeon level 1 cleared", 120);
                game.Send("click btn_DungeonWindow");
                game.Send("click btn_enter");
                var screen = game.WaitFor("levelItem2");
                Assert.Contains("（已获得）", screen);
                Assert.Contains("已通关", screen);
                // A cleared level is swept with one of the day's sweeps.
                game.Send("click UIRoot/DungeonDetailWindow/grid/levelItem1/btn_rush");
                // Sweeping the cleared level pays 500 gold and leaves 2 sweeps for the day.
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
                    // The rival is created after the hero, with CurrentPower 99999, so the two
                    // boards order them in opposite ways.
                    var rival = server.State.CreateHero(server.State.FindOrCreateAccount("rivals", out isRegister), "Mage", "Rival", "1");
                    Seed(rival, "heroCommonData", "CurrentPower", 99999);
                }
                game.Send("click btn_EDTotalRankPopup");
                // The power board puts the stronger rival first; the arena board the hero, created first.
                var screen = game.WaitFor("label_power text=\"战斗力: 99999\"");
                // IndexOf compares positions in the screen text, and the screen is passed as the
                // failure message.
                Assert.True(screen.IndexOf("\"Rival\"") < screen.IndexOf("\"" + hero.Name + "\""), screen);
                game.Send("click btn_pvp");
                screen = game.WaitFor("rank_pvp\n      contentPanel\n        PlayerRankItem(Clone)");
                Assert.True(screen.IndexOf("\"" + hero.Name + "\"") < screen.IndexOf("\"Rival\""), screen);
            }
        }

        [Fact]
        public void AnArtifactsAttributeIsActivatedOnceItsDungeonLevelIsCleared()
        {
            using (var game = StartWithSavedHero(h =>
            {
                // Artifact 1 starts with every attribute off, and dungeon 1 has PassStageId 2
                // (level 1 cleared). Only attribute 1 can be activated; attribute 2 needs level 2.
                h.Saves["heroArtifactData"] = LitJson.JsonMapper.ToObject("[{\"ArtifactId\":1,\"ArtifactLevel\":1,\"IsActivateAttri1\":false,\"IsActivateAttri2\":false,\"IsActivateAttri3\":false," +
                    "\"IsActivateAttri4\":false,\"IsDoubleAttri1\":false,\"IsDoubleAttri2\":false,\"IsDoubleAttri3\":false,\"IsDoubleAttri4\":false}]");
                h.Saves["heroDungeonData"] = LitJson.JsonMapper.ToObject("[{\"DungeonId\":1,\"PassStageId\":2}]");
            }))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_HeroDetailWindow");
                game.WaitFor("HP +100 通关第1层激活");
                game.Send("click btn_activate");
                var screen = game.WaitFor("HP +100 已激活");
                Assert.Contains("PhyAttack +10 通关第2层激活", screen);
                Assert.DoesNotContain("btn_activate", screen);
                WaitForServer(game, () => (bool)hero.Saves["heroArtifactData"][0]["IsActivateAttri1"] && !(bool)hero.Saves["heroArtifactData"][0]["IsActivateAttri2"], "attribute 1 activated");
            }
        }
    }
}
