// The stand-in game server: staying connected — the heartbeat sent to the heroes online, and a
// connection a test drops or cuts as a lost network would.
using System;
using LitJson;

namespace GameServer
{
    public partial class Session
    {
        /// <summary>
        /// The link is dead: nothing more is read from it or sent on it, and the client's close is
        /// not answered (its socket then fails, as on a lost network).
        /// </summary>
        public bool Dropped;

        /// <summary>Ends the link without a close handshake: the client's socket fails with an error.</summary>
        public void Cut()
        {
            socket.Abort();
        }
    }

    public partial class GameEvents
    {
        /// <summary>How often the heroes online get a heartBeat (the client reconnects after 60 s of silence).</summary>
        public static readonly TimeSpan HeartBeatInterval = TimeSpan.FromSeconds(20);

        /// <summary>Sends heartBeat to every hero online; the client answers heartBeat {type:"pong"}.</summary>
        public void SendHeartBeats()
        {
            lock (state.Lock)
            {
                foreach (var hero in state.Heroes.Values)
                {
                    if (hero.Session != null)
                    {
                        var data = new JsonData();
                        data.SetJsonType(JsonType.Object);
                        hero.Session.Send("heartBeat", data);
                    }
                }
            }
        }

        /// <summary>
        /// Drops the hero's connection: the hero is offline from now, and the connection stays
        /// silent until the client gives up on it, reopens and sends reConnect.
        /// </summary>
        public void DropConnection(Hero hero)
        {
            lock (state.Lock)
            {
                var session = hero.Session;
                if (session == null)
                {
                    return;
                }
                session.Dropped = true;
                OnClosed(session);
            }
        }

        /// <summary>Cuts the hero's connection as a failing network does: the client sees an error at once.</summary>
        public void CutConnection(Hero hero)
        {
            lock (state.Lock)
            {
                if (hero.Session != null)
                {
                    hero.Session.Cut();
                }
            }
        }
    }
}
