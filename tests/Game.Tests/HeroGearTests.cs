/*
 * Drives the game client through the equipment, bag, jewel and talent screens by sending clicks
 * and waiting for screen text, then checks the hero's saves on the in-process server. Each test
 * seeds the saves it needs in the callback passed to StartWithSavedHero and takes the one hero
 * from server.State.Heroes. It ends with WaitForServer over a condition on hero.Saves, so the
 * check is retried rather than made once. Saves are matched as substrings of their JSON, or of
 * item lists written as "id#count" entries joined by commas.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>J19 wear equipment, J23 the bag, J24 generate jewels and open jewel boxes, J26/J27 talents: on a hero whose saves hold
    /// what the job needs.</summary>
    public sealed class HeroGearTests : GameTest
    {
        /// <summary>
        /// Armour 104 starts unworn in BagEquipData and must end up only in WearEquipData.
        /// </summary>
        [Fact]
        public void AnArmourFromTheBagIsWornAndSavedWorn()
        {
            // The armour is seeded as a JSON list with IsEquiped false, so the bag shows it as an
            // EquipItem.
            using (var game = StartWithSavedHero(hero => Seed(hero, "heroEquipData", "BagEquipData", "[{\"ID\":104,\"CurLevel\":1,\"IsEquiped\":false,\"ColorName\":\"White\"}]")))
            {
                // Single throws unless exactly one hero exists, which also checks that the seeded
                // hero is the only one.
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_BagWindow");
                game.WaitFor("EquipItem(Clone)");
                game.Send("click btn_HeroDetailWindow");
                game.WaitFor("new_equip");
                // The full UIRoot path picks the armour slot's empty button, because other slots
                // may have a btn_empty of the same name.
                game.Send("click UIRoot/HeroDetailWindow/equip_Armour/btn_empty");
                game.WaitFor("ChangeEquipItem(Clone)");
                game.Send("click UIRoot/ChangeEquipPopup/availableEquipList/ChangeEquipItem(Clone)/btn_loadOrUnload");
                // Both halves matter: the ID must appear among the worn items and must be gone
                // from the bag, or the armour would be counted twice.
                WaitForServer(game, () => hero.Saves["heroEquipData"]["WearEquipData"].ToString().Contains("\"ID\":104") && !hero.Saves["heroEquipData"]["BagEquipData"].ToString().Contains("104"), "the armour worn");
            }
        }

        [Fact]
        public void SellingItemsFromTheBagTakesThemForTheirPrice()
        {
            // "2#10" seeds ten of item 2.
            using (var game = StartWithSavedHero(hero => Seed(hero, "heroItemData", "ItemData", "2#10")))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_BagWindow");
                game.Send("click btn_Item");
                game.WaitFor("BagItem(Clone)");
                game.Send("click BagItem(Clone)");
                game.WaitFor("BagItemDetailPopup");
                // The sell dialog starts at one item, and the two btn_add clicks below raise it to
                // three.
                game.Send("click btn_sell");
                game.Send("click btn_add");
                game.Send("click btn_add");
                // With three items the price reads 3, so each item of this kind sells for 1.
                Assert.Contains("label_price text=\"3\"", game.WaitFor("label_num text=\"3\""));
                game.Send("click btn_confirm");
                // Ten items minus three sold leaves "2#7".
                WaitForServer(game, () => hero.Saves["heroItemData"]["ItemData"].ToString().Contains("2#7"), "3 items sold");
            }
        }

        [Fact]
        public void ThreeJewelsMakeOneOfTheNextLevelForItsGold()
        {
            using (var game = StartWithSavedHero(hero =>
            {
                // Three level-1 jewels, the number a single combine consumes.
                Seed(hero, "saveBagJewelData", "BagJewelData", "{\"1\":3}");
                Seed(hero, "heroCommonData", "Gold", 500);
            }))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_JewelGeneratePopup");
                game.WaitFor("JewelItem(Clone)");
                game.Send("click JewelItem(Clone)");
                // The popup shows the combine's price of 100 before anything is spent.
                game.WaitFor("label_cost text=\"100\"");
                game.Send("click btn_generate");
                // The three level-1 jewels become one level-2 jewel, and the 500 gold drops to
                // 400.
                WaitForServer(game, () => hero.Saves["saveBagJewelData"]["BagJewelData"].ToString().Contains("\"2\":1") && Saved(hero, "heroCommonData", "Gold") == 400, "the level-2 jewel made for 100 gold");
            }
        }

        /// <summary>
        /// The one-key button combines everything it can and marks each level it reaches in
        /// jewelTaskData's CommonJewelDic.
        /// </summary>
        [Fact]
        public void OneKeyMakingRecordsTheLevelReachedForItsTask()
        {
            using (var game = StartWithSavedHero(hero =>
            {
                Seed(hero, "saveBagJewelData", "BagJewelData", "{\"1\":3}");
                Seed(hero, "heroCommonData", "Gold", 500);
            }))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_JewelGeneratePopup");
                game.WaitFor("btn_oneKeyGenerate");
                game.Send("click btn_oneKeyGenerate");
                // Three level-1 jewels can only make one level-2 jewel, so level 2 is the highest
                // level expected to be recorded.
                WaitForServer(game, () => hero.Saves["jewelTaskData"]["CommonJewelDic"].ToString().Contains("\"2\":true"), "level 2 recorded");
            }
        }

        [Fact]
        public void FragmentsMakeATalentThatIsEquippedAndLevelled()
        {
            using (var game = StartWithSavedHero(hero =>
            {
                // CurMaxStage 2 means the first stage is cleared, which
                // TheTalentWindowStaysShutBeforeTheFirstStageIsCleared shows the talent window
                // needs.
                Seed(hero, "heroCommonData", "CurMaxStage", 2);
                // Six fragments of talent 1 are enough both to make it and to raise it to level 2.
                Seed(hero, "heroGeniusData", "GeniusFragData", "[{\"GeniusID\":1,\"CurNum\":6}]");
            }))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_GeniusWindow");
                game.Send("click btn_allGenius");
                game.WaitFor("GeniusBookSingle(Clone)");
                // The detail popup is opened and closed, so opening it must not leave the talent
                // window stuck.
                game.Send("click btn_detail");
                game.Send("click btn_back");
                game.Send("click btn_selectGenius");
                game.WaitFor("ChangeGeniusItem(Clone)");
                game.Send("click btn_choose");
                game.WaitFor("btn_upgrade");
                game.Send("click btn_upgrade");
                // The talent must be in a slot in GeniusSlotData and at level 2 in GeniusData.
                WaitForServer(game, () => hero.Saves["heroGeniusData"]["GeniusSlotData"].ToString().Contains("\"GeniusID\":1") && hero.Saves["heroGeniusData"]["GeniusData"].ToString().Contains("\"CurLevel\":2"), "talent 1 at level 2 in a slot");
            }
        }

        [Fact]
        public void ATalentsSourceRowJumpsToItsStageOnceTheHeroHasReachedIt()
        {
            // With CurMaxStage 2 only stage 1 is open, so stage 5 is out of reach and stage 1 is
            // not.
            using (var game = StartWithSavedHero(hero => Seed(hero, "heroCommonData", "CurMaxStage", 2)))
            {
                game.Send("click btn_GeniusWindow");
                game.Send("click btn_allGenius");
                game.WaitFor("GeniusBookSingle(Clone)");
                // The fourth talent's source is stage 5, which is not yet reached, so btn_go must
                // only show the locked-stage message.
                game.Send("click btn_detail#4");
                Assert.Contains("关卡——幽暗森林-5", game.WaitFor("GeniusGeneratePopup"));
                game.Send("click btn_go");
                game.WaitFor("关卡尚未开启！");
                game.Send("click btn_close");
                game.Send("click btn_detail#1");
                Assert.Contains("关卡——幽暗森林-1", game.WaitFor("GeniusGeneratePopup"));
                game.Send("click btn_go");
                // The big map opens with stageItem1 marked focus, and the newline and indentation
                // make each part match a line under that item.
                Assert.Contains("stageItem1\n        label_name text=\"第1关 幽暗森林-1\"\n        focus", game.WaitFor("BigMapWindow"));
            }
        }

        [Fact]
        public void TheTalentWindowStaysShutBeforeTheFirstStageIsCleared()
        {
            // A new hero has cleared no stage.
            using (var game = StartWithNewHero())
            {
                game.Send("click btn_GeniusWindow");
                game.WaitFor("天赋尚未开启");
                // The leading newline and two-space indentation match only a GeniusWindow at the
                // top level of the screen dump.
                Assert.DoesNotContain("\n  GeniusWindow", game.Screen());
            }
        }

        [Fact]
        public void AJewelBoxUsedFromTheBagPaysTheJewelsItRolled()
        {
            // Two of item 26, the jewel box.
            using (var game = StartWithSavedHero(hero => Seed(hero, "heroItemData", "ItemData", "26#2")))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_BagWindow");
                game.Send("click btn_Item");
                game.WaitFor("BagItem(Clone)");
                game.Send("click BagItem(Clone)");
                game.Send("click btn_confirm");
                // The reward popup lists three level-1 jewels. The test expects the same result on
                // every roll, since the exact text is asserted.
                Assert.Contains("1个敏捷宝石\\n1个敏捷宝石\\n1个敏捷宝石", game.WaitFor("CommonRewardPopup"));
                // Using one box adds three level-1 jewels to the empty jewel bag and leaves one
                // box, "26#1".
                WaitForServer(game, () => hero.Saves["saveBagJewelData"]["BagJewelData"].ToString().Contains("\"1\":3") && hero.Saves["heroItemData"]["ItemData"].ToString().Contains("26#1"), "one silver box's 3 jewels");
            }
        }
    }
}
