// Stand-in for the Unity engine: the frame loop, scene loads, messages, coroutines, time, input
// and the one-line outputs. Not an engine; the host (the start, the tests) drives it through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's side of the stand-in: scene builders, frames, the finger and the output.</summary>
    public static class Engine
    {
        public static TextWriter Out = Console.Out;
        public static bool QuitRequested;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<float, Object>> destroyLater = new List<KeyValuePair<float, Object>>();
        static readonly List<GameObject> prefabs = new List<GameObject>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static bool building;
        internal static int frameCount, loadedLevel, pendingLevel = -1;
        internal static bool inFixedStep;

        public static void RegisterScene(int index, Action builder) => scenes[index] = builder;

        /// <summary>Destroys every object, prefabs included, and sets time, input and scenes back.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            foreach (GameObject go in prefabs) DestroyNow(go);
            prefabs.Clear(); scenes.Clear(); coroutines.Clear(); destroyLater.Clear(); components.Clear();
            Physics.contacts.Clear(); Physics.triggers.Clear();
            Time.Reset();
            Input.touch = null;
            frameCount = 0; loadedLevel = 0; pendingLevel = -1; QuitRequested = false;
        }

        /// <summary>Runs create as a scene builder runs: nothing it makes wakes until it returns.</summary>
        public static void Build(Action create)
        {
            building = true;
            try { create(); }
            finally { building = false; }
            WakePending();
        }

        /// <summary>Builds the scene registered for index 0 and wakes it, as the player starts.</summary>
        public static void Start() => LoadScene(0, false);

        /// <summary>Makes go and its children an asset: outside every scene, never woken or updated.</summary>
        public static T MakePrefab<T>(T obj) where T : Object
        {
            GameObject go = obj as GameObject ?? (obj as Component).gameObject;
            MarkAsset(go);
            prefabs.Add(go);
            return obj;
        }

        static void MarkAsset(GameObject go)
        {
            go.isAsset = true;
            objects.Remove(go);
            foreach (Component c in go.components) components.Remove(c);
            foreach (Transform child in go.transform.children) MarkAsset(child.gameObject);
        }

        /// <summary>The finger for the next frames: a phase at a screen point, or none.</summary>
        public static void Touch(TouchPhase phase, float x, float y) => Input.touch = new UnityEngine.Touch { phase = phase, position = new Vector2(x, y) };
        public static void NoTouch() => Input.touch = null;

        /// <summary>All live objects of type T in creation order, inactive ones too.</summary>
        public static List<T> Find<T>() where T : class
        {
            var found = new List<T>();
            foreach (Component c in components)
                if (c is T t && !c.destroyed) found.Add(t);
            return found;
        }

        /// <summary>One frame: Start, fixed steps with physics, Update, coroutines, LateUpdate, then
        /// timed destroys and a pending scene load.</summary>
        public static void Frame()
        {
            frameCount++;
            Time.BeginFrame();
            foreach (MonoBehaviour b in Live())
                if (!b.started && b.enabled) { b.started = true; Send(b, "Start"); }
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-6f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                inFixedStep = true;
                foreach (MonoBehaviour b in Live())
                    if (b.started && b.enabled) Send(b, "FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                inFixedStep = false;
            }
            foreach (MonoBehaviour b in Live())
                if (b.started && b.enabled) Send(b, "Update");
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && co.steppedFrame < frameCount && Time.time >= co.wakeAt) Step(co);
            coroutines.RemoveAll(co => co.done);
            foreach (MonoBehaviour b in Live())
                if (b.started && b.enabled) Send(b, "LateUpdate");
            foreach (var later in destroyLater.ToArray())
                if (Time.time >= later.Key) { destroyLater.Remove(later); DestroyNow(later.Value); }
            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                LoadScene(level, true);
            }
        }

        static List<MonoBehaviour> Live()
        {
            var live = new List<MonoBehaviour>();
            foreach (Component c in components)
                if (c is MonoBehaviour b && b.awoken && !b.destroyed && b.owner.activeInHierarchy) live.Add(b);
            return live;
        }

        static void LoadScene(int level, bool announce)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
            if (!scenes.TryGetValue(level, out Action builder))
            {
                Out.WriteLine("[exception] no scene " + level);
                return;
            }
            Build(builder);
            loadedLevel = level;
            if (!announce) return;
            Out.WriteLine("[scene] " + level);
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed && b.owner.activeInHierarchy) Send(b, "OnLevelWasLoaded", level);
        }

        /// <summary>Awake, then OnEnable, for every component of an active scene object not yet woken,
        /// in creation order.</summary>
        internal static void WakePending()
        {
            if (building) return;
            foreach (Component c in components.ToArray())
            {
                if (c.awoken || c.destroyed || !c.owner.activeInHierarchy) continue;
                c.awoken = true;
                if (!(c is MonoBehaviour b)) continue;
                Send(b, "Awake");
                if (b.enabled && !b.destroyed && b.owner.activeInHierarchy) Send(b, "OnEnable");
            }
        }

        internal static void Activated(GameObject go)
        {
            if (go.isAsset || building) return;
            foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>())
                if (b.awoken && b.enabled) Send(b, "OnEnable");
            WakePending();
        }

        /// <summary>Coroutines stop when their object is deactivated.</summary>
        internal static void Deactivated()
        {
            foreach (Coroutine co in coroutines)
                if (co.owner.destroyed || !co.owner.owner.activeInHierarchy) co.done = true;
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                go.transform.parent?.children.Remove(go.transform);
                foreach (Component c in go.components.ToArray()) { c.destroyed = true; components.Remove(c); }
                go.destroyed = true;
                objects.Remove(go);
                foreach (Coroutine co in coroutines)
                    if (co.owner.owner == go) co.done = true;
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is silently ignored here; Unity refuses it with an error.
                if (c is Transform) return;
                c.destroyed = true;
                c.owner?.components.Remove(c);
                components.Remove(c);
                (c as MonoBehaviour)?.StopAllCoroutines();
            }
            else obj.destroyed = true;
        }

        /// <summary>Calls a message by name on one behaviour, whether enabled or not; an exception is
        /// printed and the frame goes on, as Unity logs it.</summary>
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = Method(b.GetType(), message, args.Length);
            if (m == null || b.destroyed) return;
            try
            {
                object result = m.Invoke(b, args);
                if (result is IEnumerator routine) StartCoroutine(b, routine);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        public static void Report(Exception e) => Out.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message);

        static MethodInfo Method(Type type, string name, int argCount)
        {
            string key = type.FullName + "." + name + "/" + argCount;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argCount) { found = m; break; }
            return methods[key] = found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.steppedFrame = frameCount;
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e) { co.done = true; Report(e); return; }
            // Only WaitForSeconds delays a coroutine here. Every other yielded value, including
            // WaitForEndOfFrame, WaitForFixedUpdate and a nested routine, resumes on the next
            // frame's pass after Update. Unity instead resumes these at the end of the frame,
            // after the physics step, or when the nested routine ends.
            co.wakeAt = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        /// <summary>Copies the hierarchy of original: names the copy "(Clone)", copies public fields
        /// (all of the engine's own) and points references inside the hierarchy at the copies.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<int, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CloneTree(source, map, pairs);
            foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            WakePending();
            return map[original.id];
        }

        static GameObject CloneTree(GameObject source, Dictionary<int, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeState = source.activeState };
            map[source.id] = copy;
            map[source.transform.id] = copy.transform;
            copy.transform.localPos = source.transform.localPos;
            copy.transform.localRot = source.transform.localRot;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                components.Add(cc);
                map[c.id] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map, pairs);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<int, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields of game types are never copied, even those Unity would
                    // serialize with SerializeField. A dictionary field is passed over by
                    // reference, where Unity's copy would keep its own initial value.
                    if (f.IsNotSerialized || f.IsInitOnly || !(engineType || f.IsPublic)) continue;
                    object v = f.GetValue(from);
                    if (v is Object o && !ReferenceEquals(o, null) && map.TryGetValue(o.id, out Object mapped)) v = mapped;
                    else if (v is Array a) v = a.Clone();
                    else if (v is IList && v.GetType().IsGenericType) v = Activator.CreateInstance(v.GetType(), v);
                    f.SetValue(to, v);
                }
            }
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime => Engine.inFixedStep ? fixedDeltaTime : frameDelta;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        internal static float fixedTime, frameDelta;
        /// <summary>Real time of one frame.</summary>
        public const float FrameSeconds = 1f / 60f;

        internal static void BeginFrame()
        {
            // Every frame lasts exactly FrameSeconds times timeScale, so 60 frames make one
            // second. Unity measures real elapsed time instead.
            frameDelta = FrameSeconds * timeScale;
            time += frameDelta;
        }

        internal static void Reset()
        {
            time = 0; fixedTime = 0; frameDelta = 0; timeScale = 1; fixedDeltaTime = 0.02f;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>A touch screen with one finger; mouse button 0 mirrors it, as on a phone.</summary>
    public static class Input
    {
        internal static Touch? touch;
        public static int touchCount => touch.HasValue ? 1 : 0;
        public static Touch GetTouch(int index)
        {
            if (index >= touchCount) throw new ArgumentException("Index out of bounds.");
            return touch.Value;
        }
        public static bool GetMouseButtonDown(int button) => button == 0 && touch?.phase == TouchPhase.Began;
        public static bool GetMouseButtonUp(int button) => button == 0 && touch?.phase == TouchPhase.Ended;
        public static bool GetMouseButton(int button) => button == 0 && touch.HasValue && touch.Value.phase != TouchPhase.Ended;
        static Vector3 lastMouse;
        public static Vector3 mousePosition => touch.HasValue ? (lastMouse = touch.Value.position) : lastMouse;
    }

    public static class Application
    {
        /// <summary>
        /// This is settable and is "." until the host sets it; Unity's is read-only and points at a
        /// per-app folder.
        /// </summary>
        public static string persistentDataPath { get; set; } = ".";
        public static int loadedLevel => Engine.loadedLevel;
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(int index) => Engine.pendingLevel = index;
        /// <summary>
        /// Only prints the URL; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Engine.Out.WriteLine("[url] " + url);
        public static void Quit()
        {
            // Prints and sets the flag that the host's input loop checks, so commands stop; Unity
            // closes the running player.
            Engine.Out.WriteLine("[quit]");
            Engine.QuitRequested = true;
        }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Screen
    {
        /// <summary>
        /// A fixed 800 by 480 screen; in Unity these are read-only and report the real display.
        /// </summary>
        public static int width = 800, height = 480;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to Engine.Out with a [log] prefix instead of to Unity's console.
        /// </summary>
        public static void Log(object message) => Engine.Out.WriteLine("[log] " + message);
    }

    public class AudioClip : Object { }

    public static class AudioSource
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => PlayClipAtPoint(clip, position, 1f);
        /// <summary>
        /// Plays nothing and only prints the clip name and volume; Unity creates a temporary audio
        /// object at the position and plays the clip.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) =>
            Engine.Out.WriteLine("[sound] " + (clip == null ? "none" : clip.name) + " " + volume.ToString(CultureInfo.InvariantCulture));
    }
}
