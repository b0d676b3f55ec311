// The stand-in game server: a hero's rebirth (revivalHero), sent with a snapshot of its saves after the reset.
using System.Linq;
using LitJson;

namespace GameServer
{
    public partial class GameEvents
    {
        void RegisterUpgrade()
        {
            Handlers["revivalHero"] = RevivalHero;
        }

        /// <summary>
        /// Stores each field of the snapshot into the save that holds a field of that name, then
        /// answers; the client logs out on the answer.
        /// </summary>
        void RevivalHero(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "HeroUUID");
            if (hero == null)
            {
                session.Send("revivalHero", Reply(false));
                return;
            }
            foreach (var entry in GameState.SaveEvents.Where(entry => entry.Shape != null && entry.Shape.StartsWith("{")))
            {
                var shape = JsonMapper.ToObject(entry.Shape);
                var fields = shape.Keys.Where(field => data.ContainsKey(field)).ToList();
                if (fields.Count == 0)
                {
                    continue;
                }
                JsonData save;
                if (!hero.Saves.TryGetValue(entry.Event, out save))
                {
                    save = shape;
                    save["HeroUUID"] = hero.HeroUUID;
                }
                foreach (var field in fields)
                {
                    save[field] = data[field];
                }
                state.Save(hero, entry.Event, save);
            }
            session.Send("revivalHero", Reply(true));
        }
    }
}
