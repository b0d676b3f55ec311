// Stand-in for Unity's device input and screen: the typed command interpreter of the engine stand-in.
//
// Extension point (the NGUI stand-in registers its handlers here, once, e.g. from a static constructor
// or a [ModuleInitializer] in NGUI):
//   Commands.Click    : Func<GameObject, bool>           — `click NAME|PATH`: deliver a click to the object;
//                                                          return true when handled.
//   Commands.Type     : Func<GameObject, string, bool>   — `type NAME|PATH TEXT`: set the input's value and submit;
//                                                          return true when handled.
//   Commands.Describe : Func<Component, string>          — `screen`: a short text for one component of an active
//                                                          object (label text, sprite name, input value, slider
//                                                          value), or null when it has nothing to show.
// Every registry is a multicast-free single delegate; a later registration replaces the former one.
//
// Interpreter: Commands.Execute(string line, TextWriter output) runs one command and answers on output;
// it returns false for `quit` (and then Application.Quit has ended the player). Commands.Run(TextReader, TextWriter)
// reads lines until end of input or `quit`. Between commands the player is idle; `wait SECONDS` runs the
// real-time loop that long (Player.RunFor), `click`/`type`/`key` run one frame after acting, so the effect shows.
// `click` and `type` find their object with GameObject.Find: a path with '/' from a scene root (the first segment is
// the root's name), else the first active object of that name (breadth-first over the scene roots). A name or a path
// step may carry an index, NAME#N: the Nth active object of that name in the order `screen` prints them (a path step:
// the Nth active child of that name). `screen` prints the active scene roots with a component whose type is named
// "UIRoot" (if there is none, every active scene root).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Commands
    {
        public static Func<GameObject, bool> Click;
        public static Func<GameObject, string, bool> Type;
        public static Func<Component, string> Describe;

        public static void Run(TextReader input, TextWriter output)
        {
            string line;
            while (!Player.HasQuit && (line = input.ReadLine()) != null)
            {
                if (!Execute(line, output)) break;
                output.Flush();
            }
        }

        public static bool Execute(string line, TextWriter output)
        {
            line = line.Trim();
            if (line.Length == 0) return true;
            int sp = line.IndexOf(' ');
            string cmd = sp < 0 ? line : line.Substring(0, sp);
            string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            switch (cmd)
            {
                case "quit":
                    Application.Quit();
                    output.WriteLine("ok quit");
                    return false;
                case "screen":
                    output.Write(Screenshot());
                    output.WriteLine("ok screen");
                    return true;
                case "wait":
                {
                    float s;
                    if (!float.TryParse(rest, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out s))
                    {
                        output.WriteLine("error wait: bad seconds '" + rest + "'");
                        return true;
                    }
                    Player.RunFor(s);
                    output.WriteLine("ok wait " + rest);
                    return !Player.HasQuit;
                }
                case "key":
                {
                    KeyCode key;
                    if (!Enum.TryParse(rest, true, out key))
                    {
                        output.WriteLine("error key: unknown key '" + rest + "'");
                        return true;
                    }
                    Input.PressKey(key);
                    Player.Step(1);
                    output.WriteLine("ok key " + key);
                    return !Player.HasQuit;
                }
                case "click":
                {
                    GameObject go = Target(rest);
                    if (go == null) { output.WriteLine("error click: no active object '" + rest + "'"); return true; }
                    if (Click == null || !Click(go)) { output.WriteLine("error click: nothing to click on '" + rest + "'"); return true; }
                    Player.Step(1);
                    output.WriteLine("ok click " + rest);
                    return !Player.HasQuit;
                }
                case "type":
                {
                    string target = rest, text = "";
                    int tsp = rest.IndexOf(' ');
                    if (tsp >= 0) { target = rest.Substring(0, tsp); text = rest.Substring(tsp + 1); }
                    GameObject go = Target(target);
                    if (go == null) { output.WriteLine("error type: no active object '" + target + "'"); return true; }
                    if (Type == null || !Type(go, text)) { output.WriteLine("error type: no input on '" + target + "'"); return true; }
                    Player.Step(1);
                    output.WriteLine("ok type " + target);
                    return !Player.HasQuit;
                }
                default:
                    output.WriteLine("error unknown command '" + cmd + "' (click, type, key, wait, screen, quit)");
                    return true;
            }
        }

        public static string Screenshot()
        {
            var sb = new StringBuilder();
            foreach (GameObject root in Shown()) Print(root.transform, 0, sb);
            return sb.ToString();
        }

        static List<GameObject> Shown()
        {
            List<GameObject> roots = GameObject.SceneRoots();
            var shown = roots.FindAll(go => go.activeInHierarchy && go.HasComponentNamed("UIRoot"));
            return shown.Count > 0 ? shown : roots.FindAll(go => go.activeInHierarchy);
        }

        // The object of `click` and `type` (see the top); a path's first step names a scene root.
        static GameObject Target(string target)
        {
            if (target.IndexOf('#') < 0) return GameObject.Find(target);
            int n;
            string name = Indexed(target, out n);
            if (target.IndexOf('/') < 0)
            {
                var found = new List<Transform>();
                foreach (GameObject root in Shown()) Collect(root.transform, name, found);
                return n <= found.Count ? found[n - 1].gameObject : null;
            }
            Transform t = null;
            List<Transform> level = GameObject.SceneRoots().ConvertAll(go => go.transform);
            foreach (string step in target.TrimStart('/').Split('/'))
            {
                name = Indexed(step, out n);
                List<Transform> named = level.FindAll(c => c.name == name && c.gameObject.activeSelf);
                if (n > named.Count) return null;
                t = named[n - 1];
                level = t.children;
            }
            return t.gameObject.activeInHierarchy ? t.gameObject : null;
        }

        // "NAME#N" gives NAME and N; a name without an index gives itself and 1.
        static string Indexed(string step, out int n)
        {
            int hash = step.LastIndexOf('#');
            if (hash >= 0 && int.TryParse(step.Substring(hash + 1), out n) && n >= 1) return step.Substring(0, hash);
            n = 1;
            return step;
        }

        static void Collect(Transform t, string name, List<Transform> found)
        {
            if (t.name == name) found.Add(t);
            for (int i = 0; i < t.childCount; i++)
            {
                Transform c = t.GetChild(i);
                if (c.gameObject.activeSelf) Collect(c, name, found);
            }
        }

        static void Print(Transform t, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(t.name);
            if (Describe != null)
            {
                foreach (Component c in t.gameObject.AllComponents())
                {
                    string d = Describe(c);
                    if (!string.IsNullOrEmpty(d)) sb.Append(' ').Append(d);
                }
            }
            sb.Append('\n');
            for (int i = 0; i < t.childCount; i++)
            {
                Transform c = t.GetChild(i);
                if (c.gameObject.activeSelf) Print(c, depth + 1, sb);
            }
        }
    }
}
