/*
 * Runs refining, melting, making and fashion through the client. Each hero's saves are seeded with
 * just the gear, gold, melt value or fashion the job needs, using WornArmour for the refine tests.
 * After each action the test checks the popup text and then polls until the server's saves show
 * the matching change. One test quits and starts the same hero again to show that a refine level
 * survives a restart.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>J20 refine an equipment slot, J21 melt equipment and make new equipment, J22 wear fashion: on a hero
    /// whose saves hold what the job needs.</summary>
    public sealed class ForgeTests : GameTest
    {
        /// <summary>
        /// A single white item 104, worn at level 1. Its slot on the hero detail screen is
        /// equip_Armour, which the refine tests click.
        /// </summary>
        const string WornArmour = "[{\"ID\":104,\"CurLevel\":1,\"IsEquiped\":true,\"ColorName\":\"White\"}]";

        [Fact]
        public void RefiningTheWornArmourRaisesItsSlotForTheLevelsGold()
        {
            using (var game = StartWithSavedHero(hero =>
            {
                Seed(hero, "heroEquipData", "WearEquipData", WornArmour);
                Seed(hero, "heroCommonData", "Gold", 1000);
            }))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_HeroDetailWindow");
                game.Send("click UIRoot/HeroDetailWindow/equip_Armour/existed/btn_curEquip");
                game.WaitFor("EquipDetailPopup");
                game.Send("click btn_refineEquip");
                game.WaitFor("label_cost text=\"100\"");
                game.Send("click UIRoot/RefinePopup/btn_refine");
                game.WaitFor("label_level text=\"1/10\"");
                game.Send("click UIRoot/RefinePopup/btn_close");
                game.WaitFor("equipName text=\"+1 ");
                // Refine level 1 costs the 100 shown, so the seeded 1000 gold drops to 900 and the
                // Armour slot is saved at level 1.
                WaitForServer(game, () => hero.Saves["heroRefineData"].ToJson().Contains("{\"Position\":\"Armour\",\"CurrentLevel\":1") && Saved(hero, "heroCommonData", "Gold") == 900, "the armour slot at refine level 1 for 100 gold");
            }
        }

        [Fact]
        public void TheRefineLevelStopsAtTheHerosLevel()
        {
            using (var game = StartWithSavedHero(hero =>
            {
                Seed(hero, "heroEquipData", "WearEquipData", WornArmour);
                Seed(hero, "heroCommonData", "Gold", 1000);
            }))
            {
                game.Send("click btn_HeroDetailWindow");
                game.Send("click UIRoot/HeroDetailWindow/equip_Armour/existed/btn_curEquip");
                game.WaitFor("EquipDetailPopup");
                game.Send("click btn_refineEquip");
                game.Send("click UIRoot/RefinePopup/btn_refine");
                game.WaitFor("label_level text=\"1/10\"");
                game.Send("click UIRoot/RefinePopup/btn_refine");
                // The second refine is refused with "精炼等级不能超过英雄等级" (refine level cannot exceed
                // hero level), and the label stays at 1/10.
                Assert.Contains("label_level text=\"1/10\"", game.WaitFor("精炼等级不能超过英雄等级"));
            }
        }

        [Fact]
        public void ASlotRankedUpPastTenRefinesOnAndTheGameStartsAgainWithIt()
        {
            using (var game = StartWithSavedHero(hero =>
            {
                Seed(hero, "heroEquipData", "WearEquipData", WornArmour);
                // Hero level 15 lets the slot pass refine level 10. The seeded gold and items feed
                // the quick refine and the steps that follow.
                Seed(hero, "heroCommonData", "CurLevel", 15);
                Seed(hero, "heroCommonData", "Gold", 9000);
                Seed(hero, "heroItemData", "ItemData", "2#5");
            }))
            {
                game.Send("click btn_HeroDetailWindow");
                game.Send("click UIRoot/HeroDetailWindow/equip_Armour/existed/btn_curEquip");
                game.WaitFor("EquipDetailPopup");
                game.Send("click btn_refineEquip");
                // After the quick refine, the cost reads 2000. One refine changes it to 1100, and
                // the next reaches level 11, where the cap shown moves from 10 to 20.
                game.Send("click UIRoot/RefinePopup/btn_quickRefine");
                game.WaitFor("label_cost text=\"2000\"");
                game.Send("click UIRoot/RefinePopup/btn_refine");
                game.WaitFor("label_cost text=\"1100\"");
                game.Send("click UIRoot/RefinePopup/btn_refine");
                game.WaitFor("label_level text=\"11/20\"");
                // Quitting ends this session. StartWithChosenHero then reopens the same hero, and
                // "+11" shows that the level survived the restart.
                game.Quit();
            }
            using (var game = StartWithChosenHero())
            {
                game.Send("click btn_HeroDetailWindow");
                game.Send("click UIRoot/HeroDetailWindow/equip_Armour/existed/btn_curEquip");
                game.WaitFor("equipName text=\"+11 ");
            }
        }

        [Fact]
        public void MeltingTheBagsWhiteEquipmentGivesItsMeltValue()
        {
            // The bag holds one unequipped white item 104, the only thing btn_White can select.
            using (var game = StartWithSavedHero(hero => Seed(hero, "heroEquipData", "BagEquipData", "[{\"ID\":104,\"CurLevel\":1,\"IsEquiped\":false,\"ColorName\":\"White\"}]")))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_BagWindow");
                game.WaitFor("EquipItem(Clone)");
                game.Send("click btn_melt");
                game.WaitFor("meltPage");
                game.Send("click btn_White");
                game.WaitFor("label_getValue text=\"1\"");
                game.Send("click btn_melt");
                game.WaitFor("获得熔炼值1");
                // Melting gives 1 melt value, and the bag's JSON no longer contains any White
                // item.
                WaitForServer(game, () => Saved(hero, "heroCommonData", "MeltValue") == 1 && !hero.Saves["heroEquipData"]["BagEquipData"].ToString().Contains("White"), "the white armour melted into 1 melt value");
            }
        }

        [Fact]
        public void MakingAForgePieceSpendsMeltValueAndPutsItInTheBag()
        {
            // Making the first piece costs 10 of the seeded 25 melt value, leaving 15, and puts a
            // Green item in the bag.
            using (var game = StartWithSavedHero(hero => Seed(hero, "heroCommonData", "MeltValue", 25)))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_BuildWindow");
                game.WaitFor("label_cost text=\"10\"");
                game.Send("click UIRoot/MeltWindow/makePage/make_1/btn_make");
                game.WaitFor("打造成功");
                WaitForServer(game, () => Saved(hero, "heroCommonData", "MeltValue") == 15 && hero.Saves["heroEquipData"]["BagEquipData"].ToString().Contains("Green"), "a green piece made for 10 melt value");
            }
        }

        [Fact]
        public void MakingWithoutEnoughMeltValueIsRefused()
        {
            using (var game = StartWithNewHero())
            {
                game.Send("click btn_BuildWindow");
                game.WaitFor("label_cost text=\"10\"");
                game.Send("click UIRoot/MeltWindow/makePage/make_1/btn_make");
                // The new hero cannot cover the 10 cost, so making is refused with "熔炼值不足" (not
                // enough melt value).
                game.WaitFor("熔炼值不足");
            }
        }

        [Fact]
        public void AHelmetFashionFromTheBagIsWornAndSavedWorn()
        {
            // Fashion 1 sits in the bag and is worn into the empty helmet slot. Once saved worn,
            // the slot shows it under existed with its name.
            using (var game = StartWithSavedHero(hero => Seed(hero, "heroFashionData", "BagFashionData", "[{\"FashionId\":1}]")))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_HeroDetailWindow");
                game.Send("click UIRoot/HeroDetailWindow/fashion_Helmet/btn_empty");
                game.WaitFor("ChangeFashionItem(Clone)");
                game.Send("click UIRoot/ChangeFashionPopup/availableFashionList/ChangeFashionItem(Clone)/btn_loadOrUnload");
                game.WaitFor("时装更换成功");
                WaitForServer(game, () => hero.Saves["heroFashionData"]["WearFashionData"].ToString().Contains("\"FashionId\":1"), "the helmet fashion worn");
                game.Send("click UIRoot/HeroDetailWindow/fashion_Helmet/existed/btn_curFashion");
                game.WaitFor("fashionName text=\"见习头盔\"");
            }
        }
    }
}
