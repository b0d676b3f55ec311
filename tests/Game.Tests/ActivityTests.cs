/*
 * Drives the client through the tabs of the activity hub, which btn_EDActivityPopup opens, and
 * through the Happy Seven Days window. Each test starts from a new hero or from a hero whose saves
 * are seeded first. It then sends clicks and typed text, waits for the screen to show the client's
 * answer, and uses WaitForServer to poll until the hero's saved JSON on the server agrees. Two
 * tests change server state under server.State.Lock before the game starts: one adds a gift code
 * and the other starts an activity, so the client finds them when it logs in.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>J41 the activity hub, J42 the lucky and VIP diamond wheels, J43 the growth fund, J44 gift codes, J46 Happy Seven Days.</summary>
    public sealed class ActivityTests : GameTest
    {
        [Fact]
        public void TheFirstDayOfTheSevenDayLoginIsClaimedInTheActivityHub()
        {
            using (var game = StartWithNewHero())
            {
                var hero = MyHero();
                game.Send("click btn_EDActivityPopup");
                // "第7天" (day 7) is the last row of the seven-day login list, so seeing it means
                // the hub has drawn. Every later test that opens the hub waits for it before it
                // switches tabs.
                var screen = game.WaitFor("第7天");
                Assert.Contains("label_process text=\"0/0\"", screen);
                game.Send("click btn_get");
                Assert.Contains("label_rewards text=\"50钻石\"", game.WaitFor("CommonRewardPopup"));
                Assert.Contains("btn_finish", game.Screen());
                // The popup can appear before the save lands, so the server check polls for both
                // the 50-diamond balance and day 1's entry marked received.
                WaitForServer(game, () => Saved(hero, "heroCommonData", "Diamond") == 50 &&
                    hero.Saves["activityData"]["SevenDayActivityInfo"].ToString().Contains("{\"ID\":1,\"IsReceived\":true}"),
                    "day one's 50 diamonds claimed");
            }
        }

        [Fact]
        public void PrivilegeGiftsCostDiamondsWhileTheVipGiftAndFirstPurchaseNeedAPurchase()
        {
            // The hero starts with 200 diamonds, and two gold gifts at 50 each leave 200 - 2 × 50
            // = 100, the balance checked below.
            using (var game = StartWithSavedHero(hero => Seed(hero, "heroCommonData", "Diamond", 200)))
            {
                var hero = MyHero();
                game.Send("click btn_EDActivityPopup");
                game.WaitFor("第7天");
                // With nothing bought, the first-purchase page offers only btn_go, which leads to
                // buying, and no btn_get claim.
                game.Send("click btn_firstBuy");
                var screen = game.WaitFor("首充礼包");
                Assert.Contains("btn_go", screen);
                Assert.DoesNotContain("btn_get", screen);

                // The gold gift sells twice for 50 diamonds; the VIP1 gift below it is then the one to buy.
                game.Send("click btn_priGift");
                game.WaitFor("剩余购买次数：2");
                game.Send("click btn_get");
                game.WaitFor("剩余购买次数：1");
                game.Send("click btn_get");
                game.WaitFor("剩余购买次数：0");
                WaitForServer(game, () => Saved(hero, "heroCommonData", "Diamond") == 100 &&
                    hero.Saves["timeLimitedGift"]["PrivilegeGift"].ToString().Contains("{\"ID\":1,\"CurrentPurchaseNum\":2}"),
                    "two gold gifts bought for 100 diamonds");
                // With both gold gifts sold, this btn_get belongs to the VIP1 gift. It is refused
                // with "VIP等级不足" (VIP level too low), and its count stays at 1.
                game.Send("click btn_get");
                game.WaitFor("VIP等级不足");
                Assert.Contains("剩余购买次数：1", game.Screen());
            }
        }

        [Fact]
        public void TheGrowthFundIsNotSoldBelowVip2()
        {
            // The 2000 diamonds cover the 1000 price, so the refusal can only come from the VIP
            // rule. The unchanged IsFundPurchase flag and balance show that nothing was charged.
            using (var game = StartWithSavedHero(hero => Seed(hero, "heroCommonData", "Diamond", 2000)))
            {
                var hero = MyHero();
                game.Send("click btn_EDActivityPopup");
                game.WaitFor("第7天");
                game.Send("click btn_fund");
                Assert.Contains("label_price text=\"1000\"", game.WaitFor("等级达到20级"));
                game.Send("click btn_purchase");
                game.WaitFor("VIP2才可购买");
                var screen = game.Screen();
                Assert.Contains("btn_purchase", screen);
                Assert.DoesNotContain("btn_finishPurchase", screen);
                Assert.Contains("\"IsFundPurchase\":false", hero.Saves["developFund"]["CommonFundData"].ToString());
                Assert.Equal(2000, Saved(hero, "heroCommonData", "Diamond"));
            }
        }

        [Fact]
        public void TheLuckyWheelSpendsASpinAndPays()
        {
            // The wheel is seeded with exactly one available spin and none used, so one spin
            // succeeds and the second is refused.
            using (var game = StartWithSavedHero(hero => Seed(hero, "plateData", "PlateData",
                "{\"TurnPlateAvailableTimes\":1,\"TurnPlateTimes\":0,\"BossKillTimes\":0}")))
            {
                var hero = MyHero();
                game.Send("click btn_EDActivityPopup");
                game.WaitFor("第7天");
                game.Send("click btn_plate");
                game.WaitFor("你有[FFF088FF]1[-]次抽取机会");
                game.Send("click UIRoot/EDActivityPopup/page_plate/btn_go");
                // The extra argument gives the spin's reward popup a longer wait than the default.
                game.WaitFor("CommonRewardPopup", 10);
                Assert.Contains("你有[FFF088FF]0[-]次抽取机会", game.Screen());
                // The prize may be gold, diamonds or honour, so any of the three above zero counts
                // as paid.
                WaitForServer(game, () => hero.Saves["plateData"]["PlateData"].ToString().Contains("\"TurnPlateTimes\":1") &&
                    (Saved(hero, "heroCommonData", "Gold") > 0 || Saved(hero, "heroCommonData", "Diamond") > 0 ||
                     Saved(hero, "heroCommonData", "CurrentHonour") > 0), "the spin used and its prize");
                game.Send("click UIRoot/EDActivityPopup/page_plate/btn_go");
                // "次数不足" (not enough times) answers the second spin once the single spin is spent.
                game.WaitFor("次数不足");
            }
        }

        [Fact]
        public void TheDiamondWheelCostsDiamondsAndCountsTowardTotalSpending()
        {
            // Starting from 100, one spin at 20 leaves 80. If the prize itself is 50 diamonds, the
            // balance reads 80 + 50 = 130, which is why either value passes.
            using (var game = StartWithSavedHero(hero => Seed(hero, "heroCommonData", "Diamond", 100)))
            {
                var hero = MyHero();
                game.Send("click btn_EDActivityPopup");
                game.WaitFor("第7天");
                game.Send("click btn_privilegePlate");
                Assert.Contains("label_price text=\"20\"", game.WaitFor("当前特权最多1次"));
                game.Send("click UIRoot/EDActivityPopup/page_privilegePlate/btn_go");
                game.WaitFor("CommonRewardPopup", 10);
                // Besides the balance, the spin must raise CurrentPlateTime to 1 and add its 20
                // diamonds to TotalCostDiamond, the total-spending counter.
                WaitForServer(game, () => (Saved(hero, "heroCommonData", "Diamond") == 80 || Saved(hero, "heroCommonData", "Diamond") == 130) &&
                    hero.Saves["activityData"]["SevenDayActivity"].ToString().Contains("\"CurrentPlateTime\":1") &&
                    hero.Saves["timeLimitedGift"]["CommonTimeLimitedActivity"].ToString().Contains("\"TotalCostDiamond\":20"),
                    "one diamond spin for 20 diamonds");
                game.Send("click UIRoot/CommonRewardPopup/btn_close");
                // The page allows at most one spin at the current privilege ("当前特权最多1次"), so after
                // one spin the next btn_go is refused.
                game.WaitFor("你已经抽取[FFF088FF]1[-]次");
                game.Send("click UIRoot/EDActivityPopup/page_privilegePlate/btn_go");
                game.WaitFor("次数不足");
            }
        }

        [Fact]
        public void AGiftCodeSendsItsRewardsByMailOnce()
        {
            // The code is registered in the shared server state under its lock before the client
            // starts, so the exchange request can find it.
            lock (server.State.Lock)
            {
                server.State.GiftCodes.Add(new GameServer.GiftCode { Code = "TEST-CODE", Rewards = new[] { ("Diamond", 300, 0) } });
            }
            using (var game = StartWithNewHero())
            {
                var hero = MyHero();
                game.Send("click btn_EDActivityPopup");
                game.WaitFor("第7天");
                game.Send("click btn_changeCode");
                game.WaitFor("input_changeCode");
                game.Send("type input_changeCode TEST-CODE");
                game.Send("click UIRoot/EDActivityPopup/page_changeCode/btn_get");
                game.WaitFor("兑换成功");
                // The reward comes as a mail, not as a balance change. Assert.Single at the end
                // shows that neither the reused code nor the unknown one sent a second mail.
                WaitForServer(game, () => hero.Mails.Any(m => m.Rewards.Any(r => r.Type == "Diamond" && r.Value == 300)), "the code's mail");
                game.Send("type input_changeCode TEST-CODE");
                game.Send("click UIRoot/EDActivityPopup/page_changeCode/btn_get");
                game.WaitFor("该兑换码已使用");
                game.Send("type input_changeCode NO-SUCH-CODE");
                game.Send("click UIRoot/EDActivityPopup/page_changeCode/btn_get");
                game.WaitFor("兑换码无效");
                Assert.Single(hero.Mails);
            }
        }

        [Fact]
        public void ADungeonDoubleDayGivesSixFreeDungeonTimes()
        {
            lock (server.State.Lock)
            {
                // The double-dungeon activity is started first. Setting GameDay back one day makes
                // the login a new day, and that day's reset gives the doubled count of six free
                // dungeon runs.
                server.State.StartActivity("btn_dungeonDouble", 0);
            }
            using (var game = StartWithSavedHero(hero => hero.GameDay = hero.GameDay.AddDays(-1)))
            {
                var hero = MyHero();
                game.Send("click btn_EDActivityPopup");
                game.WaitFor("第7天");
                game.Send("click btn_dungeonDouble");
                game.WaitFor("活动期间，地牢免费次数翻倍。");
                WaitForServer(game, () => hero.Saves["dailyResetData"]["DailyResetData"].ToString().Contains("\"LeftDungeonStageRushTime\":6"),
                    "six free dungeon times on the new day");
            }
        }

        [Fact]
        public void APowerRankChestReachedIsClaimedOnce()
        {
            // MaxFight 1500 passes the first chest's 1000 threshold, shown as "1500/1000". After
            // the claim, btn_get is gone, so the chest cannot be claimed again.
            using (var game = StartWithSavedHero(hero => Seed(hero, "gameStatisticData", "GameStatisticData", "{\"MaxFight\":1500}")))
            {
                var hero = MyHero();
                game.Send("click btn_EDActivityPopup");
                game.WaitFor("第7天");
                game.Send("click btn_powerRank");
                Assert.Contains("label_process text=\"1500/1000\"", game.WaitFor("战力达到5000"));
                game.Send("click btn_get");
                game.WaitFor("CommonRewardPopup");
                WaitForServer(game, () => Saved(hero, "heroCommonData", "Diamond") == 50 &&
                    hero.Saves["powerRankReward"]["PowerRankReward"].ToString().Contains("{\"ID\":1,\"IsReceived\":true}"), "the first chest's 50 diamonds");
                Assert.DoesNotContain("btn_get", game.Screen());
            }
        }

        [Fact]
        public void AHappySevenDaysTaskDoneIsClaimedAndLaterDaysStayLocked()
        {
            // RefineNum 1 meets day 1's task "精炼装备1次" (refine equipment once). The claim pays
            // 10000 gold and 20 diamonds. Day 2 is still locked, so btn_getAll is answered with
            // "还未能领取" (not yet claimable).
            using (var game = StartWithSavedHero(hero => Seed(hero, "gameStatisticData", "GameStatisticData", "{\"RefineNum\":1}")))
            {
                var hero = MyHero();
                game.Send("click btn_HappySevenDayWindow");
                Assert.Contains("label_process text=\"1\"", game.WaitFor("精炼装备1次"));
                game.Send("click btn_get");
                Assert.Contains("label_receiveNum text=\"1\"", game.WaitFor("btn_finish"));
                WaitForServer(game, () => Saved(hero, "heroCommonData", "Gold") == 10000 && Saved(hero, "heroCommonData", "Diamond") == 20 &&
                    hero.Saves["happySeven"]["HappySevenData"].ToString().Contains("{\"Id\":1,\"IsReceived\":true}"),
                    "day one's task claimed");
                game.Send("click btn_day2");
                game.WaitFor("第2天开启");
                game.Send("click btn_getAll");
                game.WaitFor("还未能领取");
            }
        }
    }
}
