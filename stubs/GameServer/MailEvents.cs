// The stand-in game server: each hero's mailbox (getMailList, receiveMailReward, batchReceive, the newMail push).
using System.Collections.Generic;
using System.Globalization;
using LitJson;

namespace GameServer
{
    /// <summary>One reward in a mail: a CommonRewardType name, the amount and, for items and the like, the id.</summary>
    public class MailReward
    {
        public string Type;
        public int Value;
        public int ID;
    }

    public class Mail
    {
        public int MailId;
        public string MailTitle;
        public string MailText;
        public string SenderName;
        public string SendTime;
        /// <summary>A MailTag name: Normal, Purchase or Compensate.</summary>
        public string Tag;
        public bool IsReceived;
        public List<MailReward> Rewards = new List<MailReward>();
    }

    public partial class Hero
    {
        public List<Mail> Mails = new List<Mail>();
    }

    public partial class GameState
    {
        int nextMailId = 1;

        /// <summary>
        /// Puts a mail in the hero's box and tells the hero if online. Each reward is (Type, Value,
        /// ID), Type a CommonRewardType name.
        /// </summary>
        public Mail SendMail(Hero hero, string title, string text, string senderName, string tag, params (string Type, int Value, int ID)[] rewards)
        {
            var mail = new Mail
            {
                MailId = nextMailId++,
                MailTitle = title,
                MailText = text,
                SenderName = senderName,
                SendTime = Now.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture),
                Tag = tag,
            };
            foreach (var reward in rewards)
            {
                mail.Rewards.Add(new MailReward { Type = reward.Type, Value = reward.Value, ID = reward.ID });
            }
            lock (Lock)
            {
                hero.Mails.Add(mail);
                if (hero.Session != null)
                {
                    var push = new JsonData();
                    push["isSuccess"] = true;
                    hero.Session.Send("newMail", push);
                }
            }
            return mail;
        }

        /// <summary>The hero's mails as the client's emailData list.</summary>
        public static JsonData MailList(Hero hero)
        {
            var list = new JsonData();
            list.SetJsonType(JsonType.Array);
            foreach (var mail in hero.Mails)
            {
                var rewards = new JsonData();
                rewards.SetJsonType(JsonType.Array);
                foreach (var reward in mail.Rewards)
                {
                    var row = new JsonData();
                    row["Type"] = reward.Type;
                    row["Value"] = reward.Value;
                    row["ID"] = reward.ID;
                    rewards.Add(row);
                }
                var data = new JsonData();
                data["MailId"] = mail.MailId;
                data["MailTitle"] = mail.MailTitle;
                data["MailText"] = mail.MailText;
                data["SenderName"] = mail.SenderName;
                data["SendTime"] = mail.SendTime;
                data["IsReceived"] = mail.IsReceived;
                data["Tag"] = mail.Tag;
                data["RewardInMailList"] = rewards;
                list.Add(data);
            }
            return list;
        }
    }

    public partial class GameEvents
    {
        void RegisterMail()
        {
            Handlers["getMailList"] = GetMailList;
            Handlers["receiveMailReward"] = ReceiveMailReward;
            Handlers["batchReceive"] = BatchReceive;
        }

        void GetMailList(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "myUUID");
            if (hero == null)
            {
                session.Send("getMailList", Reply(false));
                return;
            }
            var reply = Reply(true);
            reply["emailData"] = GameState.MailList(hero);
            session.Send("getMailList", reply);
        }

        /// <summary>Marks the mail taken, once; the client then adds its rewards.</summary>
        void ReceiveMailReward(Session session, JsonData data)
        {
            var hero = session.Hero;
            var mailId = data["mailId"].ToString();
            var mail = hero == null ? null : hero.Mails.Find(m => m.MailId.ToString(CultureInfo.InvariantCulture) == mailId);
            if (mail == null || mail.IsReceived)
            {
                session.Send("receiveMailReward", Reply(false));
                return;
            }
            mail.IsReceived = true;
            session.Send("receiveMailReward", Reply(true));
        }

        /// <summary>Marks every mail taken except purchase and compensation mails, as the client grants them.</summary>
        void BatchReceive(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "myUUID");
            if (hero == null)
            {
                session.Send("batchReceive", Reply(false));
                return;
            }
            foreach (var mail in hero.Mails)
            {
                if (mail.Tag != "Purchase" && mail.Tag != "Compensate")
                {
                    mail.IsReceived = true;
                }
            }
            session.Send("batchReceive", Reply(true));
        }
    }
}
