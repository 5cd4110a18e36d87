// Stand-in for the Unity engine's player loop (UnityEngine): scenes built by the host's code, Awake and
// Start, per-frame Update, Invoke, coroutines, input, trigger messages and animators, on a fixed frame
// time so that runs repeat. No rendering. The Engine class is the host's side of it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        private class PendingInvoke { public MonoBehaviour Target; public string Method; public float Due, Repeat; }

        private static List<GameObject> sObjects = new List<GameObject>();
        private static List<PendingInvoke> sInvokes = new List<PendingInvoke>();
        private static List<Coroutine> sCoroutines = new List<Coroutine>();
        private static HashSet<(Collider, Collider)> sOverlaps = new HashSet<(Collider, Collider)>();
        internal static AsyncOperation sLoading;

        /// <summary>Raised once a frame after Update and the animators (tweens run on it).</summary>
        public static event Action Frame;
        /// <summary>Raised when the world is dropped for a fresh start.</summary>
        public static event Action Reset;

        internal static bool Building { get; private set; }
        public static bool QuitRequested { get; internal set; }

        /// <summary>The live objects of the open scene, roots first in creation order.</summary>
        public static IEnumerable<GameObject> SceneObjects => sObjects.Where(o => o.transform.parent == null).SelectMany(o => o.Hierarchy()).Where(o => o.mLive && !o.mDestroyed);

        internal static void Register(GameObject go)
        {
            go.mLive = true;
            sObjects.Add(go);
        }

        /// <summary>Takes a host-built object out of the scene: a prefab gets no messages and no physics until copied.</summary>
        public static T Prefab<T>(T obj) where T : Object
        {
            var root = obj is GameObject g ? g : ((Component)(Object)obj).gameObject;
            foreach (var go in root.Hierarchy()) { go.mLive = false; sObjects.Remove(go); }
            return obj;
        }

        /// <summary>Builds a scene with the host's code, then runs Awake on its active components.</summary>
        internal static void Build(Action build)
        {
            Building = true;
            try { build(); }
            finally { Building = false; }
            foreach (var go in sObjects.ToList()) AwakeTree(go);
        }

        internal static void AwakeTree(GameObject root)
        {
            foreach (var go in root.Hierarchy(false).ToList())
                foreach (var mb in go.mComponents.OfType<MonoBehaviour>().ToList())
                    if (go.Running && !mb.mAwoken)
                    {
                        mb.mAwoken = true;
                        Messages.Send(mb, "Awake");
                    }
        }

        internal static void Deactivated(GameObject root)
        {
            var gone = new HashSet<GameObject>(root.Hierarchy());
            sCoroutines.RemoveAll(c => gone.Contains(c.Owner.gameObject));
            sOverlaps.RemoveWhere(p => gone.Contains(p.Item1.gameObject) || gone.Contains(p.Item2.gameObject));
        }

        /// <summary>Drops the open scene's objects, calling OnDestroy on those that woke.</summary>
        internal static void UnloadAll()
        {
            foreach (var go in sObjects.ToList())
            {
                foreach (var mb in go.mComponents.OfType<MonoBehaviour>().Where(m => m.mAwoken)) Messages.Send(mb, "OnDestroy");
                go.mDestroyed = true;
                foreach (var c in go.mComponents) c.mDestroyed = true;
            }
            sObjects.Clear();
            sInvokes.Clear();
            sCoroutines.Clear();
            sOverlaps.Clear();
        }

        /// <summary>Drops everything for a fresh start: objects, time, input, prefs from their file, random seed.</summary>
        public static void ResetWorld(int seed = 0)
        {
            UnloadAll();
            sObjects = new List<GameObject>();
            sLoading = null;
            Time.Reset();
            QuitRequested = false;
            Application.targetFrameRate = -1;
            Input.Clear();
            Social.Active = null;
            PlayerPrefs.Load();
            Random.InitState(seed);
            Reset?.Invoke();
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            Time.Advance();
            Input.BeginFrame();
            var running = sObjects.Where(o => o.Running).ToList();
            Physics.Refresh(running);
            var behaviours = running.SelectMany(o => o.mComponents.OfType<MonoBehaviour>()).ToList();
            foreach (var mb in behaviours.Where(b => !b.mStarted && b.mAwoken && b.enabled && b.gameObject.Running))
            {
                mb.mStarted = true;
                Messages.Send(mb, "Start");
            }
            foreach (var mb in behaviours.Where(b => b.mStarted))
                if (mb.enabled && mb.gameObject.Running) Messages.Send(mb, "Update");
            RunInvokes();
            RunCoroutines();
            foreach (var animator in running.SelectMany(o => o.mComponents.OfType<Animator>()))
                if (animator.gameObject.Running) animator.Tick(Time.deltaTime);
            Physics.Step(running, sOverlaps);
            Frame?.Invoke();
            sLoading?.Tick();
            Input.EndFrame();
        }

        /// <summary>Runs the frames that fill the given seconds of game time.</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds - 1e-4f;
            while (Time.time < end && !QuitRequested) Step();
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
            => sInvokes.Add(new PendingInvoke { Target = target, Method = method, Due = Time.time + time, Repeat = repeat });

        internal static void CancelInvokes(MonoBehaviour target, string method)
            => sInvokes.RemoveAll(i => i.Target == (Object)target && i.Method == method);

        private static void RunInvokes()
        {
            foreach (var invoke in sInvokes.Where(i => i.Due <= Time.time + 1e-5f).OrderBy(i => i.Due).ToList())
            {
                if (!sInvokes.Contains(invoke)) continue;
                if (invoke.Repeat > 0) invoke.Due += invoke.Repeat; else sInvokes.Remove(invoke);
                if (invoke.Target) Messages.Send(invoke.Target, invoke.Method);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var coroutine = new Coroutine { Owner = owner, Routine = routine, Name = name };
            sCoroutines.Add(coroutine);
            coroutine.Resume();
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (var c in sCoroutines.Where(c => c.Owner == (Object)owner && c.Name == name).ToList()) c.Stop();
        }

        internal static void Remove(Coroutine coroutine) => sCoroutines.Remove(coroutine);

        private static void RunCoroutines()
        {
            foreach (var c in sCoroutines.ToList())
                if (sCoroutines.Contains(c) && c.Owner && c.Ready) c.Resume();
        }

        /// <summary>Taps a button as a finger would: only if it can be touched.</summary>
        public static bool Tap(Button button)
        {
            if (!button || !button.interactable || !Touchable(button.gameObject, true)) return false;
            Logged(button.onClick.Invoke);
            return true;
        }

        /// <summary>A swipe: pointer down and up on the topmost handler that can be touched.</summary>
        public static bool Swipe(Vector2 from, Vector2 to)
        {
            var target = SceneObjects.Where(o => o.activeInHierarchy && Touchable(o, false))
                .SelectMany(o => o.mComponents).OfType<IPointerDownHandler>().LastOrDefault();
            if (target == null) return false;
            Logged(() => target.OnPointerDown(new PointerEventData { position = from }));
            Logged(() => (target as IPointerUpHandler)?.OnPointerUp(new PointerEventData { position = to }));
            return true;
        }

        /// <summary>As Unity's event system does, an exception in a handler is logged and play goes on.</summary>
        private static void Logged(Action handler)
        {
            try { handler(); }
            catch (Exception e) { Console.WriteLine("[Exception] " + e); }
        }

        private static bool Touchable(GameObject go, bool needInteractable)
        {
            if (!go.Running) return false;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group != null && (!group.blocksRaycasts || (needInteractable && !group.interactable))) return false;
            }
            return true;
        }

        /// <summary>The app leaves (true) or comes back (false): OnApplicationPause on every live component.</summary>
        public static void ApplicationPause(bool pause)
        {
            foreach (var mb in sObjects.Where(o => o.Running).SelectMany(o => o.mComponents.OfType<MonoBehaviour>()).ToList())
                if (!Messages.Send(mb, "OnApplicationPause", pause)) Messages.Send(mb, "OnApplicationPause");
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal string Name;
        private float mResumeAt = -1;
        internal bool Ready => Time.time + 1e-5f >= mResumeAt;

        /// <summary>Runs to the next yield: null waits a frame, WaitForSeconds its seconds.</summary>
        internal void Resume()
        {
            if (!Routine.MoveNext()) { Stop(); return; }
            mResumeAt = Routine.Current is WaitForSeconds wait ? Time.time + wait.mSeconds : -1;
        }

        internal void Stop() => Engine.Remove(this);
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        internal static void Advance()
        {
            deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            time += deltaTime;
            realtimeSinceStartup += deltaTime;
        }
        internal static void Reset() { deltaTime = 0; time = 0; realtimeSinceStartup = 0; }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static void OpenURL(string url) => Console.WriteLine("[OpenURL] " + url);
        public static void Quit()
        {
            Console.WriteLine("[Application.Quit]");
            PlayerPrefs.Save();
            Engine.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("[Log] " + message);
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        private static readonly HashSet<KeyCode> sPressed = new HashSet<KeyCode>(), sDown = new HashSet<KeyCode>();
        /// <summary>The host presses a key; GetKeyDown is true for it in the next frame.</summary>
        public static void PressKey(KeyCode key) => sPressed.Add(key);
        public static bool GetKeyDown(KeyCode key) => sDown.Contains(key);
        internal static void BeginFrame() { sDown.UnionWith(sPressed); sPressed.Clear(); }
        internal static void EndFrame() => sDown.Clear();
        internal static void Clear() { sPressed.Clear(); sDown.Clear(); }
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
        public static float dpi => 420;
    }

    public static class WWW
    {
        public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
    }

    public class PropertyAttribute : Attribute { public int order { get; set; } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    public sealed class SpaceAttribute : PropertyAttribute { }
    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> sScenes = new Dictionary<string, Action>();

        /// <summary>The host registers the code that builds a scene.</summary>
        public static void AddScene(string sceneName, Action build) => sScenes[sceneName] = build;

        /// <summary>The scene open now.</summary>
        public static string ActiveSceneName { get; private set; }

        /// <summary>Drops the open scene and builds the named one at once (the host's first scene).</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.UnloadAll();
            ActiveSceneName = sceneName;
            Engine.Build(sScenes[sceneName]);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.sLoading = new AsyncOperation(sceneName);
    }
}

namespace UnityEngine
{
    /// <summary>A scene load: progress climbs to 0.9 over frames, then waits for allowSceneActivation.</summary>
    public class AsyncOperation : YieldInstruction
    {
        private const int Steps = 30;
        private readonly string mScene;
        private int mStep;
        private bool mActivating;
        internal AsyncOperation(string scene) { mScene = scene; }
        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get; private set; }
        public float progress => mStep >= Steps ? 0.9f : 0.9f * mStep / Steps;

        internal void Tick()
        {
            if (mStep < Steps) { mStep++; return; }
            if (!allowSceneActivation || isDone) return;
            // Activation takes one more frame, so the finished bar is seen before the scene changes.
            if (!mActivating) { mActivating = true; return; }
            Engine.sLoading = null;
            SceneManager.LoadScene(mScene);
            isDone = true;
        }
    }
}
