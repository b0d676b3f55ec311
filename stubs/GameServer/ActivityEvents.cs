// The stand-in game server: the activity schedule and gift codes (exchangeGift).
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
    public class GiftCode
    {
        public string Code;
        public (string Type, int Value, int ID)[] Rewards;
    }

    public partial class Hero
    {
        /// <summary>The gift codes this hero has redeemed; each code pays a hero once.</summary>
        public HashSet<string> UsedGiftCodes = new HashSet<string>();
    }

    public partial class GameState
    {
        /// <summary>
        /// The activities the hub shows, running from 2000 to 2099: the seven-day login, first
        /// purchase, both wheels, recharge, the totals, privilege gifts, the growth fund, the power-rank
        /// chests and gift codes.
        /// </summary>
        public const string RunningActivities = "[" +
            "{\"BeginDate\":\"2000-01-01\",\"EndDate\":\"2099-12-31\",\"ActivityName\":\"七日登录\",\"ActivityVersion\":0,\"ButtonName\":\"btn_sevenDay\",\"DiscountValue\":0}," +
            "{\"BeginDate\":\"2000-01-01\",\"EndDate\":\"2099-12-31\",\"ActivityName\":\"首充礼包\",\"ActivityVersion\":0,\"ButtonName\":\"btn_firstBuy\",\"DiscountValue\":0}," +
            "{\"BeginDate\":\"2000-01-01\",\"EndDate\":\"2099-12-31\",\"ActivityName\":\"幸运转盘\",\"ActivityVersion\":0,\"ButtonName\":\"btn_plate\",\"DiscountValue\":0}," +
            "{\"BeginDate\":\"2000-01-01\",\"EndDate\":\"2099-12-31\",\"ActivityName\":\"钻石转盘\",\"ActivityVersion\":0,\"ButtonName\":\"btn_privilegePlate\",\"DiscountValue\":0}," +
            "{\"BeginDate\":\"2000-01-01\",\"EndDate\":\"2099-12-31\",\"ActivityName\":\"累计充值\",\"ActivityVersion\":0,\"ButtonName\":\"btn_sumDiamond\",\"DiscountValue\":0}," +
            "{\"BeginDate\":\"2000-01-01\",\"EndDate\":\"2099-12-31\",\"ActivityName\":\"每日充值\",\"ActivityVersion\":0,\"ButtonName\":\"btn_dailyDiamond\",\"DiscountValue\":0}," +
            "{\"BeginDate\":\"2000-01-01\",\"EndDate\":\"2099-12-31\",\"ActivityName\":\"累计登录\",\"ActivityVersion\":0,\"ButtonName\":\"btn_totalLogin\",\"DiscountValue\":0}," +
            "{\"BeginDate\":\"2000-01-01\",\"EndDate\":\"2099-12-31\",\"ActivityName\":\"累计消耗\",\"ActivityVersion\":0,\"ButtonName\":\"btn_totalCost\",\"DiscountValue\":0}," +
            "{\"BeginDate\":\"2000-01-01\",\"EndDate\":\"2099-12-31\",\"ActivityName\":\"累计购买\",\"ActivityVersion\":0,\"ButtonName\":\"btn_purchaseBack\",\"DiscountValue\":0}," +
            "{\"BeginDate\":\"2000-01-01\",\"EndDate\":\"2099-12-31\",\"ActivityName\":\"特权礼包\",\"ActivityVersion\":0,\"ButtonName\":\"btn_priGift\",\"DiscountValue\":0}," +
            "{\"BeginDate\":\"2000-01-01\",\"EndDate\":\"2099-12-31\",\"ActivityName\":\"成长基金\",\"ActivityVersion\":0,\"ButtonName\":\"btn_fund\",\"DiscountValue\":0}," +
            "{\"BeginDate\":\"2000-01-01\",\"EndDate\":\"2099-12-31\",\"ActivityName\":\"战力排行\",\"ActivityVersion\":0,\"ButtonName\":\"btn_powerRank\",\"DiscountValue\":0}," +
            "{\"BeginDate\":\"2000-01-01\",\"EndDate\":\"2099-12-31\",\"ActivityName\":\"兑换码\",\"ActivityVersion\":0,\"ButtonName\":\"btn_changeCode\",\"DiscountValue\":0}]";

        /// <summary>
        /// The activities that run only when started (StartActivity), by button, with their names: free dungeon
        /// and arena times doubled, team secret rewards doubled, the talent and pet ten-draw and the making
        /// discounts, and the rank prize tables.
        /// </summary>
        public static readonly Dictionary<string, string> OptionalActivities = new Dictionary<string, string>
        {
            { "btn_dungeonDouble", "地牢翻倍" }, { "btn_pvpDouble", "竞技场翻倍" }, { "btn_secretDouble", "秘境翻倍" },
            { "btn_geniusTence", "天赋折扣" }, { "btn_petTence", "宠物折扣" }, { "btn_melten", "打造折扣" },
            { "btn_rank", "排行奖励" },
        };

        /// <summary>
        /// Adds one of OptionalActivities to the running ones, from 2000 to 2099; discountValue is the price
        /// factor of a discount (0.8 = 20% off; 0 = the client's default).
        /// </summary>
        public void StartActivity(string buttonName, double discountValue)
        {
            string name;
            if (!OptionalActivities.TryGetValue(buttonName, out name))
            {
                throw new ArgumentException("unknown activity " + buttonName + " (" + string.Join(", ", OptionalActivities.Keys) + ")");
            }
            var list = JsonMapper.ToObject(Activities);
            var activity = new JsonData();
            activity["BeginDate"] = "2000-01-01";
            activity["EndDate"] = "2099-12-31";
            activity["ActivityName"] = name;
            activity["ActivityVersion"] = 0;
            activity["ButtonName"] = buttonName;
            activity["DiscountValue"] = discountValue;
            list.Add(activity);
            Activities = list.ToJson();
        }

        /// <summary>The codes exchangeGift accepts; a test may add more.</summary>
        public List<GiftCode> GiftCodes = new List<GiftCode>
        {
            new GiftCode { Code = "WELCOME", Rewards = new[] { ("Diamond", 100, 0), ("Gold", 10000, 0) } },
        };
    }

    public partial class GameEvents
    {
        void RegisterActivity()
        {
            Handlers["exchangeGift"] = ExchangeGift;
        }

        /// <summary>A known code not yet used by the hero sends its rewards by mail.</summary>
        void ExchangeGift(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "HeroUUID");
            var code = data["giftId"].ToString().Trim();
            var gift = state.GiftCodes.Find(g => g.Code == code);
            string error = null;
            if (hero == null || gift == null)
            {
                error = "兑换码无效";
            }
            else if (hero.UsedGiftCodes.Contains(code))
            {
                error = "该兑换码已使用";
            }
            if (error != null)
            {
                var fail = Reply(false);
                fail["error"] = error;
                session.Send("exchangeGift", fail);
                return;
            }
            hero.UsedGiftCodes.Add(code);
            state.SendMail(hero, "兑换码奖励", "兑换码" + code + "的奖励", "系统", "Normal", gift.Rewards);
            var reply = Reply(true);
            reply["message"] = "兑换成功，奖励已发送到邮箱";
            session.Send("exchangeGift", reply);
        }
    }
}
