/*
 * Drives the client through attribute points, skills, and the hero upgrade and rebirth, on a hero
 * whose saves are seeded with what each step needs. After clicks and screen checks, each test
 * reads the hero's saves on the in-process server. Most wait on a condition with WaitForServer.
 * The rebirth test asserts its saves directly once the client is back at the login window, then
 * logs in again to check what is shown on the next fight.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>J17 allocate attribute points, J18 equip skills, J16 upgrade and rebirth: on a hero whose saves
    /// hold the points, honour, levels and stages the job needs.</summary>
    public sealed class HeroGrowthTests : GameTest
    {
        [Fact]
        public void PointsOfALevelUpGoToStrengthAndAreSaved()
        {
            using (var game = StartWithSavedHero(hero =>
            {
                // Level 2 with 5 points left to spend.
                Seed(hero, "heroCommonData", "CurLevel", 2);
                Seed(hero, "heroCommonData", "LeftAttribute", 5);
            }))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_AddAttriWindow");
                game.WaitFor("label_leftAttri text=\"5\"");
                game.Send("click UIRoot/AddAttriWindow/contentBg/strength/btn_add");
                game.Send("click UIRoot/AddAttriWindow/contentBg/strength/btn_add");
                // Two strength clicks take the 5 points down to 3 before anything is saved.
                game.WaitFor("label_leftAttri text=\"3\"");
                Assert.Contains("+2", game.Screen());
                // Points are sent to the server only on btn_save, so the saves are checked after
                // this click and not after the add clicks.
                game.Send("click UIRoot/AddAttriWindow/BottomButton/btn_save");
                WaitForServer(game, () => Saved(hero, "heroAttriData", "Strength") == 2 && Saved(hero, "heroCommonData", "LeftAttribute") == 3, "2 points in strength, 3 left");
            }
        }

        [Fact]
        public void ASkillUnlockedWithHonourIsPutInASlot()
        {
            using (var game = StartWithSavedHero(hero =>
            {
                // 100 honour both to spend and in total.
                Seed(hero, "heroCommonData", "CurrentHonour", 100);
                Seed(hero, "heroCommonData", "TotalHonour", 100);
            }))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_SkillWindow");
                game.WaitFor("btn_unlock");
                game.Send("click btn_unlock");
                // Waiting until the unlock row is gone makes sure the unlock finished before the
                // slot is changed.
                game.WaitUntilGone("SkillUnlockItem(Clone)");
                game.Send("click UIRoot/SkillWindow/slot2/btn_change");
                game.WaitFor("SkillItem(Clone)");
                game.Send("click btn_equip");
                game.WaitFor("label_name text=\"狂暴\"");
                // The skill unlocked by honour is skill 13, and it must be saved in slot 2 exactly
                // as this JSON fragment.
                WaitForServer(game, () => hero.Saves["heroSkillData"]["SkillSlotData"].ToString().Contains("{\"SlotID\":2,\"SkillID\":13}"), "skill 13 in slot 2");
            }
        }

        [Fact]
        public void ASkillLevelCostsHonourAndStopsAtTheHerosLevel()
        {
            using (var game = StartWithSavedHero(hero =>
            {
                // Hero level 2 caps skill levels at 2, so one level-up of skill 1 reaches the cap.
                Seed(hero, "heroCommonData", "CurLevel", 2);
                Seed(hero, "heroCommonData", "CurrentHonour", 100);
            }))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_SkillWindow");
                game.Send("click UIRoot/SkillWindow/slot1/btn_levelUp");
                // One level costs 10 honour: 100 minus 10 reads 90.
                game.WaitFor("label_honour text=\"90\"");
                var screen = game.Screen();
                // Only the part of the screen dump from slot1 up to slot2 is searched, so a
                // btn_levelUp under another slot does not count. Substring throws if either marker
                // is missing.
                Assert.DoesNotContain("btn_levelUp", screen.Substring(screen.IndexOf("slot1"), screen.IndexOf("slot2") - screen.IndexOf("slot1")));
                WaitForServer(game, () => Saved(hero, "heroCommonData", "CurrentHonour") == 90 && hero.Saves["heroSkillData"]["SkillData"].ToString().Contains("{\"ID\":1,\"CurrentLevel\":2"), "skill 1 at level 2 for 10 honour");
            }
        }

        [Fact]
        public void AHeroWhoseTasksAreDoneUpgradesToItsTitle()
        {
            using (var game = StartWithSavedHero(hero =>
            {
                Seed(hero, "heroCommonData", "CurLevel", 20);
                // GameStatisticData is a JSON string inside the save. It is parsed with LitJson,
                // MaxStage is set, and the string is written back, keeping the other statistics.
                var statistics = LitJson.JsonMapper.ToObject(hero.Saves["gameStatisticData"]["GameStatisticData"].ToString());
                statistics["MaxStage"] = 10;
                Seed(hero, "gameStatisticData", "GameStatisticData", statistics.ToJson());
            }))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_HeroDetailWindow");
                // Each task line shows progress as reached/needed, here 20/20 and 10/10.
                game.WaitFor("label_upgradeTask text=\"等级达到20级 20/20\\n通过第10关 10/10\"");
                game.Send("click UIRoot/HeroDetailWindow/upgrade/btn_goUpgrade");
                game.WaitFor("label_nickName text=\"狂战士\"");
                // The first upgrade takes currentLevel from 0 to 1.
                WaitForServer(game, () => hero.Saves["upgradeData"]["UpgradeData"].ToString().Contains("\"currentLevel\":1"), "the hero upgraded once");
            }
        }

        [Fact]
        public void AnUpgradedHeroIsRebornAtLevelOneWithATalentShownOnceAfterTheLogout()
        {
            using (var game = StartWithSavedHero(hero =>
            {
                // A hero already upgraded once, at level 40 with stage 30, meets the next upgrade,
                // which the confirm popup turns into a rebirth.
                Seed(hero, "heroCommonData", "CurLevel", 40);
                Seed(hero, "heroCommonData", "Gold", 500);
                Seed(hero, "upgradeData", "UpgradeData", "{\"currentLevel\":1,\"OnReborn\":false,\"cSData\":null}");
                var statistics = LitJson.JsonMapper.ToObject(hero.Saves["gameStatisticData"]["GameStatisticData"].ToString());
                statistics["MaxStage"] = 30;
                Seed(hero, "gameStatisticData", "GameStatisticData", statistics.ToJson());
            }))
            {
                var hero = server.State.Heroes.Values.Single();
                game.Send("click btn_HeroDetailWindow");
                game.WaitFor("等级达到40级 40/40");
                game.Send("click UIRoot/HeroDetailWindow/upgrade/btn_goUpgrade");
                game.WaitFor("NormalMessagePopup");
                game.Send("click btn_yes");
                // The rebirth logs the hero out, so the saves below are read once the login window
                // shows.
                game.WaitFor("LoginWindow");
                // After the rebirth the upgrade level is 2, the hero is back at level 1 with 100
                // points and 100 diamonds, gold is 0, and talent 4 is granted.
                Assert.Contains("\"currentLevel\":2", hero.Saves["upgradeData"]["UpgradeData"].ToString());
                Assert.Equal(1, Saved(hero, "heroCommonData", "CurLevel"));
                Assert.Equal(100, Saved(hero, "heroCommonData", "LeftAttribute"));
                Assert.Equal(100, Saved(hero, "heroCommonData", "Diamond"));
                Assert.Equal(0, Saved(hero, "heroCommonData", "Gold"));
                Assert.Contains("{\"ID\":4,", hero.Saves["heroGeniusData"]["GeniusData"].ToString());
                // The login is started only after the waiting overlay is gone.
                game.WaitUntilGone("WaitingObj");
                Login(game).WaitFor("SelectHeroWindow");
                game.Send("click btn_start");
                game.WaitFor("\n  FightWindow");
                // The first fight after logging back in shows the granted talent as a reward.
                game.WaitFor("label_reward text=\"法力护盾\"");
                // OnReborn false afterwards means the talent notice is shown once and then
                // cleared.
                WaitForServer(game, () => hero.Saves["upgradeData"]["UpgradeData"].ToString().Contains("\"OnReborn\":false"), "the talent shown once");
            }
        }
    }
}
