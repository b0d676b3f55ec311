/*
 * End-to-end tests that drive the game client through its main menu with text commands and then
 * check both the screen text and the hero state the server keeps. Each test starts a client with a
 * new hero, a hero seeded with saved fields, or the hero chosen before. It then sends clicks and
 * typed input by object name or UI path, and waits for a name or label text to appear before
 * acting again. Effects on the server are polled with WaitForServer, because the client can show a
 * result before the server has stored it.
 */
using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>J4 log out, J6 profile and rename, J7 settings, J3 announcements, J10 offline bonus and the mystery
    /// gift, J9 fast fight: from the main menu's buttons.</summary>
    public sealed class AccountTests : GameTest
    {
        [Fact]
        public void LoggingOutFromTheSettingsReturnsToTheLoginWindowAndTheHeroGoesOffline()
        {
            using (var game = StartWithNewHero())
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_SettingPopup");
                // The settings popup shows the hero's server UUID as its ID label, which ties this
                // client to the single hero in the server state.
                Assert.Contains("label_id text=\"ID:" + hero.HeroUUID + "\"", game.WaitFor("btn_fightSetting"));
                game.Send("click btn_quit");
                game.WaitFor("btn_yes");
                game.Send("click btn_yes");
                game.WaitFor("btn_quickLogin");
                // Reaching the login window only shows the client's side of logging out, so the
                // server clearing the session is awaited separately; logging in again must then
                // reach hero selection.
                WaitForServer(game, () => hero.Session == null, "the hero logged out");
                Login(game).WaitFor("SelectHeroWindow");
            }
        }

        [Fact]
        public void RenamingTheHeroCostsItsDiamondsAndTheServerKeepsTheNewName()
        {
            using (var game = StartWithSavedHero(hero => Seed(hero, "heroCommonData", "Diamond", 150)))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_AccountDetailPopup");
                game.WaitFor("label_nameTitle");
                game.Send("click btn_changeName");
                // Worked numbers: the hero is seeded with 150 diamonds and the rename price shows
                // 100, so the server must end with 150 − 100 = 50.
                Assert.Contains("label_price text=\"100\"", game.WaitFor("label_old"));
                game.Send("type name_input 新名字");
                game.Send("click btn_go");
                game.WaitFor("label_nameTitle text=\"新名字\"");
                WaitForServer(game, () => hero.Name == "新名字" && Saved(hero, "heroCommonData", "Diamond") == 50, "the new name and the diamonds paid");
            }
        }

        [Fact]
        public void AHeroShortOfDiamondsCannotRename()
        {
            using (var game = StartWithNewHero())
            {
                var hero = server.State.Heroes.Values.Single();
                var name = hero.Name;
                game.Send("click btn_AccountDetailPopup");
                game.WaitFor("label_nameTitle");
                game.Send("click btn_changeName");
                game.WaitFor("label_old");
                game.Send("type name_input 新名字");
                game.Send("click btn_go");
                // A new hero cannot pay the rename price, so the refusal text appears and the name
                // read below must equal the one taken before the attempt.
                game.WaitFor("钻石不足");
                lock (server.State.Lock)
                    Assert.Equal(name, hero.Name);
            }
        }

        [Fact]
        public void VolumesAndAutoSellSettingsAreKeptWhenTheSettingsOpenAgainAndAfterARestart()
        {
            using (var game = StartWithNewHero())
            {
                game.Send("click btn_SettingPopup");
                game.Send("click btn_setting");
                game.WaitFor("backVolumeSlider");
                // Sliders are set by typing a value; 0.4 and 0.3 are what the reopened popup must
                // show as value=0.4 and value=0.3.
                game.Send("type totalvolumeSlider 0.4");
                game.Send("type backVolumeSlider 0.3");
                game.Send("click UIRoot/SettingPopup/btn_close");
                game.Send("click btn_SettingPopup");
                game.Send("click btn_fightSetting");
                game.WaitFor("btn_Blue");
                // btn_Blue is the auto-sell choice switched on; after reopening, its "on" child
                // must be listed under btn_Blue, just before btn_Purple.
                game.Send("click btn_Blue");
                game.Send("click UIRoot/FightSettingPopup/btn_close");
                game.Send("click UIRoot/SettingPopup/btn_close");

                game.Send("click btn_SettingPopup");
                game.Send("click btn_setting");
                var screen = game.WaitFor("backVolumeSlider");
                Assert.Contains("totalvolumeSlider value=0.4", screen);
                Assert.Contains("backVolumeSlider value=0.3", screen);
                game.Send("click UIRoot/SettingPopup/btn_close");
                game.Send("click btn_SettingPopup");
                game.Send("click btn_fightSetting");
                // The screen text lists one child per line with indentation; stripping \r lets the
                // expected \n-joined text match whatever line ending the client writes.
                Assert.Contains("btn_Blue\n      on\n    btn_Purple", game.WaitFor("btn_Gold").Replace("\r", ""));
                // Quitting ends this client so the second one below starts against the same
                // server; after that restart only the background volume is checked.
                game.Quit();
            }
            using (var game = StartWithChosenHero())
            {
                game.Send("click btn_SettingPopup");
                game.Send("click btn_setting");
                Assert.Contains("backVolumeSlider value=0.3", game.WaitFor("backVolumeSlider"));
            }
        }

        [Fact]
        public void AHeroPastTheWelcomeGuideReadsTheServersAnnouncementOnEnteringTheGame()
        {
            using (var game = StartWithSavedHero(hero =>
            {
                // Marking the guide finished puts the hero past the welcome guide, and the
                // announcement is set on the server before the client enters, so the popup must
                // show it.
                Seed(hero, "guiderData", "GuiderData", "[{\"Tag\":0,\"IsFinished\":true}]");
                server.State.AnnouncementContent = "今晚维护";
            }))
            {
                Assert.Contains("label_content text=\"今晚维护\"", game.WaitFor("AnnouncementPopup"));
            }
        }

        [Fact]
        public void TwoHoursOfflinePayTheStagesGoldOnEnteringTheGame()
        {
            // The server clock runs two hours ahead, so the hero appears to have been offline that
            // long.
            using (var game = StartWithSavedHero(hero => server.State.Clock = () => DateTime.Now.AddHours(2)))
            {
                // Worked numbers: 120 minutes at 100 gold a minute is 12000; the check uses >= so
                // that gold counted for any extra time still passes.
                var hero = server.State.Heroes.Values.Single();
                // Stage 1 pays 100 gold a minute.
                WaitForServer(game, () => Saved(hero, "heroCommonData", "Gold") >= 12000, "two hours of gold", 30);
            }
        }

        [Fact]
        public void TheMysteryGiftPaysOnceAnHour()
        {
            using (var game = StartWithNewHero())
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click mysteryGift");
                game.WaitFor("label_rewards text=\"1000金币\"");
                // Both the 1000 gold and a claim count of one must be saved; the second click then
                // shows the message instead of another reward.
                WaitForServer(game, () => Saved(hero, "heroCommonData", "Gold") == 1000 && hero.Saves["offlineRewardData"]["OfflineRewardData"].ToString().Contains("\"TodayGetTimes\":1"), "the gift's gold and its claim");
                game.Send("click UIRoot/CommonRewardPopup/btn_close");
                game.Send("click mysteryGift");
                game.WaitFor("可以领取神秘好礼哦！");
            }
        }

        [Fact]
        public void AFastFightPaysTwoHoursOfTheStageFreeThenCostsDiamonds()
        {
            using (var game = StartWithNewHero())
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_FastFightPopup");
                // The first fast fight of the day is free (price 0) with three left.
                Assert.Contains("label_price text=\"0\"", game.WaitFor("label_leftTimes text=\"3\""));
                game.Send("click btn_fastFight");
                // It pays 12000 gold, two hours of stage 1 at the 100 a minute noted in the
                // offline test; the count then drops to 2 and the price rises to 20.
                Assert.Contains("label_gold text=\"12000\"", game.WaitFor("OfflineBonusPopup"));
                Assert.Contains("label_price text=\"20\"", game.WaitFor("label_leftTimes text=\"2\""));
                // The saved FastFightTime_Num of 2 matches the two left on screen; a new hero
                // lacks 20 diamonds, so the next fast fight is refused.
                WaitForServer(game, () => Saved(hero, "heroCommonData", "Gold") >= 12000 && hero.Saves["dailyResetData"]["DailyResetData"].ToString().Contains("\"FastFightTime_Num\":2"), "the bonus gold and the fast fight counted");
                game.Send("click UIRoot/OfflineBonusPopup/btn_close");
                game.Send("click btn_fastFight");
                game.WaitFor("钻石不足");
            }
        }

        [Fact]
        public void SweepsOfTheLastClearedStageAreCountedAndMoreAreBoughtWithDiamonds()
        {
            using (var game = StartWithSavedHero(hero =>
            {
                // Stage 2 as the highest cleared stage is the stage that gets swept; the 50
                // diamonds cover the sweep bought later.
                Seed(hero, "heroCommonData", "CurMaxStage", 2);
                Seed(hero, "heroCommonData", "Diamond", 50);
            }))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_FastFightPopup");
                game.WaitFor("label_rushTimes text=\"3\"");
                // Three free sweeps, each closing its reward popup before the next click.
                for (int i = 0; i < 3; i++)
                {
                    game.Send("click btn_rush");
                    game.WaitFor("CommonRewardPopup");
                    game.Send("click UIRoot/CommonRewardPopup/btn_close");
                }
                game.WaitFor("label_rushTimes text=\"0\"");
                // The rewards of the three sweeps must reach the saved item data as the text 2#30.
                WaitForServer(game, () => hero.Saves["heroItemData"]["ItemData"].ToString().Contains("2#30"), "the metal of three sweeps");
                game.Send("click btn_rush");
                // With no free sweeps left, the next click offers one for 10 diamonds; buying it
                // gives one sweep, raises the next price to 20 and leaves 50 − 10 = 40 diamonds.
                Assert.Contains("label_price text=\"10\"", game.WaitFor("NormalPurchasePopup"));
                game.Send("click btn_purchase");
                Assert.Contains("label_price text=\"20\"", game.WaitFor("label_rushTimes text=\"1\""));
                WaitForServer(game, () => Saved(hero, "heroCommonData", "Diamond") == 40, "the sweep paid");
            }
        }
    }
}
