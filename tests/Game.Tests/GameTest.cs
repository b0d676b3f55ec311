using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>A test of a job: the stand-in server in this process on a free port, and a data folder of its own
    /// for the program's saves.</summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly GameServer.Server server = new GameServer.Server();
        readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            server.Start(0);
        }

        public void Dispose()
        {
            server.Stop();
            if (Directory.Exists(dataPath))
                Directory.Delete(dataPath, true);
        }

        protected void DeleteSaves()
        {
            Directory.Delete(dataPath, true);
        }

        /// <summary>Starts the program; another device keeps its saves in a folder of its own.</summary>
        protected GameProcess StartGame(string deviceId = "test-device")
        {
            var game = new GameProcess(server, deviceId == "test-device" ? dataPath : Path.Combine(dataPath, deviceId), deviceId);
            game.WaitFor("LoginWindow");
            // The spinner stays up until the socket to the district's server is open.
            game.WaitUntilGone("WaitingObj");
            return game;
        }

        protected static GameProcess Login(GameProcess game)
        {
            game.Send("click btn_quickLogin");
            return game;
        }

        /// <summary>Starts the program, logs in and creates a hero: the main menu is up.</summary>
        protected GameProcess StartWithNewHero(string deviceId = "test-device")
        {
            var game = StartGame(deviceId);
            Login(game).WaitFor("CreateHeroWindow");
            game.Send("click btn_create");
            game.WaitFor("MenuFixWindow");
            return game;
        }

        /// <summary>Creates a hero (and lets the test play it first) and quits, lets the test change the hero's saves on
        /// the server, then starts on a new device, which takes the hero from those saves: the main menu and the fight are up.</summary>
        protected GameProcess StartWithSavedHero(Action<GameServer.Hero> changeSaves, Action<GameProcess> playNewHero = null)
        {
            using (var first = StartWithNewHero())
            {
                if (playNewHero != null)
                    playNewHero(first);
                first.Quit();
            }
            lock (server.State.Lock)
            {
                changeSaves(MyHero());
            }
            DeleteSaves();
            return StartWithChosenHero();
        }

        /// <summary>Starts the program on the saves it has, logs in and starts the hero chosen: the main menu and the
        /// fight are up.</summary>
        protected GameProcess StartWithChosenHero()
        {
            var game = StartGame();
            Login(game).WaitFor("SelectHeroWindow");
            game.Send("click btn_start");
            game.WaitFor("\n  FightWindow");
            return game;
        }

        /// <summary>Creates a guild of that name from the main menu; returns the screen with its main window up.</summary>
        protected static string CreateGuild(GameProcess game, string name)
        {
            game.Send("click btn_GuildMainWindow");
            game.WaitFor("GuildCreateJoinWindow");
            game.Send("click btn_createPage");
            game.Send("type nameInput " + name);
            game.Send("click btn_create");
            return game.WaitFor("guildName text=\"" + name + "\"");
        }

        /// <summary>The hero of this device's account.</summary>
        protected GameServer.Hero MyHero()
        {
            return server.State.AccountsByName["test-device"].Heroes.Single();
        }

        /// <summary>Another account's hero on the server.</summary>
        protected GameServer.Hero OtherHero(string name)
        {
            bool isRegister;
            return server.State.CreateHero(server.State.FindOrCreateAccount("other-device", out isRegister), "Mage", name, "1");
        }

        /// <summary>Sets one field of the hero's save of that event, starting from the event's defaults.</summary>
        protected static void Seed(GameServer.Hero hero, string saveEvent, string field, LitJson.JsonData value)
        {
            if (!hero.Saves.ContainsKey(saveEvent))
                hero.Saves[saveEvent] = LitJson.JsonMapper.ToObject(GameServer.GameState.SaveEvents.First(entry => entry.Event == saveEvent).Shape);
            hero.Saves[saveEvent][field] = value;
        }

        /// <summary>Lets the program run until the server's state, read under its lock, shows what is awaited
        /// (saves are batched: the client sends some every 5 s; a save or entry that has not come yet is not there).</summary>
        protected void WaitForServer(GameProcess game, Func<bool> done, string what, double seconds = 15)
        {
            var clock = Stopwatch.StartNew();
            while (true)
            {
                lock (server.State.Lock)
                {
                    try
                    {
                        if (done())
                            return;
                    }
                    catch (KeyNotFoundException)
                    {
                    }
                }
                Assert.True(clock.Elapsed.TotalSeconds < seconds, "the server never had " + what + ":\n" + game.Log);
                game.Send("wait 0.5");
            }
        }

        /// <summary>A field of the hero's latest save of that event, as the server stored it.</summary>
        protected static double Saved(GameServer.Hero hero, string saveEvent, string field)
        {
            LitJson.JsonData save;
            return hero.Saves.TryGetValue(saveEvent, out save) ? Convert.ToDouble(save[field].ToString(), System.Globalization.CultureInfo.InvariantCulture) : 0;
        }
    }
}
