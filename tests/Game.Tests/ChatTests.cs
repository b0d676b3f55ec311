/*
 * Types chat lines from the client and checks which server-side room stores each one.
 * State.ChatRooms is indexed from zero, so index 1 is "聊天室2" (chat room 2), and a guild's messages
 * go to its own Guild.Room.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>J48 chat in chat rooms and the guild channel.</summary>
    public sealed class ChatTests : GameTest
    {
        [Fact]
        public void ALineTypedInAnotherRoomComesBackMaskedAndThatRoomKeepsIt()
        {
            using (var game = StartWithNewHero())
            {
                game.Send("click btn_ChatRoomWindow");
                game.WaitFor("RoomnameLabel text=\"聊天室1\"");
                game.Send("click btn_RoomList");
                game.WaitFor("ChatRoomColumn(Clone)");
                game.Send("click RightRoom");
                game.WaitFor("RoomnameLabel text=\"聊天室2\"");
                // The word "admin" comes back masked as "***". The server check below confirms
                // that the line went only to room index 1 and not to room index 0.
                game.Send("type InputField hello admin");
                game.WaitFor("ContentLabel text=\"hello ***\"");
                WaitForServer(game, () => server.State.ChatRooms[1].Lines.Count == 1 && server.State.ChatRooms[0].Lines.Count == 0, "the line in room 2 alone");
            }
        }

        [Fact]
        public void AGuildLineReachesTheGuildsMembersAndNotAnotherHeroInTheRoom()
        {
            // A second client on "other-device" with a new hero stays in room 1, while the first
            // hero, seeded with 1000 diamonds, creates a guild.
            using (var game = StartWithSavedHero(hero => Seed(hero, "heroCommonData", "Diamond", 1000)))
            using (var other = StartWithNewHero("other-device"))
            {
                CreateGuild(game, "龙之谷");
                game.Send("click btn_back");
                game.Send("click btn_ChatRoomWindow");
                other.Send("click btn_ChatRoomWindow");
                other.WaitFor("RoomnameLabel text=\"聊天室1\"");
                game.Send("click btn_GuildChat");
                game.WaitFor("gclabel text=\"返回\"");
                game.Send("type InputField hello guild");
                game.WaitFor("ContentLabel text=\"hello guild\"");
                // "wait 1" gives the other client time before the check that it never received the
                // guild line.
                other.Send("wait 1");
                Assert.DoesNotContain("hello guild", other.Screen());
                WaitForServer(game, () => MyHero().Guild.Room.Lines.Count == 1 && server.State.ChatRooms[0].Lines.Count == 0, "the line in the guild's channel alone");
            }
        }
    }
}
