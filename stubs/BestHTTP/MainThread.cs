// Stand-in for the BestHTTP plug-in's dispatch of events onto Unity's main thread: it hands them to the engine
// stand-in's player, which runs them in its frame loop.
using System;

namespace BestHTTP
{
    static class MainThread
    {
        public static void Post(Action action)
        {
            UnityEngine.Player.Post(action);
        }
    }
}
