/*
 * Signs in and claims a daily task through the client, then polls the server until the hero's
 * saved gold and sign-in data match. Every test starts from a new hero, except the prize-page
 * test, which seeds its sign-in save.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>J39 daily sign-in; J40 daily tasks and liveness.</summary>
    public sealed class DailyTests : GameTest
    {
        [Fact]
        public void SigningInPaysTheDaysPrizeOnceADay()
        {
            using (var game = StartWithNewHero())
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_SignUpWindow");
                game.WaitFor("SignUpPrizeItem(Clone)");
                game.Send("click SignUpButton");
                Assert.Contains("1000金币", game.WaitFor("CommonRewardPopup"));
                game.Send("click UIRoot/CommonRewardPopup/btn_close");
                game.Send("click SignUpButton");
                game.WaitFor("今天已经完成签到");
                // The sign-in save holds its data as a JSON string, so ToJson escapes the inner
                // quotes. That is why the pattern carries \" before :1.
                WaitForServer(game, () => Saved(hero, "heroCommonData", "Gold") == 1000 && hero.Saves["signUpSaveData"].ToJson().Contains("TotalSignUpCount\\\":1"), "one sign-in saved");
            }
        }

        [Fact]
        public void ASavedPrizePageShowsItsOwnPrizes()
        {
            // CurrentPrizeListID 1 selects a different prize page, and that page lists 1500 gold.
            using (var game = StartWithSavedHero(hero => Seed(hero, "signUpSaveData", "SignUpSaveData", "{\"CurrentPrizeListID\":1,\"isSignUpAvailable\":true}")))
            {
                game.Send("click btn_SignUpWindow");
                game.WaitFor("金币x1500");
            }
        }

        [Fact]
        public void ADoneDailyTaskPaysItsRewardAndLiveness()
        {
            using (var game = StartWithNewHero())
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_EDTaskPopup");
                game.WaitFor("label_complete text=\"0/100\"");
                // btn_go opens the sign-in window. Signing in there completes the task. The claim
                // then pays another 1000 gold and 20 liveness: gold 1000 + 1000 = 2000, and
                // liveness goes from 0/100 to 20/100.
                game.Send("click btn_go");
                game.WaitFor("SignUpWindow");
                game.Send("click SignUpButton");
                game.WaitFor("CommonRewardPopup");
                game.Send("click UIRoot/CommonRewardPopup/btn_close");
                game.Send("click CloseButton");
                game.WaitFor("btn_Get");
                game.Send("click btn_Get");
                game.WaitFor("label_complete text=\"20/100\"");
                WaitForServer(game, () => Saved(hero, "heroCommonData", "Gold") == 2000, "the sign-in and the task's gold saved");
            }
        }
    }
}
