// Stand-in for the Unity player loop: the host API the player and tests drive (Unity engine, not available here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    public static class Host
    {
        /// <summary>Lines the host prints (Debug.Log*, scene changes, OpenURL, Quit).</summary>
        public static event Action<string> Output;
        /// <summary>Every frame after time advanced, before the scripts' Update.</summary>
        public static event Action BeforeUpdate;
        /// <summary>Every frame after LateUpdate, before end-of-frame destroys and scene loads.</summary>
        public static event Action LateFrame;

        public static void Print(string line)
        {
            var o = Output;
            if (o != null) o(line);
            else Console.WriteLine(line);
        }

        /// <summary>Runs the game's [RuntimeInitializeOnLoadMethod] statics, then loads scene (or Scenes.First).</summary>
        public static void Boot(Assembly game, string scene = null)
        {
            var after = new List<MethodInfo>();
            var methods = game.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(m => m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false) && m.GetParameters().Length == 0)
                .OrderBy(m => m.DeclaringType.FullName, StringComparer.Ordinal).ThenBy(m => m.Name, StringComparer.Ordinal);
            foreach (var m in methods)
            {
                var a = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                // A method whose attribute names no load type runs here before the first scene is
                // built, whereas Unity's default for this attribute is AfterSceneLoad. The methods
                // also run in ordinal order of type and method name, an order Unity does not
                // promise.
                if (a.explicitType && a.loadType == RuntimeInitializeLoadType.AfterSceneLoad) after.Add(m);
                else Engine.Call(null, m, null);
            }
            SceneManager.LoadNow(string.IsNullOrEmpty(scene) ? Scenes.First : scene);
            foreach (var m in after) Engine.Call(null, m, null);
        }

        /// <summary>Runs one frame (1/30 s of game time).</summary>
        public static void Frame()
        {
            Time.Advance();
            Raise(BeforeUpdate);
            Engine.RunStarts();
            // FixedUpdate runs exactly once per frame here, whereas Unity runs it zero or more
            // times per frame to keep a fixed time step apart from the frame rate.
            Engine.RunMessage("FixedUpdate");
            Engine.RunMessage("Update");
            Coroutines.Run(false);
            Invokes.Run();
            Engine.RunMessage("LateUpdate");
            Raise(LateFrame);
            Coroutines.Run(true);
            Engine.RunDestroys();
            SceneManager.ApplyPending();
        }

        static void Raise(Action a)
        {
            if (a == null) return;
            foreach (Action h in a.GetInvocationList())
            {
                try
                {
                    h();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        /// <summary>Destroys every object (incl. DontDestroyOnLoad) and clears engine state, for the next run/test.</summary>
        public static void Shutdown()
        {
            Engine.SendAll("OnApplicationQuit");
            Engine.DestroyRoots(true);
            Engine.Reset();
            Coroutines.Reset();
            Invokes.Reset();
            SceneManager.Reset();
            Resources.Reset();
            Prefabs.Reset();
            Scenes.Reset();
            PlayerPrefs.Reset();
            Time.Reset();
        }

        /// <summary>An active object by path from a root ("Canvas/面板/按钮"), else by name/path anywhere; null when missing.</summary>
        public static GameObject Find(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            var parts = path.Trim('/').Split('/');
            bool rootMatched = false;
            foreach (var r in Roots)
            {
                if (r.name != parts[0] || !r.activeSelf) continue;
                rootMatched = true;
                var found = Walk(r.transform, parts, 1);
                if (found != null) return found.gameObject;
            }
            return rootMatched ? null : Engine.FindByPath(path);
        }

        static Transform Walk(Transform t, string[] parts, int i)
        {
            if (i == parts.Length) return t;
            // "name#2": the second active child of that name
            string name = parts[i];
            int hash = name.LastIndexOf('#'), nth = 0, seen = 0;
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth)) name = name.Substring(0, hash);
            foreach (var c in t.children)
            {
                if (c.destroyed || c.gameObject.name != name || !c.gameObject.activeSelf) continue;
                if (nth > 0 && ++seen != nth) continue;
                var f = Walk(c, parts, i + 1);
                if (f != null) return f;
            }
            return null;
        }

        /// <summary>The active scene's roots, DontDestroyOnLoad ones included.</summary>
        public static IEnumerable<GameObject> Roots
        {
            get { return Engine.roots.Where(r => !r.destroyed && !r.templateRoot).ToArray(); }
        }
    }

    public static class Scenes
    {
        public static string First;
        internal static readonly Dictionary<string, Action> builds = new Dictionary<string, Action>();
        internal static readonly List<string> names = new List<string>();

        public static void Register(string name, Action build)
        {
            if (!builds.ContainsKey(name)) names.Add(name);
            builds[name] = build;
        }

        internal static void Reset()
        {
            builds.Clear();
            names.Clear();
            First = null;
        }
    }

    public static class Prefabs
    {
        static readonly Dictionary<string, Action<GameObject>> builds = new Dictionary<string, Action<GameObject>>();
        static readonly List<string> paths = new List<string>();
        static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();

        public static void Register(string resourcesPath, Action<GameObject> build)
        {
            if (!builds.ContainsKey(resourcesPath)) paths.Add(resourcesPath);
            builds[resourcesPath] = build;
            templates.Remove(resourcesPath);
        }

        internal static bool Registered(string path) { return builds.ContainsKey(path); }

        internal static IEnumerable<string> Paths() { return paths.ToArray(); }

        /// <summary>The inactive template for the path, built on first use and kept out of the scene.</summary>
        internal static GameObject Template(string path)
        {
            if (templates.TryGetValue(path, out var t) && t) return t;
            t = new GameObject(Resources.LastPart(path));
            t.activeSelfValue = false;
            t.templateRoot = true;
            templates[path] = t;
            if (builds.TryGetValue(path, out var build))
            {
                Engine.defer++;
                try
                {
                    build(t);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                finally
                {
                    Engine.defer--;
                }
                Fill(t);
            }
            return t;
        }

        /// <summary>Fills the template's not yet filled fields (inside the template).</summary>
        internal static void Fill(GameObject template)
        {
            int saved = Engine.defer;
            Engine.defer = 0;
            try
            {
                Serialization.FillTree(template);
            }
            finally
            {
                Engine.defer = saved;
            }
        }

        internal static void Reset()
        {
            builds.Clear();
            paths.Clear();
            templates.Clear();
        }
    }
}
