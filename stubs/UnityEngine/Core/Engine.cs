// Stand-in for the Unity engine's object registry and script lifecycle (Unity engine, not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();   // live objects, creation order
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static int defer;                                                    // > 0 while a scene or prefab is built
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<Object, double>> timedDestroy = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            roots.Add(go);
            go.sceneHandle = SceneManager.current.handle;
        }

        internal static bool Live(GameObject go) { return defer == 0 && !go.destroyed && !go.IsTemplate; }

        internal static Scene SceneOf(GameObject go)
        {
            var root = go.transform.root.gameObject;
            if (root.dontDestroy) return SceneManager.dontDestroyScene;
            if (go.sceneHandle == SceneManager.current.handle) return SceneManager.current;
            return new Scene(go.sceneHandle, "", -1, false);
        }

        // Messages
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methods.TryGetValue(key, out var m)) return m;
            m = null;
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
                    if (argCount >= 0 ? mi.GetParameters().Length != argCount : mi.GetParameters().Length > 1) continue;
                    m = mi;
                    break;
                }
                if (m != null) break;
            }
            methods[key] = m;
            return m;
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static void Send(Component c, string name)
        {
            var m = FindMethod(c.GetType(), name, 0);
            if (m == null) return;
            var r = Call(c, m, null);
            // Any message whose method returns an IEnumerator is started as a coroutine here,
            // Update and Awake included, whereas Unity runs only some messages, such as Start, as
            // coroutines.
            if (r is IEnumerator e && c is MonoBehaviour mb && !c.destroyed) Coroutines.Start(mb, e, null);
        }

        internal static bool SendMessage(Component c, string name, object value)
        {
            var m = FindMethod(c.GetType(), name, -1);
            if (m == null) return false;
            Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
            return true;
        }

        internal static IEnumerator CallForEnumerator(MonoBehaviour mb, string name, object value)
        {
            var m = FindMethod(mb.GetType(), name, -1);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) return null;
            return Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { value }) as IEnumerator;
        }

        // Components
        internal static bool IsConcreteComponent(Type t)
        {
            return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters;
        }

        internal static Component FirstOf(GameObject go, Type type)
        {
            foreach (var c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        internal static Component AddComponent(GameObject go, Type type, bool runLifecycle, int fillDepth)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent: " + type + " is not a Component");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
            if (!IsConcreteComponent(type))
            {
                Debug.LogError("AddComponent: cannot add abstract type " + type.Name);
                return null;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && FirstOf(go, req) == null && IsConcreteComponent(req)) AddComponent(go, req, runLifecycle, fillDepth);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            if (defer == 0 && fillDepth >= 0) Serialization.Fill(c, fillDepth);
            if (defer == 0 && runLifecycle && Live(go) && go.activeInHierarchy) ActivateTree(go);
            return c;
        }

        internal static IEnumerable<Component> InChildren(GameObject go, Type type, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) yield break;
            foreach (var c in go.components.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            foreach (var t in go.transform.children.ToArray())
                foreach (var c in InChildren(t.gameObject, type, includeInactive)) yield return c;
        }

        internal static IEnumerable<Component> InParent(GameObject go, Type type, bool includeInactive)
        {
            for (var t = go.transform; t != null; t = t.parentValue)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                foreach (var c in t.gameObject.components) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // Lifecycle
        /// <summary>Awake (once) and OnEnable for the object's components, then for its active children.</summary>
        internal static void ActivateTree(GameObject go)
        {
            AwakeAndEnable(go);
            foreach (var t in go.transform.children.ToArray())
                if (!t.destroyed && t.gameObject.activeSelf && go.activeInHierarchy) ActivateTree(t.gameObject);
        }

        internal static void AwakeAndEnable(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c.destroyed || c is Transform || !go.activeInHierarchy) continue;
                if (!c.awoken)
                {
                    c.awoken = true;
                    Send(c, "Awake");
                }
                if (!c.destroyed && c.IsEnabled && !c.enabledFired && go.activeInHierarchy)
                {
                    c.enabledFired = true;
                    Send(c, "OnEnable");
                }
            }
        }

        internal static void DeactivateTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c.enabledFired)
                {
                    c.enabledFired = false;
                    Send(c, "OnDisable");
                }
                if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
            }
            foreach (var t in go.transform.children.ToArray())
                if (t.gameObject.activeSelf) DeactivateTree(t.gameObject);
        }

        internal static void RunStarts()
        {
            foreach (var go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy || go.IsTemplate) continue;
                foreach (var c in go.components.ToArray())
                {
                    if (c.destroyed || c.started || !c.awoken || !c.IsEnabled || !c.enabledFired || !go.activeInHierarchy) continue;
                    c.started = true;
                    Send(c, "Start");
                }
            }
        }

        internal static void RunMessage(string name)
        {
            foreach (var go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy || go.IsTemplate) continue;
                foreach (var c in go.components.ToArray())
                {
                    if (c is Transform || c.destroyed || !c.started || !c.IsEnabled || !c.enabledFired || !go.activeInHierarchy) continue;
                    Send(c, name);
                }
            }
        }

        internal static void SendAll(string name)
        {
            foreach (var go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy || go.IsTemplate) continue;
                foreach (var c in go.components.ToArray())
                    if (!(c is Transform) && !c.destroyed && c.awoken) Send(c, name);
            }
        }

        // Destroy
        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (t <= 0f) pendingDestroy.Add(obj);
            else timedDestroy.Add(new KeyValuePair<Object, double>(obj, Time.timeValue + t));
        }

        internal static void RunDestroys()
        {
            for (int i = timedDestroy.Count - 1; i >= 0; i--)
                if (timedDestroy[i].Value <= Time.timeValue + 1e-6)
                {
                    pendingDestroy.Add(timedDestroy[i].Key);
                    timedDestroy.RemoveAt(i);
                }
            while (pendingDestroy.Count > 0)
            {
                var batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in batch) if (!o.destroyed) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
                objects.RemoveAll(g => g.destroyed);
            }
            else if (obj is Transform t)
                Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            else if (obj is Component c) DestroyComponent(c);
            else obj.destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.activeInHierarchy) DeactivateTree(go);
            MarkDestroyed(go);
            var p = go.transform.parentValue;
            if (p != null) p.children.Remove(go.transform);
            else roots.Remove(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c.awoken && !c.destroyed && !(c is Transform)) Send(c, "OnDestroy");
                Forget(c);
                c.destroyed = true;
            }
            go.destroyed = true;
            foreach (var t in go.transform.children.ToArray()) MarkDestroyed(t.gameObject);
        }

        static void DestroyComponent(Component c)
        {
            if (c.enabledFired)
            {
                c.enabledFired = false;
                Send(c, "OnDisable");
            }
            if (c.awoken) Send(c, "OnDestroy");
            Forget(c);
            c.destroyed = true;
            c.go.components.Remove(c);
        }

        static void Forget(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
                Invokes.Cancel(mb, null);
            }
        }

        /// <summary>Destroys every root that isn't DontDestroyOnLoad (or, with all, every root), templates aside unless all.</summary>
        internal static void DestroyRoots(bool all)
        {
            foreach (var r in roots.ToArray())
                if (!r.destroyed && (all || (!r.dontDestroy && !r.templateRoot))) DestroyGameObject(r);
            objects.RemoveAll(g => g.destroyed);
            if (all)
            {
                pendingDestroy.Clear();
                timedDestroy.Clear();
            }
        }

        internal static void Reset()
        {
            objects.Clear();
            roots.Clear();
            defer = 0;
            pendingDestroy.Clear();
            timedDestroy.Clear();
        }

        // Find
        internal static IEnumerable<GameObject> LiveObjects(bool includeInactive)
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && !go.IsTemplate && (includeInactive || go.activeInHierarchy)) yield return go;
        }

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (var go in LiveObjects(includeInactive))
            {
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static GameObject FindByPath(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            bool rooted = path.StartsWith("/");
            var parts = path.Trim('/').Split('/');
            string last = parts[parts.Length - 1];
            foreach (var go in LiveObjects(false))
            {
                if (go.name != last) continue;
                var t = go.transform.parentValue;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    if (t == null || t.gameObject.name != parts[i]) ok = false;
                    else t = t.parentValue;
                }
                if (ok && rooted && t != null) ok = false;
                if (ok) return go;
            }
            return null;
        }

        // Instantiate
        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            defer++;
            GameObject root;
            try
            {
                root = CloneTree(src, map, null);
                foreach (var pair in map)
                    if (pair.Key is Component sc && !(sc is Transform))
                        Serialization.CopyFields(sc, (Component)pair.Value, map);
                root.objName = src.objName + "(Clone)";
                root.activeSelfValue = src.templateRoot || src.activeSelfValue;
                var rt = root.transform;
                if (pos.HasValue)
                {
                    if (parent != null) rt.SetParent(parent, false);
                    rt.position = pos.Value;
                    rt.rotation = rot.Value;
                }
                else if (parent != null)
                {
                    if (worldStays)
                    {
                        rt.localPosition = src.transform.position;
                        rt.localRotation = src.transform.rotation;
                        rt.localScale = src.transform.lossyScale;
                    }
                    rt.SetParent(parent, worldStays);
                }
                else
                {
                    rt.localPosition = src.transform.position;
                    rt.localRotation = src.transform.rotation;
                }
            }
            finally
            {
                defer--;
            }
            if (Live(root) && root.activeInHierarchy) ActivateTree(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, GameObject parentClone)
        {
            var g = new GameObject(src.objName);
            g.tag = src.tag;
            g.layer = src.layer;
            g.activeSelfValue = src.activeSelfValue;
            g.transform.CopyFrom(src.transform);
            map[src] = g;
            map[src.transform] = g.transform;
            if (parentClone != null)
            {
                roots.Remove(g);
                g.transform.parentValue = parentClone.transform;
                parentClone.transform.children.Add(g.transform);
            }
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = g;
                copy.filled = true;
                if (c is Behaviour b) ((Behaviour)copy).enabledValue = b.enabledValue;
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (var t in src.transform.children.ToArray())
                if (!t.destroyed) CloneTree(t.gameObject, map, g);
            return g;
        }
    }
}
