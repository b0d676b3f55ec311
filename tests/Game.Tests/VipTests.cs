/*
 * Checks the recharge window, VIP gifts and the month card against heroes whose VIP level, spent
 * money or card end time are set before the game starts. Each test opens a popup, reads labels
 * from the screen and, where something is paid out, waits for the server to save it. Reads of hero
 * fields are made under the server's state lock or through WaitForServer.
 */
using System;
using Xunit;

namespace Game.Tests
{
    /// <summary>J36 recharge and VIP progress, J37 VIP gifts, J38 month card and ultra card.</summary>
    public sealed class VipTests : GameTest
    {
        [Fact]
        public void TheRechargeWindowShowsVipProgressAndABuyIsNeverPaid()
        {
            // VIP level 3 with PrivilegeMoney 120; the recharge window shows the 120 as 1200 out
            // of the 1980 needed for VIP4.
            using (var game = StartWithSavedHero(hero => { hero.Privilege = 3; hero.PrivilegeMoney = 120; }))
            {
                game.Send("click btn_EDPurchasePopup");
                var screen = game.WaitFor("PurchaseItem(Clone)");
                Assert.Contains("label_CVIP text=\"VIP3\"", screen);
                Assert.Contains("label_fill text=\"1200/1980\"", screen);
                Assert.Contains("label_NextVIP text=\"VIP4\"", screen);
                // The stand-in billing never pays: the buy asks no channel, and no diamonds come.
                game.Send("click btn_purchase");
                // The six-second wait gives a payment time to arrive, and afterward the progress,
                // diamonds and VIP fields must all be unchanged.
                game.Send("wait 6");
                Assert.Contains("label_fill text=\"1200/1980\"", game.Screen());
                var me = MyHero();
                lock (server.State.Lock)
                {
                    Assert.Equal(0, Saved(me, "heroCommonData", "Diamond"));
                    Assert.Equal(3, me.Privilege);
                    Assert.Equal(120, me.PrivilegeMoney);
                }
            }
        }

        [Fact]
        public void AVipHeroTakesTheGiftOfItsLevelButNotOfTheNext()
        {
            using (var game = StartWithSavedHero(hero => { hero.Privilege = 3; hero.PrivilegeMoney = 120; }))
            {
                game.Send("click btn_PrivilegePopup");
                // The gift popup opens on the VIP4 page, whose gift is refused for a VIP3 hero;
                // spr_left steps back to the VIP3 page, whose gift pays 200 diamonds.
                Assert.Contains("VIP4 特权信息", game.WaitFor("rewardContent"));
                game.Send("click btn_get");
                Assert.Contains("尚未达到vip等级", game.WaitFor("ShortPopUpWindow"));
                game.Send("click spr_left");
                Assert.Contains("VIP3 特权信息", game.Screen());
                game.Send("click btn_get");
                Assert.Contains("200钻石", game.WaitFor("CommonRewardPopup"));
                var me = MyHero();
                // SavedString returns the empty default when the key is missing, and the gift must
                // be saved as received for VIPID 3.
                WaitForServer(game, () => Saved(me, "heroCommonData", "Diamond") == 200
                    && GameServer.GameState.SavedString(me, "privilegeRewardData", "PrivilegeRewardData", "").Contains("\"VIPID\":3,\"IsReceived\":true"),
                    "the VIP 3 gift taken and its diamonds saved");
            }
        }

        [Fact]
        public void AMonthCardHolderTakesTheDaysDiamondsOnce()
        {
            // Ending the card ten days and one hour from the server's now makes the popup show
            // 剩余10天 with no purchase button.
            using (var game = StartWithSavedHero(hero => hero.MonthCardEnd = server.State.Now.AddDays(10).AddHours(1)))
            {
                game.Send("click btn_MonthCardPopup");
                var screen = game.WaitFor("monthCard_btn_get");
                Assert.Contains("剩余10天", screen);
                Assert.DoesNotContain("monthCard_btn_purchase", screen);
                game.Send("click monthCard_btn_get");
                Assert.Contains("100钻石", game.WaitFor("CommonRewardPopup"));
                // After the diamonds are taken, the get button is replaced by
                // monthCard_btn_finish.
                Assert.Contains("monthCard_btn_finish", game.Screen());
                var me = MyHero();
                // MonthCardTakenDay must equal the game day of the server's now, and 0 + 100
                // diamonds must be saved.
                WaitForServer(game, () => me.MonthCardTakenDay == GameServer.GameState.GameDayOf(server.State.Now)
                    && Saved(me, "heroCommonData", "Diamond") == 100, "the month card's diamonds taken today and saved");
            }
        }
    }
}
