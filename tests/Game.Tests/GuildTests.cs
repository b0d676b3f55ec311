/*
 * Drives the program through creating a guild, finding and joining another hero's guild, and the
 * leader's actions on members in the guild hall. The guilds and member heroes are created directly
 * on the server. Roles and membership are then checked on the server's hero objects after the
 * screen shows the change.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>J50 create, search for or join a guild; J51 the guild hall.</summary>
    public sealed class GuildTests : GameTest
    {
        [Fact]
        public void ANewGuildOpensItsMainWindowWithTheHeroAsLeader()
        {
            // The hero is seeded with exactly 1000 diamonds, the amount the guild costs, so the
            // saved Diamond count must reach 0.
            using (var game = StartWithSavedHero(hero => Seed(hero, "heroCommonData", "Diamond", 1000)))
            {
                // Right after creation the creator is the only member of 20.
                Assert.Contains("membercount text=\"1/20\"", CreateGuild(game, "龙之谷"));
                var hero = server.State.Heroes.Values.Single();
                Assert.Equal("Leader", hero.GuildAuthor);
                Assert.Equal("龙之谷", hero.Guild.Name);
                WaitForServer(game, () => Saved(hero, "heroCommonData", "Diamond") == 0, "the guild's 1000 diamonds paid");
            }
        }

        [Fact]
        public void AHeroFindsAnotherHerosGuildByNameAndJoinsIt()
        {
            bool isRegister;
            // The leader belongs to another account, and the guild exists before the program
            // starts, so the search can find it.
            var leader = server.State.CreateHero(server.State.FindOrCreateAccount("other-device", out isRegister), "Warrior", "会长", "1");
            var guild = server.State.CreateGuild(leader, "龙之谷", 1, "ReceiveAll", 0, "欢迎加入");
            using (var game = StartWithNewHero())
            {
                game.Send("click btn_GuildMainWindow");
                game.WaitFor("GuildCreateJoinWindow");
                // Searching by a single character of the name is enough to list the guild.
                game.Send("type searchInput 龙");
                game.Send("click btn_search");
                game.WaitFor("龙之谷");
                game.Send("click btn_join");
                game.WaitFor("membercount text=\"2/20\"");
                Assert.Equal(2, guild.Members.Count);
            }
        }

        [Fact]
        public void TheLeaderPromotesDemotesAndKicksTheSecondRowsMemberThenHandsTheGuildToTheNext()
        {
            var second = OtherHero("二号");
            var third = OtherHero("三号");
            using (var game = StartWithSavedHero(hero =>
            {
                var guild = server.State.CreateGuild(hero, "龙之谷", 1, "ReceiveAll", 0, "欢迎");
                server.State.AddGuildMember(guild, second, "Member");
                server.State.AddGuildMember(guild, third, "Member");
            }))
            {
                // This targets the info button on the second member row. After the kick, the third
                // hero moves into that row, so the same path then reaches them.
                const string row2 = "click UIRoot/GuildHallWindow/GuildMember/memberScroll/GuildMemberInfoLine(Clone)#2/btn_info";
                game.Send("click btn_GuildMainWindow");
                game.WaitFor("guildName text=\"龙之谷\"");
                game.Send("click btn_hall");
                game.Send("click btn_guildMember");
                game.Send(row2);
                game.Send("click btn_changeAuthor");
                game.WaitFor("副会长");
                // The same button toggles the role: the first click promotes the member to
                // ViceLeader, and the second click returns them to Member.
                Assert.Equal("ViceLeader", second.GuildAuthor);
                game.Send(row2);
                game.Send("click btn_changeAuthor");
                game.WaitUntilGone("副会长");
                Assert.Equal("Member", second.GuildAuthor);
                game.Send(row2);
                game.Send("click btn_kick");
                game.Send("click btn_yes");
                game.WaitFor("memberCountlabel text=\"2/20\"");
                Assert.Null(second.Guild);

                game.Send(row2);
                game.Send("click btn_changeLeader");
                game.Send("click btn_yes");
                // After the hand-over, the previous leader is expected to become ViceLeader, so
                // the role text awaited after the promotion appears again.
                game.WaitFor("副会长");
                Assert.Equal("Leader", third.GuildAuthor);
                Assert.Equal("ViceLeader", MyHero().GuildAuthor);
            }
        }
    }
}
