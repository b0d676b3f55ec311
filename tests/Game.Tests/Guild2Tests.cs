/*
 * Drives the program on a hero that leads a guild through donations, guild tech, talent requests
 * and gifts, guild tasks, the guild store and guild bosses. Each test begins with StartInGuild,
 * which changes the hero's saves on the server and then opens the guild main window on a fresh
 * device. The tests then click through the windows and compare the screen with the server's state.
 * That state is read by WaitForServer or, where it needs no waiting, directly under the server's
 * lock. Saved parses a field's text as a number, so a value seeded as a string still compares as a
 * number.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>J52 donate and guild tech, J53 talent gifts, J54 guild bosses, J55 guild tasks, J56 the guild store: on a hero
    /// that leads a guild.</summary>
    public sealed class Guild2Tests : GameTest
    {
        /// <summary>Starts with the hero leading a new guild and holding the given gold and guild gold.</summary>
        GameProcess StartInGuild(int gold, int guildGold, string currentTasks = null, Action<GameServer.Hero> more = null)
        {
            // This lambda runs under the server lock after the first device quits and before the
            // new device starts. The new device therefore loads the guild and these seeded fields
            // from the server.
            var game = StartWithSavedHero(hero =>
            {
                server.State.CreateGuild(hero, "龙之谷", 1, "ReceiveAll", 0, "欢迎");
                Seed(hero, "heroCommonData", "Gold", gold);
                // guildGold is stored as text here, while Gold is a number. Saved converts either
                // form with ToString and then to double.
                Seed(hero, "saveGuildCommonData", "guildGold", guildGold.ToString());
                // currentTasks is JSON text holding the task IDs. When it is null,
                // guildTaskListData keeps the defaults Seed starts from, if some other field
                // creates it.
                if (currentTasks != null)
                    Seed(hero, "guildTaskListData", "CurrentData", currentTasks);
                if (more != null)
                    more(hero);
            });
            game.Send("click btn_GuildMainWindow");
            // Seeing the seeded guild's name confirms that the loaded hero is in that guild.
            game.WaitFor("guildName text=\"龙之谷\"");
            return game;
        }

        [Fact]
        public void AGoldDonationFeedsTheGuildAndItsGoldLearnsTheFirstHPTech()
        {
            using (var game = StartInGuild(500, 0))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_donate");
                // A label of 1 means one donation is left for today.
                game.WaitFor("label_remain text=\"1\"");
                game.Send("click btn_donate1");
                game.WaitFor("label_log text=\"" + hero.Name + " 捐献1\"");
                // One gold donation is expected to give the guild 100 exp, raise the hero's donate
                // level to 1 and put 10 in the saved guildGold. The next steps depend on these
                // numbers: the exp bar shows 100/1000, and the 10 guild gold pays for the first HP
                // level.
                WaitForServer(game, () => hero.Guild.Exp == 100 && hero.DonateLevel == 1 && Saved(hero, "saveGuildCommonData", "guildGold") == 10, "the donation");
                game.Send("click btn_back");
                game.WaitFor("explabel text=\"100/1000\"");
                game.Send("click barButtonT");
                game.WaitFor("label_guildGold text=\"10\"");
                game.Send("click btn_learnHP1");
                game.WaitFor("label_hpBonus text=\"+2%\"");
                // Learning HP level 1 spends all 10 of the donated guild gold, so the saved value
                // falls from 10 to 0.
                WaitForServer(game, () => hero.GuildHPLevel == 1 && Saved(hero, "saveGuildCommonData", "guildGold") == 0, "the tech learned");
                game.Send("click btn_back");
                game.WaitFor("HPbonuslabel text=\"+2%\"");
            }
        }

        [Fact]
        public void ASecondDonationTheSameDayIsRefused()
        {
            using (var game = StartInGuild(500, 0))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_donate");
                game.WaitFor("label_remain");
                game.Send("click btn_donate1");
                game.WaitFor("label_remain text=\"0\"");
                game.Send("click btn_donate1");
                game.WaitFor("今日已经进行过捐献");
                // The refused second donation must leave the guild exp at the first donation's
                // 100.
                lock (server.State.Lock)
                    Assert.Equal(100, hero.Guild.Exp);
            }
        }

        [Fact]
        public void TechAboveTheGuildLevelIsRefused()
        {
            // The hero starts with 100 guild gold and a level 1 guild. DMG level 1 takes 10,
            // leaving 90. Level 2 is refused on guild level, so the 90 must remain.
            using (var game = StartInGuild(0, 100))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click barButtonT");
                game.Send("click btn_learnDMG1");
                game.WaitFor("label_dmgBonus text=\"+2%\"");
                game.Send("click btn_learnDMG2");
                game.WaitFor("公会等级不足");
                WaitForServer(game, () => hero.GuildDMGLevel == 1 && Saved(hero, "saveGuildCommonData", "guildGold") == 90, "only the first level learned");
            }
        }

        [Fact]
        public void TheGoldDonationTaskIsFinishedForItsRewards()
        {
            // Task 4 is seeded first in the list, so it fills the first row. That row is the one
            // btn_finish1 finishes.
            using (var game = StartInGuild(500, 0, "[{\"ID\":4},{\"ID\":1},{\"ID\":2}]"))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click barButtonTsk");
                game.WaitFor("label_name text=\"金币捐献\"");
                game.Send("click btn_back");
                game.Send("click btn_donate");
                game.WaitFor("label_remain");
                game.Send("click btn_donate1");
                game.WaitFor("label_remain text=\"0\"");
                game.Send("click btn_back");
                game.Send("click barButtonTsk");
                game.WaitFor("label_progress text=\"1/1\"");
                game.Send("click btn_finish1");
                game.WaitFor("label_finished text=\"1/5\"");
                // Only the saved guild gold is checked: 10 from the donation plus 20 from the
                // finished task make 30.
                WaitForServer(game, () => hero.Saves["guildTaskListData"]["FinishData"].ToString().Contains("\"ID\":4")
                    && Saved(hero, "saveGuildCommonData", "guildGold") == 30, "the task finished and its guild gold");
            }
        }

        [Fact]
        public void AutoRefreshRerollsTheTasksToThreeStarsAndSavesThem()
        {
            // 5000 diamonds are seeded so the hero can pay for the rerolls.
            using (var game = StartInGuild(500, 0, "[{\"ID\":1},{\"ID\":2},{\"ID\":3}]", hero => Seed(hero, "heroCommonData", "Diamond", 5000)))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click barButtonTsk");
                game.WaitFor("btn_autoRefresh");
                game.Send("click btn_autoRefresh");
                // The regex pulls every ID out of CurrentData, and each must be 6, 8 or 9. The
                // seeded IDs 1, 2 and 3 keep this false until the rerolled list is saved.
                WaitForServer(game, () => Regex.Matches(hero.Saves["guildTaskListData"]["CurrentData"].ToString(), "\"ID\":(\\d+)")
                    .Cast<Match>().All(m => "6 8 9".Contains(m.Groups[1].Value)), "the three-star tasks saved");
            }
        }

        [Fact]
        public void TheGuildStoreSellsForGuildGold()
        {
            // The purchase costs 10 of the 30 guild gold, leaving 20, and records one purchase in
            // guildStoreData.
            using (var game = StartInGuild(0, 30))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_shop");
                game.WaitFor("label_guildCoin text=\"30\"");
                game.Send("click btn_purchase");
                game.WaitFor("1个扫荡券");
                WaitForServer(game, () => Saved(hero, "saveGuildCommonData", "guildGold") == 20
                    && hero.Saves["guildStoreData"]["GuildStoreData"].ToString().Contains("\"CurrentPurchaseTimes\":1"), "the purchase");
            }
        }
    
        [Fact]
        public void AMadeTalentIsRequestedFromTheGuild()
        {
            // One unlocked talent with ID 1 is seeded, so it appears in the request list.
            using (var game = StartInGuild(0, 0, null, hero => Seed(hero, "heroGeniusData", "GeniusData", "[{\"ID\":1,\"CurLevel\":1,\"IsUnlocked\":true,\"IsEquiped\":false}]")))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click barButtonG");
                game.WaitFor("requestTime text=\"今日剩余请求次数:1/1\"");
                game.Send("click btn_request");
                game.WaitFor("OptionalRequestGeniusItem(Clone)");
                game.Send("click OptionalRequestGeniusItem(Clone)");
                game.Send("click acceptBtn");
                game.WaitFor("requestTime text=\"今日剩余请求次数:0/1\"");
                Assert.Contains("label_fill text=\"0/1\"", game.Screen());
                // The gift request stored on the guild must name talent 1, which is the one chosen
                // on screen.
                lock (server.State.Lock)
                    Assert.Equal(1, hero.Guild.GiftRequests.Single().GeniusID);
            }
        }

        [Fact]
        public void AFragmentGivenToAMatesRequestReachesThemByMail()
        {
            // mate is null until the seeding lambda runs inside StartInGuild.
            GameServer.Hero mate = null;
            using (var game = StartInGuild(0, 0, null, hero =>
            {
                bool isRegister;
                mate = server.State.CreateHero(server.State.FindOrCreateAccount("mate-device", out isRegister), "Warrior", "队友", "1");
                server.State.AddGuildMember(hero.Guild, mate, "Member");
                // The mate's request shows as label_fill 0/1. The one seeded fragment of talent 1
                // is what the send spends, taking CurNum from 1 to 0.
                server.State.AddGiftRequest(mate, 1, 1);
                Seed(hero, "heroGeniusData", "GeniusFragData", "[{\"GeniusID\":1,\"CurNum\":1}]");
            }))
            {
                // There are now two heroes on the server, so Single must leave out the mate.
                var hero = server.State.Heroes.Values.Single(h => h != mate);
                game.Send("click barButtonG");
                game.WaitFor("label_memberName text=\"队友\"");
                game.Send("click btn_send");
                game.WaitFor("label_fill text=\"1/1\"");
                WaitForServer(game, () => mate.Mails.Count == 1 && mate.Mails[0].Rewards[0].Type == "GeniusFrag"
                    && hero.Saves["heroGeniusData"]["GeniusFragData"].ToString().Contains("\"CurNum\":0"), "the fragment mailed and spent");
            }
        }
    
        [Fact]
        public void AGuildBossFightOfThirtySecondsWoundsTheBossAndPaysTheAttendanceReward()
        {
            using (var game = StartInGuild(0, 0))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click barButtonB");
                // The hero starts with 3 of 3 challenges left today.
                game.WaitFor("requestTime text=\"今日剩余挑战次数: 3/3\"");
                game.Send("click btn_fight");
                // The fight runs on the program's clock, so this wait is longer than the default
                // 30 s.
                game.WaitFor("label_rewards text=\"公会币*10", 60);
                // The fight must count once for today, put damage on boss 1, and pay 10 guild gold
                // for attendance.
                WaitForServer(game, () => hero.BossFightsToday == 1 && hero.Guild.BossDamage[1] > 0 && Saved(hero, "saveGuildCommonData", "guildGold") == 10,
                    "the fight's damage and the attendance reward");
            }
        }
    
        [Fact]
        public void TheGuildBossRankPrizeIsMailedOnceAWeek()
        {
            // A total boss damage of 500 is seeded, so the guild has a rank to be paid for.
            using (var game = StartInGuild(0, 0, null, hero => hero.Guild.BossTotalDamage = 500))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click barButtonB");
                game.WaitFor("requestTime text=");
                game.Send("click btn_rank");
                Assert.Contains("insLabel text=\"第11名以后\"", game.WaitFor("btn_getRankPrize"));
                game.Send("click btn_getRankPrize");
                game.WaitFor("排行榜奖励将稍后发送至邮箱");
                // The prize is expected as a mailed Diamond reward of 300.
                WaitForServer(game, () => hero.Mails.Any(m => m.Rewards.Any(r => r.Type == "Diamond" && r.Value == 300)), "the first place's prize by mail");
                game.Send("click btn_getRankPrize");
                game.WaitFor("本周的排名奖励已经领取");
                // The second claim is refused, so only one mail with this title may exist.
                Assert.Single(hero.Mails, m => m.MailTitle == "公会首领排名奖励");
            }
        }

        [Fact]
        public void ADefeatedBossLeavesAKillRewardInTheLootReceivedOnce()
        {
            using (var game = StartInGuild(0, 0, null, hero =>
            {
                // Boss 1's damage is set to its full max HP, so its HP label reads 0% and its kill
                // reward can be received.
                hero.Guild.BossDamage[1] = GameServer.GameState.GuildBossMaxHP[1];
                hero.Guild.BossTotalDamage = GameServer.GameState.GuildBossMaxHP[1];
            }))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click barButtonB");
                game.WaitFor("label_hp text=\"0%\"");
                game.Send("click btn_loot");
                game.WaitFor("TitleLabel text=\"累计伤害达到: 1000\"");
                game.Send("click UIRoot/GuildBossLootPopup/killList/GuildBossKillRewardColumn(Clone)/RecieveButton");
                game.WaitFor("AlreadyRec text=\"已领取\"");
                // Receiving the kill reward must raise the saved guildGold from 0 to 50 and mark
                // it IsGet in killRewardRecord.
                WaitForServer(game, () => Saved(hero, "saveGuildCommonData", "guildGold") == 50
                    && hero.Saves["saveGuildBossRewardData"]["killRewardRecord"].ToString().Contains("\"IsGet\":true"), "the kill reward received");
            }
        }
    }
}
