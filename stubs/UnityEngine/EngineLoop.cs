// Stand-in for Unity's engine: the player loop. EngineLoop is not a Unity class: it is what the host and
// the tests drive in place of Unity's native loop (frames, messages, deferred destroys, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static List<Transform> rootTransforms = new List<Transform>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static List<(float due, Object obj)> timedDestroy = new List<(float, Object)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pendingScene;
        static float fixedAccumulator;
        static List<Action> nextFrame = new List<Action>();

        internal class Invocation { public MonoBehaviour target; public string method; public float due; }

        /// Root objects of the scene, in order.
        public static IEnumerable<GameObject> Roots => rootTransforms.Select(t => t.gameObject).ToArray();
        /// A GameObject that is an asset: outside the scene, never sent messages; Instantiate makes live copies.
        public static GameObject NewPrefab(string name) => new GameObject(name, false, true);
        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static void RegisterResource(string path, Object asset) => Resources.registered[path] = asset;
        /// Runs an action early in the next frame, as an SDK reports back on the main thread after the call that began it.
        internal static void NextFrame(Action action) => nextFrame.Add(action);
        /// Delivers a message (e.g. OnTriggerEnter2D with a Collider2D) to every MonoBehaviour on target.
        public static void Send(GameObject target, string message, object arg)
        {
            foreach (var mb in target.GetComponents<MonoBehaviour>()) Message(mb, message, arg);
        }

        public static void Run(float seconds)
        {
            // Frames are always 1/60 s and the count is rounded, so Run(0.5f) plays 30 frames and
            // Run(0.005f) none, unlike a player whose frame times vary.
            for (int i = 0, n = (int)Math.Round(seconds * 60); i < n; i++) Frame(1f / 60f);
        }

        public static void Frame(float dt)
        {
            Time.Advance(dt);
            StartPending();
            var due = nextFrame;
            nextFrame = new List<Action>();
            foreach (var action in due) action();

            float frameDelta = Time.deltaTime;
            fixedAccumulator += frameDelta;
            for (int step = 0; fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0; step++)
            {
                // After ten FixedUpdate steps in one frame the leftover time is dropped: with a
                // 0.02 s step, a 1 s frame runs ten steps, not fifty. Unity limits the catch-up
                // through Time.maximumDeltaTime instead.
                if (step == 10) { fixedAccumulator = 0; break; }
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                // Only the message is sent and no 2D physics step follows, so bodies don't move
                // and collision or trigger messages arrive only through Send. Unity simulates
                // after every FixedUpdate.
                Broadcast("FixedUpdate");
            }
            Time.deltaTime = frameDelta;

            // No LateUpdate message is sent, unlike Unity, which calls LateUpdate after Update and
            // the coroutines each frame.
            Broadcast("Update");

            foreach (var inv in invokes.Where(i => i.due <= Time.time).ToList())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.target.destroyed) { invokes.Remove(inv); continue; }
                invokes.Remove(inv);
                Call(inv.target, inv.method, null);
            }
            foreach (var c in coroutines.ToList())
                if (!c.done && c.Ready) c.Step();

            // OnPreRender goes to behaviours on an object whose Camera is enabled, once a frame,
            // though nothing is drawn.
            foreach (var mb in behaviours.ToList())
                if (mb.started && mb._enabled && mb._go.live && mb._go.GetComponent<Camera>() is Camera cam && cam._enabled)
                    Message(mb, "OnPreRender");

            EndOfFrame();
        }

        static void StartPending()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var starting = behaviours.Where(m => !m.started && m.awoken && m._enabled && m._go.live).ToList();
                if (starting.Count == 0) break;
                foreach (var mb in starting)
                    if (!mb.started && mb._enabled && mb._go.live) { mb.started = true; Message(mb, "Start"); }
            }
        }

        static void Broadcast(string message)
        {
            foreach (var mb in behaviours.ToList())
                if (mb.started && mb._enabled && !mb.destroyed && mb._go.live) Message(mb, message);
        }

        static void EndOfFrame()
        {
            foreach (var td in timedDestroy.Where(d => d.due <= Time.time).ToList())
            {
                timedDestroy.Remove(td);
                pendingDestroy.Add(td.obj);
            }
            for (int pass = 0; pass < 10 && pendingDestroy.Count > 0; pass++)
            {
                var list = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                foreach (var t in rootTransforms.ToList())
                    if (!t.gameObject.dontDestroy) DestroyNow(t.gameObject);
                // As in Unity, the loaded scene's objects start within the frame that loads it.
                if (scenes.TryGetValue(name, out var build)) { build(); StartPending(); }
                else Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
            }
        }

        /// Empties the world (its objects get OnDisable and OnDestroy, as when the player quits) and resets
        /// every static part of the engine stand-in.
        public static void Reset()
        {
            foreach (var t in rootTransforms.ToList()) DestroyNow(t.gameObject);
            rootTransforms.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear();
            pendingDestroy.Clear(); timedDestroy.Clear(); scenes.Clear(); nextFrame.Clear();
            pendingScene = null; fixedAccumulator = 0;
            Time.Reset(); Resources.registered.Clear(); Resources.placeholders.Clear();
            Screen.width = 1280; Screen.height = 720;
            Debug.isDebugBuild = false; Random.Reset();
            Application.quitRequested = false; Application.targetFrameRate = -1;
            LayerMask.Reset();
            EventSystems.EventSystem.current = null;
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            var list = new List<GameObject>();
            void Walk(Transform t)
            {
                if (t.destroyed || t._go.destroyed || !t._go._active) return;
                list.Add(t._go);
                foreach (var c in t.children) Walk(c);
            }
            foreach (var r in rootTransforms.ToList()) Walk(r);
            return list;
        }

        // --- activation and destruction ---

        internal static void Awaken(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Message(mb, "Awake");
            if (mb._enabled && !mb.enableSent && !mb.destroyed && mb._go.live) { mb.enableSent = true; Message(mb, "OnEnable"); }
        }

        /// Awake (once) and OnEnable through a hierarchy that has just become active.
        internal static void Activate(GameObject go)
        {
            if (!go.live) return;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!go.live) return;
                if (mb.destroyed) continue;
                if (!mb.awoken) Awaken(mb);
                else if (mb._enabled && !mb.enableSent) { mb.enableSent = true; Message(mb, "OnEnable"); }
            }
            foreach (var c in go._transform.children.ToList()) Activate(c.gameObject);
        }

        /// OnDisable and the end of coroutines through a hierarchy that has just become inactive.
        internal static void Deactivate(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                StopCoroutines(c => c.owner == mb);
                if (mb.enableSent) { mb.enableSent = false; Message(mb, "OnDisable"); }
            }
            foreach (var c in go._transform.children.ToList())
                if (c._go._active) Deactivate(c.gameObject);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.live) Deactivate(go);
                    DestroyTree(go);
                    var t = go._transform;
                    (t._parent != null ? t._parent.children : rootTransforms).Remove(t);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    if (c is MonoBehaviour mb) DestroyBehaviour(mb);
                    c._go.components.Remove(c);
                    c.destroyed = true;
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }
        static void DestroyTree(GameObject go)
        {
            foreach (var c in go._transform.children.ToList()) DestroyTree(c.gameObject);
            foreach (var c in go.components.ToList())
            {
                if (c is MonoBehaviour mb) DestroyBehaviour(mb);
                c.destroyed = true;
            }
            go.destroyed = true;
        }
        static void DestroyBehaviour(MonoBehaviour mb)
        {
            StopCoroutines(c => c.owner == mb);
            invokes.RemoveAll(i => i.target == mb);
            if (mb.enableSent) { mb.enableSent = false; Message(mb, "OnDisable"); }
            if (mb.awoken) Message(mb, "OnDestroy");
            behaviours.Remove(mb);
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (var c in coroutines.Where(c => which(c)).ToList()) c.Finish();
        }

        internal static void LoadScene(string name) => pendingScene = name;

        // --- messages by name ---

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out var found)) return found;
            for (var t = type; t != null && t != typeof(object) && found == null; t = t.BaseType)
            {
                var ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1).ToArray();
                found = ms.FirstOrDefault(m => m.GetParameters().Length == argc) ?? ms.FirstOrDefault();
            }
            return methods[(type, name, argc)] = found;
        }

        /// Calls a method by name (private ones and base classes' included); returns its result.
        internal static object Call(MonoBehaviour mb, string name, object arg = null)
        {
            var m = FindMethod(mb.GetType(), name, arg == null ? 0 : 1);
            if (m == null) return null;
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
            catch (ArgumentException e) { Debug.LogException(e); return null; }
        }

        /// A message; one declared as returning IEnumerator runs as a coroutine, as Unity does.
        internal static void Message(MonoBehaviour mb, string name, object arg = null)
        {
            if (Call(mb, name, arg) is IEnumerator routine && mb._go.live) mb.StartCoroutine(routine);
        }
    }
}
