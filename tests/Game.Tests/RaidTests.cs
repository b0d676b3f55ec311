using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>J13 lucky cards and J15 raids on other players' ghosts.</summary>
    public sealed class RaidTests : GameTest
    {
        const string GoldOrDiamondCard = "[{\"Reward1\":{\"RewardType\":\"Gold\",\"Value\":500,\"ID\":0},\"Reward2\":{\"RewardType\":\"Diamond\",\"Value\":20,\"ID\":0}}]";

        [Fact]
        public void ALuckyCardGivesItsFirstRewardFreeAndItsSecondFor50Diamonds()
        {
            using (var game = StartWithSavedHero(hero =>
            {
                Seed(hero, "magicCardData", "MagicCardData", GoldOrDiamondCard);
                Seed(hero, "heroCommonData", "Diamond", 100);
            }))
            {
                var hero = MyHero();
                game.Send("click btn_MagicCardPopup");
                game.WaitFor("card3");
                game.Send("click card1");
                Assert.Contains("label_price text=\"50\"", game.WaitFor("label_num text=\"x500\""));
                game.Send("click card2");
                game.WaitFor("label_num text=\"x20\"");
                WaitForServer(game, () => hero.Saves["magicCardData"]["MagicCardData"].ToString() == "[]"
                    && Saved(hero, "heroCommonData", "Gold") == 500 && Saved(hero, "heroCommonData", "Diamond") == 70, "the card used, 500 gold and 20 diamonds for 50");
            }
        }
    }
}
