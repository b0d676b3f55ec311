// The stand-in game server: raids on other players' ghosts (getAnInvade, invadePlayer, invadeResult,
// getInvadeInfo, the invaded push). Each hero keeps a bounty score and its raid wins and losses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LitJson;

namespace GameServer
{
    public partial class GameState
    {
        /// <summary>Bounty score a raid's winner gains and its loser loses (not below 0).</summary>
        public const int InvadeWinScore = 10;
        public const int InvadeLoseScore = 5;

        readonly Random invadeRandom = new Random();

        /// <summary>Raids (raider, target) begun by invadePlayer and not yet settled. Both fights of a raid on an
        /// online target report; the first report settles the raid, the other one finds it settled.</summary>
        public readonly HashSet<(Hero, Hero)> OpenRaids = new HashSet<(Hero, Hero)>();

        /// <summary>A ghost for the hero: one of the other accounts' heroes, at random; null if none.</summary>
        public Hero PickGhost(Hero hero)
        {
            var others = Heroes.Values.Where(h => h.Account != hero.Account).ToList();
            return others.Count == 0 ? null : others[invadeRandom.Next(others.Count)];
        }

        /// <summary>The full copy of a hero that a raid fights (the client's InvadeHeroInfo.RefreshPVPData), with its bounty.</summary>
        public static JsonData InvadeHeroData(Hero hero)
        {
            var data = FightCopy(hero);
            data["Power"] = (int)double.Parse(SavedString(hero, "heroCommonData", "CurrentPower", "0"), CultureInfo.InvariantCulture);
            data["BonusScore"] = hero.BonusScore;
            data["WinCount"] = hero.WinCount;
            data["LoseCount"] = hero.LoseCount;
            return data;
        }

        public static JsonData InvadeInfo(Hero hero)
        {
            var info = new JsonData();
            info["BonusScore"] = hero.BonusScore;
            info["WinCount"] = hero.WinCount;
            info["LoseCount"] = hero.LoseCount;
            return info;
        }

        /// <summary>Settles one raid: the winner gains bounty and a win, the loser loses bounty and gets a loss.</summary>
        public void SettleInvade(Hero winner, Hero loser)
        {
            winner.BonusScore += InvadeWinScore;
            winner.WinCount++;
            loser.BonusScore = Math.Max(0, loser.BonusScore - InvadeLoseScore);
            loser.LoseCount++;
        }
    }

    public partial class GameEvents
    {
        void RegisterInvade()
        {
            Handlers["getAnInvade"] = GetAnInvade;
            Handlers["invadePlayer"] = InvadePlayer;
            Handlers["invadeResult"] = InvadeResult;
            Handlers["getInvadeInfo"] = GetInvadeInfo;
        }

        void GetAnInvade(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "HeroUUID");
            var ghost = hero == null ? null : state.PickGhost(hero);
            if (ghost == null)
            {
                var fail = Reply(false);
                fail["errorCode"] = 2;
                session.Send("getAnInvade", fail);
                return;
            }
            var reply = Reply(true);
            reply["invader"] = GameState.InvadeHeroData(ghost);
            session.Send("getAnInvade", reply);
        }

        /// <summary>The target, when online, is told of the raid and defends against a copy of the raider.</summary>
        void InvadePlayer(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "HeroUUID");
            var target = state.FindHero(data["TargetUUID"]);
            if (hero != null && target != null)
            {
                state.OpenRaids.Add((hero, target));
                target.Session?.Send("invaded", GameState.InvadeHeroData(hero));
            }
        }

        void InvadeResult(Session session, JsonData data)
        {
            var hero = state.FindHero(data["ActiveUUID"]);
            var enemy = state.FindHero(data["PassiveUUID"]);
            if (hero == null || enemy == null)
            {
                session.Send("invadeResult", Reply(false));
                return;
            }
            var isWin = (bool)data["InvadeResult"];
            var oldScore = hero.BonusScore;
            var settles = state.OpenRaids.Remove((bool)data["IsInvaded"] ? (enemy, hero) : (hero, enemy));
            if (settles && isWin)
            {
                state.SettleInvade(hero, enemy);
            }
            else if (settles)
            {
                state.SettleInvade(enemy, hero);
            }
            var reply = Reply(true);
            reply["isDefend"] = (bool)data["IsInvaded"];
            reply["isWin"] = isWin;
            reply["myScore"] = hero.BonusScore;
            reply["deltaScore"] = hero.BonusScore - oldScore;
            reply["enemyScore"] = enemy.BonusScore;
            session.Send("invadeResult", reply);
        }

        void GetInvadeInfo(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "HeroUUID");
            if (hero == null)
            {
                session.Send("getInvadeInfo", Reply(false));
                return;
            }
            var reply = Reply(true);
            reply["invadeInfo"] = GameState.InvadeInfo(hero);
            session.Send("getInvadeInfo", reply);
        }
    }
}
