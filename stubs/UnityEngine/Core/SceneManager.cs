// Stand-in for UnityEngine.SceneManagement (Unity engine, not available here): scenes are built by the project's start code.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        readonly int handleValue;
        readonly string nameValue;
        readonly int indexValue;
        readonly bool loadedValue;

        internal Scene(int handle, string name, int buildIndex, bool loaded)
        {
            handleValue = handle;
            nameValue = name;
            indexValue = buildIndex;
            loadedValue = loaded;
        }

        internal int handle { get { return handleValue; } }
        public string name { get { return nameValue ?? ""; } }
        public int buildIndex { get { return indexValue; } }
        public bool isLoaded { get { return loadedValue && (handleValue == SceneManager.current.handleValue || handleValue == SceneManager.dontDestroyScene.handleValue); } }
        /// <summary>
        /// Gives only the name here, whereas Unity gives the scene's asset path.
        /// </summary>
        public string path { get { return name; } }
        public bool IsValid() { return handleValue != 0; }

        public int rootCount { get { return GetRootGameObjects().Length; } }

        public GameObject[] GetRootGameObjects()
        {
            var list = new List<GameObject>();
            foreach (var r in Engine.roots)
                if (!r.destroyed && !r.templateRoot && r.scene.handleValue == handleValue) list.Add(r);
            return list.ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.handleValue == b.handleValue; }
        public static bool operator !=(Scene a, Scene b) { return a.handleValue != b.handleValue; }
        public override bool Equals(object o) { return o is Scene s && s.handleValue == handleValue; }
        public override int GetHashCode() { return handleValue; }
    }

    public static class SceneManager
    {
        internal static Scene current = new Scene(1, "", -1, false);
        internal static readonly Scene dontDestroyScene = new Scene(-1, "DontDestroyOnLoad", -1, true);
        static int nextHandle = 1;
        static string pending;
        static AsyncOperation pendingOp;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        /// <summary>
        /// Always 1 here, whereas Unity counts the scenes loaded at the time.
        /// </summary>
        public static int sceneCount { get { return 1; } }
        public static int sceneCountInBuildSettings { get { return Scenes.names.Count; } }

        public static Scene GetActiveScene() { return current; }

        public static void LoadScene(string sceneName) { Request(sceneName); }
        /// <summary>
        /// The mode is ignored, so every load replaces the scene, and Additive does not add one as
        /// it does in Unity.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Request(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { Request(NameOf(sceneBuildIndex)); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Request(NameOf(sceneBuildIndex)); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { Request(sceneName); return pendingOp = new AsyncOperation(); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return LoadSceneAsync(sceneName); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(NameOf(sceneBuildIndex)); }

        static string NameOf(int index)
        {
            return index >= 0 && index < Scenes.names.Count ? Scenes.names[index] : "#" + index;
        }

        static void Request(string name)
        {
            if (name == null || !Scenes.builds.ContainsKey(name))
            {
                string text = "Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.";
                Debug.LogError(text);
                throw new ArgumentException(text);
            }
            pending = name;
        }

        internal static bool HasPending { get { return pending != null; } }

        internal static void ApplyPending()
        {
            if (pending == null) return;
            var name = pending;
            var op = pendingOp;
            pending = null;
            pendingOp = null;
            LoadNow(name);
            op?.Finish();
        }

        internal static void LoadNow(string name)
        {
            if (!Scenes.builds.TryGetValue(name, out var build))
            {
                string text = "Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.";
                Debug.LogError(text);
                throw new ArgumentException(text);
            }
            var old = current;
            Engine.DestroyRoots(false);
            if (old.IsValid() && old.name.Length > 0) Invoke(() => sceneUnloaded?.Invoke(old));
            current = new Scene(++nextHandle, name, Scenes.names.IndexOf(name), true);
            Time.levelLoadValue = Time.timeValue;
            Host.Print("scene: " + name);
            Engine.defer++;
            try
            {
                build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                Engine.defer--;
            }
            if (Engine.defer > 0) return;
            StandIn.Serialization.FillScene();
            foreach (var go in Engine.LiveObjects(false)) Engine.AwakeAndEnable(go);
            Invoke(() => activeSceneChanged?.Invoke(old, current));
            Invoke(() => sceneLoaded?.Invoke(current, LoadSceneMode.Single));
        }

        static void Invoke(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void Reset()
        {
            current = new Scene(1, "", -1, false);
            pending = null;
            pendingOp = null;
        }
    }
}
