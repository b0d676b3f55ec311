/*
 * Drives the running game through lucky cards, raids on other heroes' ghosts and the team secret
 * stage, then checks what the server saved. Each test seeds saves on its own hero, a rival or both
 * before the game starts. It then sends clicks and waits for named objects to appear on the
 * screen. Finally it polls the server with WaitForServer until the expected counts and saved
 * values show up. One test stages an incoming raid by calling the server's event handlers directly
 * while holding the state lock.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>J13 lucky cards, J15 raids on other players' ghosts, J12 the team secret stage.</summary>
    public sealed class RaidTests : GameTest
    {
        /// <summary>
        /// A single lucky card whose first reward is 500 gold and whose second is 20 diamonds,
        /// stored as a JSON array string under MagicCardData.
        /// </summary>
        const string GoldOrDiamondCard = "[{\"Reward1\":{\"RewardType\":\"Gold\",\"Value\":500,\"ID\":0},\"Reward2\":{\"RewardType\":\"Diamond\",\"Value\":20,\"ID\":0}}]";

        [Fact]
        public void ALuckyCardGivesItsFirstRewardFreeAndItsSecondFor50Diamonds()
        {
            using (var game = StartWithSavedHero(hero =>
            {
                Seed(hero, "magicCardData", "MagicCardData", GoldOrDiamondCard);
                // The second pick costs 50 diamonds, so 100 diamonds are enough to pay for it and
                // leave 100 - 50 + 20 = 70, which the final check expects.
                Seed(hero, "heroCommonData", "Diamond", 100);
            }))
            {
                var hero = MyHero();
                game.Send("click btn_MagicCardPopup");
                // Waiting for card3 ensures every card is dealt before one is clicked.
                game.WaitFor("card3");
                game.Send("click card1");
                // After the free first pick shows x500, the price label must ask 50 for the second
                // pick.
                Assert.Contains("label_price text=\"50\"", game.WaitFor("label_num text=\"x500\""));
                game.Send("click card2");
                game.WaitFor("label_num text=\"x20\"");
                // Both rewards taken empties the card array: gold goes from 0 to 500, and diamonds
                // go from 100 to 70.
                WaitForServer(game, () => hero.Saves["magicCardData"]["MagicCardData"].ToString() == "[]"
                    && Saved(hero, "heroCommonData", "Gold") == 500 && Saved(hero, "heroCommonData", "Diamond") == 70, "the card used, 500 gold and 20 diamonds for 50");
            }
        }

        [Fact]
        public void ALuckyCardsSecondRewardIsRefusedWithoutDiamonds()
        {
            // Only the card is seeded, so the hero has no diamonds to pay the 50 with.
            using (var game = StartWithSavedHero(hero => Seed(hero, "magicCardData", "MagicCardData", GoldOrDiamondCard)))
            {
                var hero = MyHero();
                game.Send("click btn_MagicCardPopup");
                game.WaitFor("card3");
                game.Send("click card1");
                game.WaitFor("label_num text=\"x500\"");
                game.Send("click card2");
                // A refused pick adds nothing to wait for, so the test waits a fixed second and
                // then checks that x20 never appeared.
                game.Send("wait 1");
                Assert.DoesNotContain("x20", game.Screen());
                // The free first reward is still paid (500 gold), and diamonds stay at 0.
                WaitForServer(game, () => Saved(hero, "heroCommonData", "Gold") == 500 && Saved(hero, "heroCommonData", "Diamond") == 0, "500 gold and no diamonds");
            }
        }

        [Fact]
        public void RaidingAStrongerPlayersGhostLosesAndGivesItTheBounty()
        {
            var rival = OtherHero("Rival");
            // Strength and stamina of 500 make the rival strong enough that a freshly created hero
            // loses.
            Seed(rival, "heroAttriData", "Strength", 500);
            Seed(rival, "heroAttriData", "Stamina", 500);
            using (var game = StartWithNewHero())
            {
                var hero = MyHero();
                game.Send("click btn_FightWindow");
                // The rival's ghost is a stage object named after the rival, so it is clicked by
                // retrying rather than through WaitFor.
                ClickWhenThere(game, "PVPEnemy_Mage(Rival)");
                game.WaitFor("label_name text=\"Rival\"");
                game.Send("click btn_Chanllenge");
                // A lost raid ends on loselbl1, and the 90-second limit leaves room for the whole
                // fight.
                game.WaitFor("loselbl1", 90);
                // The loss is counted on the hero, while the rival gets one win and 10 bonus
                // score.
                WaitForServer(game, () => hero.LoseCount == 1 && rival.WinCount == 1 && rival.BonusScore == 10, "the raid lost");
            }
        }

        [Fact]
        public void AnInvadedPlayerPastStage10DefendsAgainstTheRaidersCopyAndTheRaidIsSettledOnce()
        {
            var rival = OtherHero("Rival");
            using (var game = StartWithSavedHero(hero =>
            {
                // CurMaxStage 11 puts the hero past stage 10, and the 500 strength and stamina
                // below let it win the defence.
                Seed(hero, "heroCommonData", "CurMaxStage", 11);
                Seed(hero, "heroAttriData", "Strength", 500);
                Seed(hero, "heroAttriData", "Stamina", 500);
            }))
            {
                var hero = MyHero();
                // The raid names the rival as the raider and this hero as its target.
                var raid = new LitJson.JsonData();
                raid["HeroUUID"] = rival.HeroUUID;
                raid["TargetUUID"] = hero.HeroUUID;
                // This is the raider's own report of the fight, with InvadeResult and IsInvaded
                // both false.
                var raidersReport = new LitJson.JsonData();
                raidersReport["ActiveUUID"] = rival.HeroUUID;
                raidersReport["PassiveUUID"] = hero.HeroUUID;
                raidersReport["InvadeResult"] = false;
                raidersReport["IsInvaded"] = false;
                // Holding the server's state lock keeps these two handler calls from interleaving
                // with the server's handling of the game's requests.
                lock (server.State.Lock)
                {
                    server.Events.Handlers["invadePlayer"](null, raid);
                    // The report arrives on a session marked Dropped; the final check of exactly
                    // one win and one loss is what the test counts as the raid being settled once.
                    server.Events.Handlers["invadeResult"](new GameServer.Session(null) { Dropped = true }, raidersReport);
                }
                // winlbl2 appears when the hero beats the raider's copy.
                game.WaitFor("winlbl2", 90);
                // The defender gets the win and 10 bonus score, and the rival gets the loss.
                WaitForServer(game, () => hero.WinCount == 1 && hero.BonusScore == 10 && rival.LoseCount == 1, "the raid defended");
            }
        }

        [Fact]
        public void AFriendJoinsTheSecretStageWhoseFirstLayerDealsALuckyCardAndLastLayerAPetEgg()
        {
            var rival = OtherHero("Rival");
            Seed(rival, "heroCommonData", "CurrentPower", 500);
            using (var game = StartWithSavedHero(hero =>
            {
                Seed(hero, "heroCommonData", "CurMaxStage", 2);
                // Linking the two heroes as friends lets the rival appear in the teammate list
                // that opens from emptyTeammate.
                GameServer.GameState.LinkFriends(hero, rival);
            }))
            {
                var hero = MyHero();
                game.Send("click btn_TeamWindow");
                game.WaitFor("SecretItem(Clone)");
                game.Send("click SecretItem(Clone)");
                game.WaitFor("emptyTeammate");
                game.Send("click emptyTeammate");
                game.WaitFor("TeamPlayerItem(Clone)");
                game.Send("click btn_choose");
                game.WaitFor("myTeamMateItem");
                game.Send("click btn_go");
                // label_rewards appears once the first layer is cleared, which can take up to 120
                // seconds.
                game.WaitFor("label_rewards", 120);
                // Reaching CurrentLayer 2 and holding a saved card that mentions Diamond confirm
                // that the first layer dealt a lucky card.
                WaitForServer(game, () => hero.Saves["teamSecretData"]["TeamSecretData"].ToString().Contains("\"CurrentLayer\":2")
                    && hero.Saves["magicCardData"]["MagicCardData"].ToString().Contains("Diamond"), "layer 2 reached and a lucky card dealt");
                // A second wait, also up to 120 seconds, covers the remaining layers until
                // IsFinished is true and the pet array is no longer empty.
                WaitForServer(game, () => hero.Saves["teamSecretData"]["TeamSecretData"].ToString().Contains("\"IsFinished\":true")
                    && hero.Saves["petData"]["PetData"].ToString() != "[]", "the last layer's boss beaten and its pet egg opened", 120);
            }
        }

        /// <summary>Clicks an object of the stage (not on the screen's list) once it is there.</summary>
        static void ClickWhenThere(GameProcess game, string name, double seconds = 60)
        {
            // The click is retried until the game replies with ok, with half-second waits between
            // attempts; waited counts only those waits, so the default 60 seconds allows 120 waits
            // before the assertion fails at waited = 60, with the game's log attached.
            for (double waited = 0; !game.Send("click " + name).StartsWith("ok"); waited += 0.5)
            {
                Assert.True(waited < seconds, name + " never came:\n" + game.Log);
                game.Send("wait 0.5");
            }
        }
    }
}
