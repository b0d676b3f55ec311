/*
 * Sends a mail from the in-process server to a new hero, then reads it and takes its attachments
 * in the client. The test checks both the mail's IsReceived flag and the hero's saved gold and
 * diamonds.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>J45 read mail and take attachments.</summary>
    public sealed class MailTests : GameTest
    {
        [Fact]
        public void TakingAMailAddsItsRewardsAndTheServerMarksItTaken()
        {
            using (var game = StartWithNewHero())
            {
                var hero = server.State.Heroes.Values.Single();
                GameServer.Mail mail;
                // The mail is made while holding server.State.Lock, since SendMail changes server
                // state.
                lock (server.State.Lock)
                {
                    // The attachments are 500 gold and 20 diamonds, and the test checks these
                    // amounts later.
                    mail = server.State.SendMail(hero, "Welcome", "A test mail", "GM", "Normal", ("Gold", 500, 0), ("Diamond", 20, 0));
                }
                game.Send("click btn_MailBoxPopup");
                game.WaitFor("MailColumn(Clone)");
                game.Send("click MailColumn(Clone)");
                Assert.Contains("A test mail", game.WaitFor("OpenMailPopup"));
                game.Send("click ReceiveButton");
                Assert.Contains("500金币", game.WaitFor("CommonRewardPopup"));
                // The new hero starts with no gold or diamonds, so the saved totals equal the
                // attachments.
                WaitForServer(game, () => mail.IsReceived && Saved(hero, "heroCommonData", "Gold") == 500 && Saved(hero, "heroCommonData", "Diamond") == 20, "the mail taken and its rewards saved");
            }
        }
    }
}
