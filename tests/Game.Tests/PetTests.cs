/*
 * Drives the pet window's summon wheel, pet egg, pet slots, fragment crafting and pet-coin store,
 * checking the client screens and the hero's saves on the in-process server. Wheel fills the draw
 * save with four slots that hold the same reward, so every draw gives a known result. Items are
 * matched as "id#count" entries, with 22 the pet coin each draw adds, and pets and fragments by
 * substrings of their JSON.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>J31 summon pets, J29 manage pets, J32 the pet-coin store: from the main menu's pet window.</summary>
    public sealed class PetTests : GameTest
    {
        /// <summary>The draw wheel's four slots, each holding the reward given.</summary>
        static string Wheel(string type, int id, int value)
        {
            // All four slots have weight 10 and the same reward, so the weighted pick cannot
            // change what is given.
            return "[" + string.Join(",", Enumerable.Range(1, 4).Select(i =>
                "{\"ID\":" + i + ",\"rewardData\":{\"RewardType\":\"" + type + "\",\"Value\":" + value + ",\"ID\":" + id + "},\"Weight\":10}")) + "]";
        }

        [Fact]
        public void TheDayFreeDrawGivesThePetAndAPetCoin()
        {
            // Every slot gives one of pet 1.
            using (var game = StartWithSavedHero(hero => Seed(hero, "petDrawing", "PetDrawingData", Wheel("Pet", 1, 1))))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_PetWindow");
                game.Send("click btn_petDrawing");
                // The day's first draw is free.
                game.WaitFor("Label text=\"免费\"");
                game.Send("click btn_purchaseOnce");
                Assert.Contains("1个圣光战马", game.WaitFor("PetDrawingPopup"));
                // The drawn pet is made at star 1, and the draw adds one pet coin, item 22.
                WaitForServer(game, () => hero.Saves["petData"]["PetData"].ToString().Contains("\"PetId\":1,\"CurrentStar\":1,")
                    && hero.Saves["heroItemData"]["ItemData"].ToString().Contains("22#1"), "the pet made and the pet coin");
                game.Send("click btn_close");
                // Once the free draw is used, the single-draw price shows 200, and the coin count
                // reads 1.
                Assert.Contains("label_petCoin text=\"1\"", game.WaitFor("Label text=\"200\""));
            }
        }

        [Fact]
        public void TheNewHerosPetEggOpensFromTheMainMenuOnceTheFirstStageIsCleared()
        {
            // The second callback gets a client for the new hero, whose egg button must report
            // that the first stage is needed. The saved hero then has CurMaxStage 2.
            using (var game = StartWithSavedHero(hero => Seed(hero, "heroCommonData", "CurMaxStage", 2), newHero =>
            {
                newHero.Send("click btn_petEgg");
                newHero.WaitFor("通过第1关解锁");
            }))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_petEgg");
                Assert.Contains("label_title text=\"宠物蛋\"", game.WaitFor("PetChestPopup"));
                // The opened egg leaves PetEggData as an empty list and adds a star-1 pet.
                WaitForServer(game, () => hero.Saves["petEgg"]["PetEggData"].ToString() == "[]"
                    && hero.Saves["petData"]["PetData"].ToString().Contains("\"CurrentStar\":1,"), "the egg opened into a pet");
            }
        }

        [Fact]
        public void APetIsDeployedToTheFirstSlotAndRecalled()
        {
            using (var game = StartWithSavedHero(hero => Seed(hero, "petData", "PetData",
                "[{\"PetId\":1,\"CurrentStar\":1,\"CurrentLevel\":1,\"CurExp\":0,\"PetState\":\"Available\",\"ColorType\":0," +
                "\"PetSkillSaveData\":{\"PetSkillId\":1,\"PetSkillStar\":0},\"PetAssistSaveArray\":\"[]\"}]")))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_PetWindow");
                game.WaitFor("label_name text=\"圣光战马\"");
                // Tapping the owned pet's book entry deploys it to the first free slot.
                game.Send("click PetBookItem(Clone)");
                WaitForServer(game, () => hero.Saves["petSlot"]["PetSlotData"].ToString().Contains("\"PetId\":1"), "the pet in slot 1");
                Assert.Contains("petIcon sprite=p1", game.WaitFor("assist"));
                // Tapping the deployed pet in slot 1 recalls it, and the slot save goes back to an
                // empty list.
                game.Send("click pet1");
                WaitForServer(game, () => hero.Saves["petSlot"]["PetSlotData"].ToString() == "[]", "slot 1 empty again");
            }
        }

        [Fact]
        public void WithoutFreeDrawTicketOrDiamondsNothingIsDrawn()
        {
            // A new hero has the free draw and no diamonds.
            using (var game = StartWithNewHero())
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_PetWindow");
                game.Send("click btn_petDrawing");
                game.Send("click btn_purchaseOnce");
                game.WaitFor("PetDrawingPopup");
                game.Send("click btn_close");
                game.WaitFor("Label text=\"200\"");
                game.Send("click btn_purchaseOnce");
                // A fixed one-second wait, since the thing being checked is that no draw popup
                // appears.
                game.Send("wait 1");
                Assert.DoesNotContain("PetDrawingPopup", game.Screen());
                // The free draw's single coin is all there is, so the paid click gave nothing.
                WaitForServer(game, () => hero.Saves["heroItemData"]["ItemData"].ToString().Contains("22#1"), "one pet coin only");
            }
        }

        [Fact]
        public void ATenDrawTicketGivesTenRewardsAndTenPetCoins()
        {
            using (var game = StartWithSavedHero(hero =>
            {
                // Every slot gives two of item 23. One ten-draw ticket (29) is seeded.
                Seed(hero, "petDrawing", "PetDrawingData", Wheel("Item", 23, 2));
                Seed(hero, "heroItemData", "ItemData", "29#1");
            }))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_PetWindow");
                game.Send("click btn_petDrawing");
                // The ticket shows as the ten-draw price.
                game.WaitFor("sprite_price sprite=ding_5_14");
                game.Send("click btn_purchaseTence");
                Assert.Contains("2个宠物圣水", game.WaitFor("PetDrawingPopup"));
                // Ten draws give 10 coins and 10 times 2 of item 23, which is 20, and use the
                // ticket.
                WaitForServer(game, () => hero.Saves["heroItemData"]["ItemData"].ToString().Contains("22#10")
                    && hero.Saves["heroItemData"]["ItemData"].ToString().Contains("23#20")
                    && hero.Saves["heroItemData"]["ItemData"].ToString().Contains("29#0"), "ten rewards for the ticket");
            }
        }

        [Fact]
        public void FragmentsMakeAPet()
        {
            // 25 fragments of pet 1, 5 more than the 20 it needs.
            using (var game = StartWithSavedHero(hero => Seed(hero, "petFrag", "PetFragData", "[{\"PetId\":1,\"Value\":25},{\"PetId\":2,\"Value\":0}]")))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_PetWindow");
                game.WaitFor("label_fill text=\"25/20\"");
                game.Send("click PetBookItem(Clone)");
                // Making the pet takes 20 of the 25 fragments, leaving 5.
                WaitForServer(game, () => hero.Saves["petData"]["PetData"].ToString().Contains("\"PetId\":1,\"CurrentStar\":1,")
                    && hero.Saves["petFrag"]["PetFragData"].ToString().Contains("\"PetId\":1,\"Value\":5"), "pet 1 made from 20 fragments");
                // The entry then shows the 5 left out of the 30 needed for the next star.
                game.WaitFor("label_fill text=\"5/30\"");
            }
        }

        [Fact]
        public void PetCoinsBuyFragmentsInThePetStore()
        {
            using (var game = StartWithSavedHero(hero => Seed(hero, "heroItemData", "ItemData", "22#10")))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_PetWindow");
                game.Send("click btn_petDrawing");
                game.Send("click tab_PetStore");
                game.WaitFor("PetStoreItem(Clone)");
                game.Send("click btn_purchase");
                Assert.Contains("10个圣光战马碎片", game.WaitFor("CommonRewardPopup"));
                // The store's first entry trades 10 coins for 10 fragments of pet 1.
                WaitForServer(game, () => hero.Saves["petFrag"]["PetFragData"].ToString().Contains("\"PetId\":1,\"Value\":10")
                    && hero.Saves["heroItemData"]["ItemData"].ToString().Contains("22#0"), "10 fragments for 10 pet coins");
            }
        }

        [Fact]
        public void ARebirthUnlocksTheSecondSlot()
        {
            // An upgrade level of 2 opens slot 2 while slot 3 stays locked.
            using (var game = StartWithSavedHero(hero => Seed(hero, "upgradeData", "UpgradeData", "{\"currentLevel\":2,\"OnReborn\":false,\"cSData\":null}")))
            {
                game.Send("click btn_PetWindow");
                var screen = game.WaitFor("petPanel");
                // The newline and eight-space indentation match the empty or lock marker only as
                // the line right under that slot.
                Assert.Contains("pet2\n        empty", screen);
                Assert.Contains("pet3\n        lock", screen);
            }
        }
    }
}
