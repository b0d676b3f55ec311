// The stand-in game server: the general store's timed re-rolls at 09:00, 12:00 and 18:00.
using System;
using LitJson;

namespace GameServer
{
    public partial class Hero
    {
        /// <summary>The store refresh hour (09:00, 12:00 or 18:00) whose re-roll the hero has had.</summary>
        public DateTime StoreSlot;
    }

    public partial class GameState
    {
        /// <summary>The latest store refresh hour at or before the time.</summary>
        public static DateTime StoreSlotOf(DateTime time)
        {
            foreach (var hour in new[] { 18, 12, 9 })
            {
                if (time.Hour >= hour)
                {
                    return time.Date.AddHours(hour);
                }
            }
            return time.Date.AddHours(-6);
        }

        /// <summary>True once for each refresh hour the hero reaches; a hero's first look only starts the count.</summary>
        public bool StartNewStoreSlot(Hero hero)
        {
            var slot = StoreSlotOf(Now);
            if (hero.StoreSlot == slot)
            {
                return false;
            }
            var first = hero.StoreSlot == default(DateTime);
            hero.StoreSlot = slot;
            return !first;
        }
    }

    public partial class GameEvents
    {
        /// <summary>At each refresh hour the heroes online get the store's re-roll push; those offline
        /// get the flag on their next selectHero or refresh instead.</summary>
        public void CheckStoreRefresh()
        {
            lock (state.Lock)
            {
                foreach (var hero in state.Heroes.Values)
                {
                    if (hero.Session != null && state.StartNewStoreSlot(hero))
                    {
                        var data = new JsonData();
                        data.SetJsonType(JsonType.Object);
                        hero.Session.Send("needRefreshStore", data);
                    }
                }
            }
        }
    }
}
