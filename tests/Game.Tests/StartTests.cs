/*
 * Runs the game from launch to its first stage: the login window, the district list, guest login,
 * creating and selecting a hero, recovering saves on a new device, name checks, the first fight
 * and stage chests. Each test starts the game through a base-class helper (StartGame, Login,
 * StartWithNewHero or StartWithSavedHero). It reads the screen listing the game returns and
 * inspects the server's State for accounts, heroes and saves.
 */
using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>J0 start, J1 log in, J2 create or select a hero and enter the game, J8 fight through a stage and open its chests: through
    /// the program as the host builds it, against the stand-in server in this process.</summary>
    public sealed class StartTests : GameTest
    {
        [Fact]
        public void StartShowsTheLoginWindowWithTheDistrictFromTheList()
        {
            using (var game = StartGame())
            {
                string screen = game.Screen();
                // The login window must show the first district from the list, whose name begins
                // with 1区.
                Assert.Contains("label_disName text=\"1区", screen);
                Assert.Contains("label_versionName", screen);
            }
        }

        [Fact]
        public void DistrictPageListsTheDistrictsAndQuickLoginLogsInAsAGuest()
        {
            using (var game = StartGame())
            {
                game.Send("click btn_district");
                string firstList = game.Screen();
                Assert.Contains("DistrictItem(Clone)", firstList);
                game.Send("click DistrictItem(Clone)");
                game.Send("click btn_close");
                game.Send("click btn_district");
                // Splitting on the item name counts the DistrictItem entries; the count must not
                // change when the page is reopened, so reopening adds no duplicate items.
                Assert.Equal(firstList.Split("DistrictItem(Clone)").Length, game.Screen().Split("DistrictItem(Clone)").Length);
                game.Send("click btn_close");

                Login(game).WaitFor("CreateHeroWindow");
                // Quick login must have registered an account under the device name test-device.
                Assert.True(server.State.AccountsByName.ContainsKey("test-device"));
            }
        }

        [Fact]
        public void CreatingAHeroEntersTheMainSceneAndASecondStartSelectsIt()
        {
            using (var game = StartGame())
            {
                Login(game).WaitFor("CreateHeroWindow");
                game.Send("click btn_Mage");
                game.Send("type name_input 勇者");
                game.Send("click btn_create");
                string screen = game.WaitFor("MenuFixWindow");
                Assert.DoesNotContain("LoadingPopup", screen);
                // The first game is quit, so the second start below is a fresh launch against the
                // same server state.
                game.Quit();
            }
            // Single also asserts that exactly one hero was created.
            var hero = server.State.Heroes.Values.Single();
            Assert.Equal("勇者", hero.Name);
            Assert.NotEmpty(hero.Saves);

            using (var game = StartGame())
            {
                // The second launch logs in to the same account and gets the hero selection window
                // instead of the creation window.
                string select = Login(game).WaitFor("SelectHeroWindow");
                Assert.Contains("label_name text=\"勇者\"", select);
                game.Send("click btn_start");
                // The leading newline and indent match FightWindow only at the start of a listing
                // line, not inside a longer name such as btn_FightWindow.
                string screen = game.WaitFor("\n  FightWindow");
                Assert.Contains("MenuFixWindow", screen);
            }
        }

        [Fact]
        public void ANewDeviceRecoversTheHeroFromTheServersSaves()
        {
            // The seeded attribute object is kept so it can be compared with what the server holds
            // after the game has run.
            LitJson.JsonData attributes = null;
            using (var game = StartWithSavedHero(hero =>
            {
                attributes = hero.Saves["heroAttriData"];
                attributes["Strength"] = 7.0;
            }))
            {
                game.Quit();
            }
            var saved = server.State.Heroes.Values.Single().Saves["heroAttriData"];
            // The server's save must be a different object holding the same 7.0, so the value made
            // a round trip through the game rather than staying in the seeded object.
            Assert.NotSame(attributes, saved);
            Assert.Equal(7.0, (double)saved["Strength"]);
        }

        [Fact]
        public void ANameWithAForbiddenWordIsRefused()
        {
            using (var game = StartGame())
            {
                Login(game).WaitFor("CreateHeroWindow");
                // A name containing a forbidden word must be refused with a short popup, and no
                // hero may be created.
                game.Send("type name_input 我是GM");
                game.Send("click btn_create");
                game.WaitFor("ShortPopUpWindow");
                Assert.Empty(server.State.Heroes);
                Assert.Contains("CreateHeroWindow", game.Screen());
            }
        }

        [Fact]
        public void ANameAnotherHeroHasIsRefusedAndThePlayerCanTryAgain()
        {
            bool isRegister;
            // Another account already owns a hero with the name this test then tries to use.
            server.State.CreateHero(server.State.FindOrCreateAccount("other-device", out isRegister), "Warrior", "勇者", "1");
            using (var game = StartGame())
            {
                Login(game).WaitFor("CreateHeroWindow");
                game.Send("type name_input 勇者");
                game.Send("click btn_create");
                // The game must show the name-taken message and return to the creation window
                // without a loading popup, and the server must still hold only the one hero.
                game.WaitFor("名字已被使用");
                Assert.DoesNotContain("LoadingPopup", game.WaitFor("CreateHeroWindow"));
                Assert.Single(server.State.Heroes);
            }
        }

        [Fact]
        public void TheFightWindowStartsTheFightAndTheHeroClearsTheFirstStage()
        {
            using (var game = StartWithNewHero())
            {
                game.Send("click btn_FightWindow");
                var hero = server.State.Heroes.Values.Single();
                // CurMaxStage reaching 2 or more means stage 1 was cleared; the fight gets up to
                // 90 seconds.
                WaitForServer(game, () => Saved(hero, "heroCommonData", "CurMaxStage") >= 2, "stage 1 cleared", 90);
            }
        }

        [Fact]
        public void AStageChestOpenedInTheFightWindowPaysAndShowsItsRewards()
        {
            // One chest paying 50 gold; its reward list is a JSON string nested inside the JSON
            // array, which is why the inner quotes are escaped twice.
            using (var game = StartWithSavedHero(hero => Seed(hero, "edStageChestData", "EDStageChestData",
                "[{\"ID\":1,\"ChestListSaveKey\":\"[{\\\"RewardType\\\":\\\"Gold\\\",\\\"Value\\\":50,\\\"ID\\\":0}]\"}]")))
            {
                var hero = server.State.Heroes.Values.Single();
                // The chest counter must show 1 before the chest is opened and 0 after.
                game.WaitFor("label_stageChest text=\"关卡宝箱：1\"");
                game.Send("click btn_openStageChest");
                var screen = game.WaitFor("CommonRewardPopup");
                Assert.Contains("关卡宝箱：0", screen);
                Assert.Contains("label_rewards text=\"50金币\"", screen);
                // Opening the chest pays 0 + 50 gold and empties the saved chest array.
                WaitForServer(game, () => Saved(hero, "heroCommonData", "Gold") == 50 && hero.Saves["edStageChestData"]["EDStageChestData"].ToString() == "[]", "the chest's 50 gold");
            }
        }
    }
}
