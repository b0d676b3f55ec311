/*
 * Drives the general store, the weekly dress store, gold bought with diamonds and talent draws,
 * checking both the screen and the server's saves. Each test seeds the currencies and store
 * contents it needs before the game starts. It buys or draws through clicks, then polls the saves
 * until prices are paid and counters move. Full object paths pick one button among several with
 * the same name.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>J33 general store, J34 weekly dress store, J35 buy gold with diamonds, J28 draw talents.</summary>
    public sealed class StoreTests : GameTest
    {
        /// <summary>Six slots of one sweep ticket (item 20) for 10 diamonds each.</summary>
        static readonly string SixTickets = "[" + string.Join(",", Enumerable.Range(1, 6).Select(id =>
            "{\"ID\":" + id + ",\"Num\":1,\"ThisUsedItemType\":\"Diamond\",\"Price\":10,\"TheItemRewardType\":\"Item\"," +
            "\"IsSoldOut\":false,\"DiscountNum\":0,\"DiscountLabel\":\"\",\"storeItemId\":20,\"eSaveData\":{}}")) + "]";

        /// <summary>
        /// Seeds 100 diamonds and six 10-diamond ticket slots, then buys one slot and refreshes:
        /// 100 - 10 = 90 after the buy, and 90 - 20 = 70 after the refresh.
        /// </summary>
        [Fact]
        public void BuyingInTheStorePaysItsPriceAndARefreshPaysDiamonds()
        {
            using (var game = StartWithSavedHero(hero =>
            {
                Seed(hero, "heroCommonData", "Diamond", 100);
                Seed(hero, "commonStoreData", "StoreItemData", SixTickets);
            }))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_StoreWindow");
                // The store opens with all three refreshes left.
                Assert.Contains("label_leftTimes text=\"(3/3)\"", game.WaitFor("StoreItem6"));
                // Every slot has its own btn_purchase, so the full path selects the first slot's
                // button.
                game.Send("click UIRoot/StoreWindow/Normal/content/StoreItem1/btn_purchase");
                Assert.Contains("1个扫荡券", game.WaitFor("CommonRewardPopup"));
                Assert.Contains("soldOut", game.Screen());
                // 20#1 in the item data is item 20 with a count of 1, and the bought slot must be
                // saved as sold out.
                WaitForServer(game, () => Saved(hero, "heroCommonData", "Diamond") == 90 &&
                    hero.Saves["commonStoreData"]["StoreItemData"].ToString().Contains("\"IsSoldOut\":true") &&
                    hero.Saves["heroItemData"]["ItemData"].ToString().Contains("20#1"), "the ticket bought for 10 diamonds");

                game.Send("click UIRoot/StoreWindow/Normal/btn_refresh");
                // The refresh must use one of the three refreshes and show 70 diamonds; the saved
                // counter then reads 2, and the rerolled slots no longer include a sold-out one.
                Assert.Contains("label_diamond text=\"70\"", game.WaitFor("label_leftTimes text=\"(2/3)\""));
                WaitForServer(game, () => Saved(hero, "heroCommonData", "Diamond") == 70 &&
                    hero.Saves["dailyResetData"]["DailyResetData"].ToString().Contains("\"BlackStoreTimes_Num\":2") &&
                    !hero.Saves["commonStoreData"]["StoreItemData"].ToString().Contains("\"IsSoldOut\":true"), "the store refreshed for 20 diamonds");
            }
        }

        [Fact]
        public void AStoreItemIsNotSoldWithoutItsPrice()
        {
            // No diamonds are seeded, so the 10-diamond price cannot be paid; the slot must stay
            // unsold and no reward popup may open.
            using (var game = StartWithSavedHero(hero => Seed(hero, "commonStoreData", "StoreItemData", SixTickets)))
            {
                game.Send("click btn_StoreWindow");
                game.WaitFor("StoreItem6");
                game.Send("click UIRoot/StoreWindow/Normal/content/StoreItem1/btn_purchase");
                var screen = game.WaitFor("钻石不足");
                Assert.DoesNotContain("soldOut", screen);
                Assert.DoesNotContain("CommonRewardPopup", screen);
            }
        }

        [Fact]
        public void TheStoreIsRerolledAfterARefreshHourHasPassed()
        {
            // Every slot starts sold out, so a reroll is visible as soon as any slot is not.
            var sold = SixTickets.Replace("\"IsSoldOut\":false", "\"IsSoldOut\":true");
            using (var game = StartWithSavedHero(hero =>
            {
                Seed(hero, "commonStoreData", "StoreItemData", sold);
                // Moving the server clock a day ahead puts the store past its refresh hour when
                // the game starts.
                server.State.Clock = () => System.DateTime.Now.AddDays(1);
            }))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_StoreWindow");
                Assert.DoesNotContain("soldOut", game.WaitFor("StoreItem6"));
                WaitForServer(game, () => !hero.Saves["commonStoreData"]["StoreItemData"].ToString().Contains("\"IsSoldOut\":true"), "the store re-rolled");
            }
        }

        [Fact]
        public void BuyingAFashionInTheDressStorePaysHonour()
        {
            // With 300 honour, one 200-honour fashion leaves 100 honour, a sold-out dress slot and
            // a non-empty fashion bag.
            using (var game = StartWithSavedHero(hero => Seed(hero, "heroCommonData", "CurrentHonour", 300)))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_StoreWindow");
                game.WaitFor("StoreItem6");
                game.Send("click tab_Dress");
                Assert.Contains("label_price text=\"200\"", game.WaitFor("DressItem6"));
                game.Send("click UIRoot/StoreWindow/Dress/content/DressItem1/btn_purchase");
                game.WaitFor("label_honour text=\"100\"");
                WaitForServer(game, () => Saved(hero, "heroCommonData", "CurrentHonour") == 100 &&
                    hero.Saves["dressStoreData"]["DressStoreData"].ToString().Contains("\"IsSoldOut\":true") &&
                    hero.Saves["heroFashionData"]["BagFashionData"].ToString() != "[]", "the fashion bought for 200 honour");
            }
        }

        [Fact]
        public void BuyingGoldPaysDiamondsAndCountsTheDaysPurchases()
        {
            using (var game = StartWithSavedHero(hero => Seed(hero, "heroCommonData", "Diamond", 100)))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_EDPurchaseGoldPopup");
                // The first purchase costs 10 diamonds with 0 of 10 purchases used, and after one
                // buy the price becomes 20 with 1 of 10 used.
                Assert.Contains("label_1price text=\"10\"", game.WaitFor("label_purchaseTimes text=\"(0/10)\""));
                game.Send("click btn_purchase");
                Assert.Contains("label_1price text=\"20\"", game.WaitFor("label_purchaseTimes text=\"(1/10)\""));
                // 100 - 10 = 90 diamonds and some gold gained; the saved counter must read
                // PurchaseGoldTime_Num 2.
                WaitForServer(game, () => Saved(hero, "heroCommonData", "Diamond") == 90 && Saved(hero, "heroCommonData", "Gold") > 0 &&
                    hero.Saves["dailyResetData"]["DailyResetData"].ToString().Contains("\"PurchaseGoldTime_Num\":2"), "gold bought for 10 diamonds");
            }
        }

        [Fact]
        public void DrawingTalentsGivesTheFirstTenPullFreeAndChargesSilverDrawsInGold()
        {
            using (var game = StartWithSavedHero(hero =>
            {
                // Seeds CurMaxStage 2 for the talent window, plus 10000 gold and 2500 diamonds for
                // the paid draws below.
                Seed(hero, "heroCommonData", "CurMaxStage", 2);
                Seed(hero, "heroCommonData", "Gold", 10000);
                Seed(hero, "heroCommonData", "Diamond", 2500);
            }))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_GeniusWindow");
                game.WaitFor("btn_getGenius");
                game.Send("click btn_getGenius");
                // Before the first ten-pull, its price label must read 免费.
                game.WaitFor("label_goldTencePrice text=\"免费\"");
                game.Send("click btn_goldTence");
                var screen = game.WaitFor("CommonRewardPopup");
                Assert.Contains("碎片", screen);
                // After the free ten-pull, the price shown for the next ten-pull is 2500, and the
                // save records the free pull used with one ten-pull done.
                Assert.Contains("label_goldTencePrice text=\"2500\"", screen);
                WaitForServer(game, () => hero.Saves["geniusStoreData"]["GeniusStoreData"].ToString().Contains("\"IsTenFreeGet\":true") &&
                    hero.Saves["geniusStoreData"]["GeniusStoreData"].ToString().Contains("\"GoldTenceTimes\":1"), "the free ten-pull");

                // The second ten-pull gives the first one's fixed talent again: it came whole the first time (no
                // fragment spent), and now, already owned, turns into its one fragment (ChangeFragNum).
                Func<string, string[]> rewards = popup => Regex.Match(popup, "label_rewards text=\"([^\"]*)\"").Groups[1].Value.Split("\\n");
                // The rewards helper takes the label_rewards text from a popup listing and splits
                // it on the literal backslash-n that separates its lines.
                var drawn = rewards(screen).ToList();
                game.Send("click UIRoot/CommonRewardPopup/btn_close");
                // The first popup must be gone before the second click, otherwise WaitFor could
                // return the old popup.
                game.WaitUntilGone("CommonRewardPopup");
                game.Send("click btn_goldTence");
                drawn.AddRange(rewards(game.WaitFor("CommonRewardPopup")));
                WaitForServer(game, () =>
                {
                    // The owned talents and fragments are stored as JSON strings inside the saves,
                    // so they are parsed again before they can be counted.
                    var owned = LitJson.JsonMapper.ToObject(hero.Saves["heroGeniusData"]["GeniusData"].ToString());
                    var frags = LitJson.JsonMapper.ToObject(hero.Saves["heroGeniusData"]["GeniusFragData"].ToString());
                    // The four names are matched to talent IDs 1 to 4 by their position in the
                    // array.
                    return new[] { "掠夺", "收藏家", "铁壁", "法力护盾" }.Select((name, i) =>
                    {
                        int whole = drawn.Count(l => l == "1个" + name), frag = drawn.Count(l => l == "1个" + name + "碎片");
                        bool has = owned.Cast<LitJson.JsonData>().Any(g => (int)g["ID"] == i + 1 && (int)g["CurLevel"] == 1);
                        int num = frags.Cast<LitJson.JsonData>().Where(f => (int)f["GeniusID"] == i + 1).Sum(f => (int)f["CurNum"]);
                        // A talent counts as owned at level 1 only if it was drawn whole at least
                        // once, and its fragments must equal the fragments drawn plus one per
                        // extra whole draw; for example, drawn whole twice and once as a fragment
                        // gives 1 + (2 - 1) = 2 fragments.
                        return has == whole > 0 && num == frag + Math.Max(0, whole - 1);
                    }).All(ok => ok);
                }, "the talents drawn whole and the fragments of those drawn again: " + string.Join(",", drawn));

                game.Send("click btn_silverOnce");
                // The silver draw is paid in gold, and the test waits until the gold label shows
                // 0, then until the saved gold is 0.
                game.WaitFor("label_gold text=\"0\"");
                WaitForServer(game, () => Saved(hero, "heroCommonData", "Gold") == 0, "the silver draw paid in gold");
                game.Send("click btn_goldOnce");
                // A gold single draw must then be refused with the message that diamonds are
                // short.
                Assert.Contains("钻石不足", game.WaitFor("ShortPopUpWindow"));
                // The back button must return from the draw page to the talent window with
                // btn_getGenius.
                game.Send("click UIRoot/StoreWindow/Genius/btn_back");
                game.WaitFor("btn_getGenius");
            }
        }
    }
}
