// The stand-in game server: the activity schedule and gift codes (exchangeGift).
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
        /// purchase, both wheels, recharge, the totals, privilege gifts, the growth fund and gift codes.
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
            "{\"BeginDate\":\"2000-01-01\",\"EndDate\":\"2099-12-31\",\"ActivityName\":\"兑换码\",\"ActivityVersion\":0,\"ButtonName\":\"btn_changeCode\",\"DiscountValue\":0}]";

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
