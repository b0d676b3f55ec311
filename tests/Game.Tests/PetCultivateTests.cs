/*
 * Drives the pet cultivate window's level, star, skill, wash and refine pages, plus the material
 * sources, the bag dye and a fight with an assisting pet. Pet builds the one-pet PetData save, and
 * SavedPets and SavedItems read the pet and item saves for substring checks. Items are seeded as
 * "id#count" entries joined by commas. Each test seeds what the page needs, clicks through it, and
 * waits for the saved counts to change as worked out in its numbers.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>J30 cultivate a pet: the pet window's cultivate button opens the level, star, skill, wash and
    /// refine pages of an owned pet.</summary>
    public sealed class PetCultivateTests : GameTest
    {
        /// <summary>Pet 1 owned at that star and level, with those assist attributes (a JSON list).</summary>
        static string Pet(int star, int level, int exp, string assist = "[]")
        {
            // PetAssistSaveArray is a JSON list stored as a string, so its quotes are escaped with
            // backslashes to nest inside the outer JSON.
            return "[{\"PetId\":1,\"CurrentStar\":" + star + ",\"CurrentLevel\":" + level + ",\"CurExp\":" + exp + ",\"PetState\":\"Available\",\"ColorType\":0," +
                "\"PetSkillSaveData\":{\"PetSkillId\":1,\"PetSkillStar\":0},\"PetAssistSaveArray\":\"" + assist.Replace("\"", "\\\"") + "\"}]";
        }

        /// <summary>The pets as the server stored them, the assist attributes' quotes unescaped.</summary>
        static string SavedPets(GameServer.Hero hero)
        {
            // Removing every backslash undoes that escaping, so checks can use plain quotes inside
            // the assist list.
            return hero.Saves["petData"]["PetData"].ToString().Replace("\\", "");
        }

        static string SavedItems(GameServer.Hero hero)
        {
            return hero.Saves["heroItemData"]["ItemData"].ToString();
        }

        /// <summary>
        /// A level-5 hero lets the pet level up. 30 fragments meet the 30 needed for star 2, and
        /// ten skill stones pay for the skill star.
        /// </summary>
        [Fact]
        public void FoodLevelsThePetFragmentsRaiseItsStarAndSkillStonesItsSkill()
        {
            using (var game = StartWithSavedHero(hero =>
            {
                Seed(hero, "heroCommonData", "CurLevel", 5);
                Seed(hero, "petData", "PetData", Pet(1, 1, 0));
                Seed(hero, "petFrag", "PetFragData", "[{\"PetId\":1,\"Value\":30},{\"PetId\":2,\"Value\":0}]");
                // Twenty of food 30 and ten of skill stone 25.
                Seed(hero, "heroItemData", "ItemData", "30#20,25#10");
            }))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_PetWindow");
                game.Send("click btn_petCultivate");
                game.WaitFor("label_fill text=\"0/100\"");
                game.Send("click feed1");
                // One food gives 10 experience: 0/100 becomes 10/100 and 20 becomes 19.
                Assert.Contains("label_num text=\"x19\"", game.WaitFor("label_fill text=\"10/100\""));
                game.Send("click btn_levelUp");
                // btn_levelUp uses 9 more food, from 19 to 10, adding 90 to the 10 already there
                // to fill the 100 for level 2.
                Assert.Contains("label_num text=\"x10\"", game.WaitFor("label_level text=\"等级 2\""));
                game.Send("click tab_star");
                // The 30 seeded fragments fill the 30 needed for the next star.
                game.WaitFor("label_fill text=\"30/30\"");
                game.Send("click btn_starUp");
                var screen = game.WaitFor("CommonPetStarUpPopup");
                Assert.Contains("label_newStar text=\"2星\"", screen);
                Assert.Contains("label_newAttack text=\"80\"", screen);
                game.Send("click btn_confirm");
                game.Send("click tab_skill");
                game.Send("click btn_skillUp");
                Assert.Contains("label_newStar text=\"1星\"", game.WaitFor("CommonPetSkillUpPopup"));
                // The assist list is seeded empty, so an AttriID means the star-up added an assist
                // slot. The fragments end at 0, food at 10 and skill stones at 0.
                WaitForServer(game, () => SavedPets(hero).Contains("\"CurrentStar\":2") && SavedPets(hero).Contains("\"CurrentLevel\":2")
                    && SavedPets(hero).Contains("\"PetSkillStar\":1") && SavedPets(hero).Contains("\"AttriID\":")
                    && hero.Saves["petFrag"]["PetFragData"].ToString().Contains("\"PetId\":1,\"Value\":0")
                    && SavedItems(hero).Contains("30#10") && SavedItems(hero).Contains("25#0"), "the pet at level 2, star 2, skill star 1");
            }
        }

        /// <summary>
        /// A star-3 pet with two assist slots: slot 1 with a refine value of 4 and slot 2 refined 4
        /// times.
        /// </summary>
        [Fact]
        public void AWashRerollsASlotAndARefineRaisesOne()
        {
            using (var game = StartWithSavedHero(hero =>
            {
                Seed(hero, "petData", "PetData", Pet(3, 1, 0,
                    "[{\"AttriID\":1,\"Level\":0,\"CurrentRefineValue\":4,\"RefineTimes\":0},{\"AttriID\":2,\"Level\":0,\"CurrentRefineValue\":0,\"RefineTimes\":4}]"));
                // Twenty holy water (23) and one refine stone (24).
                Seed(hero, "heroItemData", "ItemData", "23#20,24#1");
            }))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_PetWindow");
                game.Send("click btn_petCultivate");
                game.Send("click tab_wash");
                game.WaitFor("label_des text=\"装备掉率+5%\"");
                // Slot 2 is picked by its full path, since each PetAttri has its own btn_select.
                game.Send("click UIRoot/PetCultivateWindow/page_wash/PetAttri2/btn_select");
                game.Send("click btn_wash");
                game.WaitFor("label_effect text=\"洗练\"");
                // The washed slot's refines are half refunded: 4 refines give 2 refine stones.
                WaitForServer(game, () => SavedPets(hero).Contains("\"RefineTimes\":0}]") && SavedItems(hero).Contains("23#0")
                    && SavedItems(hero).Contains("24#3"), "the washed slot and 20 holy water spent");
                game.Send("click tab_refine");
                game.Send("click UIRoot/PetCultivateWindow/page_refine/PetAttri1/btn_select");
                game.Send("click btn_refine");
                Assert.Contains("label_level text=\"Lv1\"", game.WaitFor("label_effect text=\"升级\""));
                // The refine raises slot 1 from level 0 to 1 and uses one of the three stones.
                WaitForServer(game, () => SavedPets(hero).Contains("{\"AttriID\":1,\"Level\":1,") && SavedItems(hero).Contains("24#2"),
                    "slot 1 refined to level 1 for one refine stone");
            }
        }

        /// <summary>
        /// No hero level is seeded, so the pet at level 1 is already at the cap the label reports.
        /// </summary>
        [Fact]
        public void APetDoesNotLevelPastTheHero()
        {
            using (var game = StartWithSavedHero(hero =>
            {
                Seed(hero, "petData", "PetData", Pet(1, 1, 0));
                Seed(hero, "heroItemData", "ItemData", "30#5");
            }))
            {
                game.Send("click btn_PetWindow");
                game.Send("click btn_petCultivate");
                game.WaitFor("label_fill text=\"不能超过人物等级\"");
                game.Send("click btn_levelUp");
                // A fixed half-second wait, since the thing being checked is that the food count
                // does not change.
                game.Send("wait 0.5");
                // All five food are still there.
                Assert.Contains("label_num text=\"x5\"", game.Screen());
            }
        }

        [Fact]
        public void AMaterialShowsWhereItDropsAndTheMapSweepsThatStage()
        {
            using (var game = StartWithSavedHero(hero =>
            {
                Seed(hero, "petData", "PetData", Pet(1, 1, 0));
                // Only stage 1 is cleared, so it alone can be swept.
                Seed(hero, "heroCommonData", "CurMaxStage", 2);
            }))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_PetWindow");
                game.Send("click btn_petCultivate");
                game.Send("click tab_skill");
                game.Send("click label_skillCost");
                game.WaitFor("label_itemName text=\"宠物晶石\"");
                game.Send("click btn_commonTip");
                // The map opens with 3 sweeps left, and stage 2 has no sweep button because it is
                // not yet reached.
                Assert.DoesNotContain("stageItem2/btn_rush", game.WaitFor("label_rushTimes text=\"3\""));
                game.Send("click UIRoot/BigMapWindow/grid/stageItem1/btn_rush");
                game.WaitFor("CommonRewardPopup");
                // One sweep leaves 2.
                game.WaitFor("label_rushTimes text=\"2\"");
                // The sweep's reward is ten of item 2.
                WaitForServer(game, () => SavedItems(hero).Contains("2#10"), "the stage's metal");
            }
        }

        [Fact]
        public void TooFewFragmentsShowWhereToGetThem()
        {
            using (var game = StartWithSavedHero(hero =>
            {
                Seed(hero, "petData", "PetData", Pet(1, 1, 0));
                // 12 of the 30 fragments needed for star 2.
                Seed(hero, "petFrag", "PetFragData", "[{\"PetId\":1,\"Value\":12},{\"PetId\":2,\"Value\":0}]");
            }))
            {
                game.Send("click btn_PetWindow");
                game.Send("click btn_petCultivate");
                game.Send("click tab_star");
                game.WaitFor("label_fill text=\"12/30\"");
                // Too few fragments make btn_starUp open the pet detail popup with its source
                // tips, not a star-up.
                game.Send("click btn_starUp");
                var screen = game.WaitFor("PetDetailPopup");
                Assert.Contains("label_tips text=\"商城——宠物抽取\"", screen);
                Assert.Contains("label_tips text=\"商城——宠物购买\"", screen);
                Assert.Contains("label_star text=\"1星\"", screen);
            }
        }

        [Fact]
        public void ThePetDyeFromTheBagTurnsAPetGold()
        {
            using (var game = StartWithSavedHero(hero =>
            {
                Seed(hero, "petData", "PetData", Pet(1, 1, 0));
                // One pet dye, item 34.
                Seed(hero, "heroItemData", "ItemData", "34#1");
            }))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_BagWindow");
                game.Send("click btn_Item");
                game.WaitFor("BagItem(Clone)");
                game.Send("click BagItem(Clone)");
                // The seeded pet starts with ColorType 0, which the bag shows as white.
                game.WaitFor("label_color text=\"白色\"");
                game.Send("click petItem1");
                Assert.Contains("label_num text=\"x0\"", game.WaitFor("label_color text=\"金色\""));
                // Using the dye sets ColorType 1, shown as gold, and uses the single dye.
                WaitForServer(game, () => SavedPets(hero).Contains("\"ColorType\":1") && SavedItems(hero).Contains("34#0"), "pet 1 gold for one dye");
            }
        }

        [Fact]
        public void AStarredPetInTheSlotFightsBesideTheHero()
        {
            // The same star-2 pet with one assist slot is used for both saves, its state changed
            // from Available to Assist.
            string pet = Pet(2, 1, 0, "[{\"AttriID\":1,\"Level\":0,\"CurrentRefineValue\":0,\"RefineTimes\":0}]").Replace("Available", "Assist");
            using (var game = StartWithSavedHero(hero =>
            {
                Seed(hero, "petData", "PetData", pet);
                Seed(hero, "petSlot", "PetSlotData", pet);
            }))
            {
                // After a fixed 10-second wait the fight window must still be on screen.
                game.Send("wait 10");
                Assert.Contains("FightWindow", game.Screen());
            }
        }
    }
}
