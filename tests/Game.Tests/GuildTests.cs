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
            using (var game = StartWithSavedHero(hero => Seed(hero, "heroCommonData", "Diamond", 1000)))
            {
                game.Send("click btn_GuildMainWindow");
                game.WaitFor("GuildCreateJoinWindow");
                game.Send("click btn_createPage");
                game.Send("type nameInput 龙之谷");
                game.Send("click btn_create");
                Assert.Contains("membercount text=\"1/20\"", game.WaitFor("guildName text=\"龙之谷\""));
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
            var leader = server.State.CreateHero(server.State.FindOrCreateAccount("other-device", out isRegister), "Warrior", "会长", "1");
            var guild = server.State.CreateGuild(leader, "龙之谷", 1, "ReceiveAll", 0, "欢迎加入");
            using (var game = StartWithNewHero())
            {
                game.Send("click btn_GuildMainWindow");
                game.WaitFor("GuildCreateJoinWindow");
                game.Send("type searchInput 龙");
                game.Send("click btn_search");
                game.WaitFor("龙之谷");
                game.Send("click btn_join");
                game.WaitFor("membercount text=\"2/20\"");
                Assert.Equal(2, guild.Members.Count);
            }
        }
    }
}
