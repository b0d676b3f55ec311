// The stand-in game server: the hero's VIP level and money paid, and the month and ultra cards with
// their daily claims. Billing never pays here, so nothing in the program raises these; a test sets them.
using System;
using System.Globalization;
using LitJson;

namespace GameServer
{
    public partial class Hero
    {
        /// <summary>The VIP level.</summary>
        public int Privilege;
        /// <summary>The money paid in total, in yuan (the client shows it times ten, in diamonds).</summary>
        public int PrivilegeMoney;
        /// <summary>The month card runs until this time; none while it is past.</summary>
        public DateTime MonthCardEnd;
        public int MonthCardPurchaseTime;
        /// <summary>The game day whose month card diamonds the hero has taken.</summary>
        public DateTime MonthCardTakenDay;
        /// <summary>The ultra card, once bought, has no end.</summary>
        public bool IsUltraCardUser;
        public int UltraCardPurchaseTime;
        public DateTime UltraCardTakenDay;
    }

    public partial class GameEvents
    {
        void RegisterVip()
        {
            Handlers["receiveMonthCard"] = ReceiveMonthCard;
            Handlers["receiveUltraCard"] = ReceiveUltraCard;
        }

        /// <summary>The login block's userCardInfo, from the hero's cards and today's claims.</summary>
        JsonData CardInfo(Hero hero)
        {
            var today = GameState.GameDayOf(state.Now);
            var monthCard = hero.MonthCardEnd > state.Now;
            var card = new JsonData();
            card["isMonthCardUser"] = monthCard;
            card["isUltraCardUser"] = hero.IsUltraCardUser;
            card["hasTodayMonthCardGet"] = hero.MonthCardTakenDay == today;
            card["hasTodayUltraCardGet"] = hero.UltraCardTakenDay == today;
            card["monthCardPurchaseTime"] = hero.MonthCardPurchaseTime;
            card["ultraCardPurchaseTime"] = hero.UltraCardPurchaseTime;
            card["monthCardEndDate"] = monthCard ? hero.MonthCardEnd.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) : "";
            return card;
        }

        /// <summary>The login block's privilegeInfo: the VIP level and the money paid.</summary>
        static JsonData PrivilegeInfo(Hero hero)
        {
            var privilege = new JsonData();
            privilege["UserPrivilege"] = hero.Privilege;
            privilege["UserMoney"] = hero.PrivilegeMoney;
            return privilege;
        }

        void ReceiveMonthCard(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "HeroUUID");
            string error = hero == null || hero.MonthCardEnd <= state.Now ? "尚未购买月卡"
                : hero.MonthCardTakenDay == GameState.GameDayOf(state.Now) ? "今日已领取" : null;
            if (error == null)
            {
                hero.MonthCardTakenDay = GameState.GameDayOf(state.Now);
            }
            session.Send("receiveMonthCard", CardClaimReply(error));
        }

        void ReceiveUltraCard(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "HeroUUID");
            string error = hero == null || !hero.IsUltraCardUser ? "尚未购买至尊卡"
                : hero.UltraCardTakenDay == GameState.GameDayOf(state.Now) ? "今日已领取" : null;
            if (error == null)
            {
                hero.UltraCardTakenDay = GameState.GameDayOf(state.Now);
            }
            session.Send("receiveUltraCard", CardClaimReply(error));
        }

        static JsonData CardClaimReply(string error)
        {
            var reply = Reply(error == null);
            if (error != null)
            {
                reply["error"] = error;
            }
            return reply;
        }
    }
}
