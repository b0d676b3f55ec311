/*
 * Drives the program to find another hero by name and send a friend request, then to send a friend
 * coin to a hero it is already linked with. Each test checks the server's copy of the other hero
 * with WaitForServer, because the client reaches the server some time after the screen changes.
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>J47 friends: search, request, send friend coins.</summary>
    public sealed class FriendTests : GameTest
    {
        [Fact]
        public void AHeroFoundByNameGetsTheFriendRequest()
        {
            using (var game = StartWithNewHero())
            {
                GameServer.Hero other;
                // The server runs in this process and serves the program from its own threads, so
                // new heroes are added under its state lock.
                lock (server.State.Lock)
                {
                    other = OtherHero("远方的勇者");
                }
                game.Send("click btn_FriendsWindow");
                game.Send("click btn_add");
                game.Send("type input_search 远方的勇者");
                game.Send("click btn_search");
                game.WaitFor("btn_addFriend");
                game.Send("click UIRoot/FriendsWindow/addPage/searchResult/btn_addFriend");
                game.WaitFor("FriendApplyPopup");
                game.Send("click UIRoot/FriendApplyPopup/btn_apply");
                game.WaitFor("好友申请已发送");
                // MyHero() runs inside the lambda, so each poll reads this hero's server object
                // under the lock.
                WaitForServer(game, () => other.FriendRequests.Count == 1 && other.FriendRequests[0].From == MyHero(), "the request at the other hero");
            }
        }

        [Fact]
        public void SendingAFriendCoinUsesOneOfTheDaysSendsAndRaisesLikability()
        {
            var other = OtherHero("远方的勇者");
            // The friend link is added on the server between the first run and the fresh device,
            // so the new device loads a hero that already has this friend.
            using (var game = StartWithSavedHero(hero => GameServer.GameState.LinkFriends(hero, other)))
            {
                game.Send("click btn_FriendsWindow");
                game.WaitFor("btn_send");
                game.Send("click btn_send");
                game.WaitFor("赠送友情币成功");
                var me = MyHero();
                // Friends is keyed by HeroUUID, so the other hero's entry for this hero must show
                // likability 1. This hero's send count must read 9 after the one coin.
                WaitForServer(game, () => me.FCSendTime == 9 && other.Friends[me.HeroUUID].Likability == 1, "one coin sent");
            }
        }
    }
}
