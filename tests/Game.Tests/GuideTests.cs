using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>J57 module unlocks, the Welcome guide and the "strengthen" hints.</summary>
    public sealed class GuideTests : GameTest
    {
        [Fact]
        public void ClearingTheFirstStageUnlocksTalentsThatTheStrengthenHintsOpen()
        {
            using (var game = StartWithNewHero())
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_StrengthenPopup");
                game.WaitFor("\n  StrengthenPopup");
                game.Send("click btn_genius");
                game.WaitFor("天赋尚未开启");
                Assert.DoesNotContain("\n  StrengthenPopup", game.Screen());
                // Passing stage 1 unlocks the talents and finishes the Welcome guide.
                game.Send("click btn_FightWindow");
                WaitForServer(game, () => hero.Saves["guiderData"]["GuiderData"].ToString().Contains("\"IsFinished\":true"), "the Welcome guide finished", 90);
                game.Send("click btn_StrengthenPopup");
                game.Send("click btn_genius");
                // The talent window, its free draw marked new.
                Assert.Contains("btn_getGenius\n      haveNew", game.WaitFor("\n  GeniusWindow"));
                Assert.DoesNotContain("\n  StrengthenPopup", game.Screen());
            }
        }
    }
}
