// The stand-in's player loop (not a Unity API; Unity engine is not available here): simulated frames, the
// MonoBehaviour lifecycle, coroutines, deferred Destroy, prefab templates, Quit and Reset.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>Simulated frame length (unscaled seconds).</summary>
        public static float FrameStep = 1f / 30f;
        public static int FrameCount { get; private set; }
        public static bool QuitRequested { get; private set; }
        /// <summary>Every frame after Update and coroutines (DOTween ticks here).</summary>
        public static event Action OnFrame;
        /// <summary>Raised by Reset() so other stand-ins clear their state.</summary>
        public static event Action OnReset;

        static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Behaviour> s_Tickers = new List<Behaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double due)> s_PendingDestroy = new List<(Object, double)>();
        static List<Action> s_NextFrame = new List<Action>();
        static int s_DeadObjects, s_DeadBehaviours, s_DeadTickers;

        // ================= driver =================
        public static void Step()
        {
            FrameCount++;
            Time.BeginFrame(FrameStep);
            Input.BeginFrame();

            if (s_NextFrame.Count > 0)
            {
                var actions = s_NextFrame;
                s_NextFrame = new List<Action>();
                foreach (var a in actions) { try { a(); } catch (Exception e) { LogException(e); } }
            }

            var behaviours = s_Behaviours.ToArray();
            RunPendingStarts(behaviours);
            // FixedUpdate runs exactly once per simulated frame here, where Unity runs it zero or
            // more times per frame on its own fixed timestep.
            foreach (var b in behaviours)
                if (b.m_FixedUpdate != null && b.m_Started && b.m_EnableCalled && !b.m_Destroyed) Call(b.m_FixedUpdate);
            foreach (var b in behaviours)
                if (b.m_Update != null && b.m_Started && b.m_EnableCalled && !b.m_Destroyed) Call(b.m_Update);

            RunCoroutines();

            if (s_Tickers.Count > 0)
            {
                float dt = Time.deltaTime;
                foreach (var t in s_Tickers.ToArray())
                    if (t.m_EnableCalled && !t.m_Destroyed)
                    {
                        try { t.EngineTick(dt); } catch (Exception e) { LogException(e); }
                    }
            }

            var onFrame = OnFrame;
            if (onFrame != null)
                foreach (Action h in onFrame.GetInvocationList()) { try { h(); } catch (Exception e) { LogException(e); } }

            foreach (var b in behaviours)
                if (b.m_LateUpdate != null && b.m_Started && b.m_EnableCalled && !b.m_Destroyed) Call(b.m_LateUpdate);

            ProcessDestroys();
            Input.EndFrame();
            Compact();
        }

        /// <summary>Start for behaviours that are enabled and have not started yet (each frame, and before a click or a drag).</summary>
        static void RunPendingStarts(MonoBehaviour[] behaviours)
        {
            foreach (var b in behaviours)
            {
                if (b.m_Started || !b.m_EnableCalled || b.m_Destroyed) continue;
                b.m_Started = true;
                var start = b.Methods.Start;
                if (start == null) continue;
                if (typeof(System.Collections.IEnumerator).IsAssignableFrom(start.ReturnType))
                {
                    try { b.StartCoroutine((System.Collections.IEnumerator)start.Invoke(b, null)); }
                    catch (Exception e) { LogException(e); }
                }
                else CallMessage(b, start);
            }
        }

        /// <summary>Step() until that many unscaled seconds have passed.</summary>
        public static void Run(float seconds)
        {
            double done = 0;
            while (done + 1e-6 < seconds)
            {
                Step();
                done += FrameStep;
            }
        }

        /// <summary>Runs `a` at the start of the next frame.</summary>
        public static void NextFrame(Action a) { if (a != null) s_NextFrame.Add(a); }

        /// <summary>OnApplicationQuit on every live MonoBehaviour (once); sets QuitRequested.</summary>
        public static void Quit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            foreach (var b in s_Behaviours.ToArray())
                if (!b.m_Destroyed && b.m_Awoken) CallMessage(b, b.Methods.OnApplicationQuit);
        }

        /// <summary>Marks go (a root) as a prefab template: out of the scene, no lifecycle ever runs on it or under it.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            if (go is null) return null;
            bool was = go.IsLive;
            go.m_IsTemplate = true;
            if (was) RefreshTree(go);
            return go;
        }

        /// <summary>For tests: drop the scene and the templates silently, time back to 0, Resources and PlayerPrefs reloaded; then OnReset.</summary>
        public static void Reset()
        {
            foreach (var go in s_GameObjects)
            {
                foreach (var c in go.m_Components)
                {
                    c.m_Destroyed = true;
                    if (c is MonoBehaviour mb) { foreach (var co in mb.m_Coroutines) co.Stop(); mb.m_Coroutines.Clear(); }
                }
                go.m_Destroyed = true;
            }
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            s_Tickers.Clear();
            foreach (var co in s_Coroutines) co.Stop();
            s_Coroutines.Clear();
            s_PendingDestroy.Clear();
            s_NextFrame = new List<Action>();
            s_DeadObjects = s_DeadBehaviours = s_DeadTickers = 0;
            FrameCount = 0;
            QuitRequested = false;
            Time.ResetClock();
            Input.ResetState();
            Random.InitState(12345);
            Resources.ResetState();
            PlayerPrefs.Reload();
            OnReset?.Invoke();
        }

        // ================= registries =================
        internal static void RegisterGameObject(GameObject go) => s_GameObjects.Add(go);
        internal static void RegisterBehaviour(MonoBehaviour b)
        {
            if (b.m_Registered) return;
            b.m_Registered = true;
            s_Behaviours.Add(b);
        }
        internal static void RegisterCoroutine(Coroutine co) => s_Coroutines.Add(co);

        /// <summary>Live (not destroyed) GameObjects, in creation order.</summary>
        internal static IEnumerable<GameObject> LiveGameObjects()
        {
            for (int i = 0; i < s_GameObjects.Count; i++)
            {
                var go = s_GameObjects[i];
                if (!go.m_Destroyed) yield return go;
            }
        }

        internal static GameObject[] GetSceneRoots()
        {
            var l = new List<GameObject>();
            foreach (var go in LiveGameObjects())
                if (go.m_Transform.m_Parent == null && go.IsInScene) l.Add(go);
            return l.ToArray();
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            for (int i = 0; i < s_GameObjects.Count; i++)
            {
                var go = s_GameObjects[i];
                if (go.m_Destroyed) continue;
                if (!go.IsInScene) continue;
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) { yield return go; continue; }
                foreach (var c in go.m_Components)
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        static void Compact()
        {
            if (s_DeadObjects > 64) { s_GameObjects.RemoveAll(g => g.m_Destroyed); s_DeadObjects = 0; }
            if (s_DeadBehaviours > 32) { s_Behaviours.RemoveAll(b => b.m_Destroyed); s_DeadBehaviours = 0; }
            if (s_DeadTickers > 32) { s_Tickers.RemoveAll(b => b.m_Destroyed); s_DeadTickers = 0; }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        static void RunCoroutines()
        {
            if (s_Coroutines.Count == 0) return;
            foreach (var co in s_Coroutines.ToArray())
            {
                if (!co.IsDue()) continue;
                co.Advance();
                if (co.m_Done) co.m_Owner.ForgetCoroutine(co);
            }
        }

        // ================= lifecycle =================
        /// <summary>Brings one behaviour's Awake/OnEnable/OnDisable state in line with its object's state.</summary>
        internal static void UpdateLifecycle(Behaviour b)
        {
            if (b.m_Destroyed || b.m_GameObject == null) return;
            var go = b.m_GameObject;
            bool live = go.IsLive && !b.m_BeingDestroyed;
            if (live && !b.m_Awoken)
            {
                b.m_Awoken = true;
                if (b.EngineTicks && !b.m_Registered) { b.m_Registered = true; s_Tickers.Add(b); }
                b.EngineAwake();
                if (b.m_Destroyed) return;
                live = go.IsLive && !b.m_BeingDestroyed;
            }
            bool shouldEnable = live && b.m_Enabled;
            if (shouldEnable && !b.m_EnableCalled)
            {
                b.m_EnableCalled = true;
                b.EngineOnEnable();
            }
            else if (!shouldEnable && b.m_EnableCalled)
            {
                b.m_EnableCalled = false;
                b.EngineOnDisable();
            }
            if (!live) b.EngineGoInactive();
        }

        /// <summary>Re-evaluates the lifecycle state of every behaviour under go (after SetActive, SetParent, Instantiate...).</summary>
        internal static void RefreshTree(GameObject go)
        {
            if (go.m_Destroyed) return;
            if (go.m_Components.Count > 1)
                foreach (var c in go.m_Components.ToArray())
                    if (c is Behaviour b) UpdateLifecycle(b);
            var children = go.m_Transform.m_Children;
            if (children.Count == 0) return;
            foreach (var ch in children.ToArray())
                if (ch.m_Parent == go.m_Transform) RefreshTree(ch.m_GameObject);
        }

        // ================= destroy =================
        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_PendingDestroy.Add((obj, Time.s_Time + Math.Max(0f, t)));
        }

        static void ProcessDestroys()
        {
            for (int guard = 0; guard < 16 && s_PendingDestroy.Count > 0; guard++)
            {
                var due = new List<Object>();
                double now = Time.s_Time + 1e-6;
                s_PendingDestroy.RemoveAll(p =>
                {
                    if (p.due <= now) { due.Add(p.obj); return true; }
                    return false;
                });
                if (due.Count == 0) return;
                foreach (var o in due) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.m_Destroyed) return;
            switch (obj)
            {
                case GameObject go: DestroyGameObject(go); break;
                case Transform tr:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c: DestroyComponent(c); break;
                default: obj.m_Destroyed = true; break;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_BeingDestroyed) return;
            MarkBeingDestroyed(go);
            RefreshTree(go);         // OnDisable on everything enabled; coroutines stop
            CallOnDestroy(go);
            if (go.m_Transform.m_Parent != null)
            {
                go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
                go.m_Transform.m_Parent = null;
            }
            MarkDestroyed(go);
        }
        static void MarkBeingDestroyed(GameObject go)
        {
            go.m_BeingDestroyed = true;
            foreach (var ch in go.m_Transform.m_Children) MarkBeingDestroyed(ch.m_GameObject);
        }
        static void CallOnDestroy(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
                if (c is Behaviour b && b.m_Awoken && !b.m_Destroyed) { try { b.EngineOnDestroy(); } catch (Exception e) { LogException(e); } }
            foreach (var ch in go.m_Transform.m_Children.ToArray()) CallOnDestroy(ch.m_GameObject);
        }
        static void MarkDestroyed(GameObject go)
        {
            foreach (var ch in go.m_Transform.m_Children.ToArray()) MarkDestroyed(ch.m_GameObject);
            foreach (var c in go.m_Components)
            {
                if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); s_DeadBehaviours++; }
                else if (c is Behaviour) s_DeadTickers++;
                c.m_Destroyed = true;
            }
            go.m_Destroyed = true;
            s_DeadObjects++;
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.m_BeingDestroyed) return;
                b.m_BeingDestroyed = true;
                UpdateLifecycle(b);
                if (b.m_Awoken) { try { b.EngineOnDestroy(); } catch (Exception e) { LogException(e); } }
                if (b is MonoBehaviour mb) { mb.StopAllCoroutines(); s_DeadBehaviours++; } else s_DeadTickers++;
            }
            c.m_GameObject?.m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        // ================= calling the game's code =================
        internal static void CallMessage(MonoBehaviour b, MethodInfo mi)
        {
            if (mi == null) return;
            try { mi.Invoke(b, null); }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
            catch (Exception e) { LogException(e); }
        }
        static void Call(Action a)
        {
            try { a(); } catch (Exception e) { LogException(e); }
        }

        /// <summary>SendMessage: calls `method` on every MonoBehaviour of go (public or not). True if any received it.</summary>
        internal static bool DeliverMessage(GameObject go, string method, object value)
        {
            if (go is null || go.m_Destroyed || !go.activeInHierarchy) return false;
            bool any = false;
            foreach (var c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.m_Destroyed) continue;
                var mi = MessageMethods.Find(mb.GetType(), method, value != null ? 1 : 0);
                if (mi == null) continue;
                any = true;
                object[] args = null;
                var ps = mi.GetParameters();
                if (ps.Length == 1) args = new[] { ConvertArg(value, ps[0].ParameterType) };
                try
                {
                    var r = mi.Invoke(mb, args);
                    if (r is System.Collections.IEnumerator ie && mb.m_GameObject.IsLive) mb.StartCoroutine(ie);
                }
                catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
                catch (Exception e) { LogException(e); }
            }
            return any;
        }
        static object ConvertArg(object v, Type t)
        {
            if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsInstanceOfType(v)) return v;
            try
            {
                if (t.IsEnum) return v is string s ? Enum.Parse(t, s) : Enum.ToObject(t, v);
                return Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch { return t.IsValueType ? Activator.CreateInstance(t) : null; }
        }

        /// <summary>Logs an exception thrown by the game's code the way Unity does (one line on stdout; the trace on stderr) and goes on.</summary>
        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException tie && tie.InnerException != null) e = tie.InnerException;
            string where = "";
            if (e.StackTrace != null)
            {
                // the first frame in the game's own code (else the first frame)
                string first = null;
                foreach (var raw in e.StackTrace.Split('\n'))
                {
                    var line = raw.Trim();
                    if (line.Length == 0) continue;
                    first ??= line;
                    if (line.StartsWith("at System.") || line.StartsWith("at Newtonsoft.") || line.StartsWith("at UnityEngine.")
                        || line.StartsWith("at DG.") || line.StartsWith("at Android.")) continue;
                    first = line;
                    break;
                }
                if (first != null) where = " " + first;
            }
            Console.Out.WriteLine(("[Exception] " + e.GetType().Name + ": " + e.Message + where).Replace("\r", "").Replace("\n", " "));
            Console.Error.WriteLine(e.ToString());
        }
    }
}
