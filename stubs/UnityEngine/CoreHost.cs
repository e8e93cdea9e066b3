// Stand-in for Unity's player loop (UnityEngine): the host-facing frame loop, scene registry, script calls and Time.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using UnityEngine.Windows.Speech;

namespace UnityEngine
{
    public static partial class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> comps = new List<Component>();
        static readonly List<Object> pending = new List<Object>();
        static readonly List<(Object obj, double due)> delayed = new List<(Object, double)>();
        static readonly Dictionary<Type, MethodInfo[]> lifeCache = new Dictionary<Type, MethodInfo[]>();
        static readonly Dictionary<(Type, string), List<MethodInfo>> callCache = new Dictionary<(Type, string), List<MethodInfo>>();
        static readonly string[] lifeNames = { "Awake", "Start", "FixedUpdate", "Update", "LateUpdate" };
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static bool Stopped { get; set; }
        public static string StopReason { get; set; }

        [DllImport("user32.dll")]
        static extern void keybd_event(byte vk, byte scan, int flags, int extra);

        public static void KeyDown(KeyCode key)
        {
            keybd_event((byte)key, 0, 0, 0);
        }

        public static void KeyUp(KeyCode key)
        {
            keybd_event((byte)key, 0, 2, 0);
        }

        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.asset = true;
            return go;
        }

        public static void Step(int frames)
        {
            for (int i = 0; i < frames && !Stopped; i++)
            {
                Step();
            }
        }

        public static void Step()
        {
            Time.BeginFrame();
            Guard(Input.NewFrame);
            for (int i = 0; i < comps.Count; i++)
            {
                if (comps[i] is MonoBehaviour mb && mb.awoken && !mb.started && mb.enabled && Runs(mb))
                {
                    mb.started = true;
                    Life(mb, 1);
                }
            }
            Phase(2);
            Guard(Physics2D.EngineStep);
            Phase(3);
            foreach (var animator in Live<Animator>())
            {
                if (animator.enabled && Runs(animator))
                {
                    Guard(animator.EngineUpdate);
                }
            }
            Phase(4);
            for (int i = 0; i < delayed.Count; i++)
            {
                if (delayed[i].due <= Time.now + 1e-6)
                {
                    Kill(delayed[i].obj);
                    delayed.RemoveAt(i--);
                }
            }
            foreach (var obj in pending)
            {
                Kill(obj);
            }
            pending.Clear();
            objects.RemoveAll(o => o.destroyed);
            comps.RemoveAll(c => c.destroyed);
            Time.EndFrame();
        }

        public static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
            }
            foreach (var c in comps)
            {
                c.destroyed = true;
            }
            objects.Clear();
            comps.Clear();
            pending.Clear();
            delayed.Clear();
            Time.Reset();
            Random.Reseed();
            for (int vk = 1; vk < 256; vk++)
            {
                keybd_event((byte)vk, 0, 2, 0);
            }
            Input.NewFrame();
            KeywordRecognizer.ResetAll();
            Stopped = false;
            StopReason = null;
        }

        internal static List<T> Live<T>() where T : Component
        {
            var list = new List<T>();
            foreach (var c in comps)
            {
                if (c is T t && Runs(c))
                {
                    list.Add(t);
                }
            }
            return list;
        }

        internal static bool Runs(Component c)
        {
            return !c.destroyed && c.go.activeInHierarchy && c.go.InScene;
        }

        static void Phase(int index)
        {
            int n = comps.Count;
            for (int i = 0; i < n; i++)
            {
                if (comps[i] is MonoBehaviour mb && mb.started && mb.enabled && Runs(mb))
                {
                    Life(mb, index);
                }
            }
        }

        internal static void Awaken(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy || !go.InScene)
            {
                return;
            }
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Wake(mb);
                }
            }
            foreach (var kid in go.transform.kids.ToArray())
            {
                Awaken(kid.gameObject);
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken && !mb.destroyed)
            {
                mb.awoken = true;
                Life(mb, 0);
            }
        }

        static void Life(MonoBehaviour mb, int index)
        {
            var type = mb.GetType();
            if (!lifeCache.TryGetValue(type, out var methods))
            {
                methods = new MethodInfo[lifeNames.Length];
                for (int i = 0; i < lifeNames.Length; i++)
                {
                    for (var t = type; methods[i] == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    {
                        methods[i] = t.GetMethod(lifeNames[i], Declared, null, Type.EmptyTypes, null);
                    }
                }
                lifeCache[type] = methods;
            }
            if (methods[index] != null)
            {
                Invoke(methods[index], mb, null);
            }
        }

        static void Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void Call(object target, string method, params object[] args)
        {
            args ??= new object[0];
            var key = (target.GetType(), method);
            if (!callCache.TryGetValue(key, out var methods))
            {
                methods = new List<MethodInfo>();
                for (var t = target.GetType(); t != null; t = t.BaseType)
                {
                    methods.AddRange(Array.FindAll(t.GetMethods(Declared), m => m.Name == method));
                }
                callCache[key] = methods;
            }
            MethodInfo best = null;
            object[] bestArgs = null;
            foreach (var m in methods)
            {
                if (Bind(m, args, out var bound) && (best == null || m.GetParameters().Length < bestArgs.Length))
                {
                    best = m;
                    bestArgs = bound;
                }
            }
            // Like SendMessage: a method without parameters may ignore the argument.
            best ??= methods.Find(m => m.GetParameters().Length == 0);
            if (best != null)
            {
                Invoke(best, target, best.GetParameters().Length == 0 ? null : bestArgs);
            }
        }

        static bool Bind(MethodInfo m, object[] args, out object[] bound)
        {
            var ps = m.GetParameters();
            bound = new object[ps.Length];
            if (ps.Length < args.Length)
            {
                return false;
            }
            for (int i = 0; i < ps.Length; i++)
            {
                Type p = ps[i].ParameterType;
                if (i >= args.Length)
                {
                    if (!ps[i].IsOptional)
                    {
                        return false;
                    }
                    bound[i] = ps[i].HasDefaultValue ? ps[i].DefaultValue : Type.Missing;
                }
                else if (args[i] == null)
                {
                    if (p.IsValueType && Nullable.GetUnderlyingType(p) == null)
                    {
                        return false;
                    }
                }
                else if (p.IsInstanceOfType(args[i]))
                {
                    bound[i] = args[i];
                }
                else if (Numeric(args[i].GetType()) && Numeric(p))
                {
                    bound[i] = Convert.ChangeType(args[i], p);
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        static bool Numeric(Type t)
        {
            var code = Type.GetTypeCode(t);
            return !t.IsEnum && code >= TypeCode.SByte && code <= TypeCode.Decimal;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null)
            {
                return;
            }
            if (t > 0)
            {
                delayed.Add((obj, Time.now + t));
            }
            else
            {
                pending.Add(obj);
            }
        }

        static void Kill(Object obj)
        {
            if (obj.destroyed || obj is Transform)
            {
                return;
            }
            if (obj is GameObject go)
            {
                go.transform.Attach(null);
                KillTree(go);
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void KillTree(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components)
            {
                c.destroyed = true;
                Call(c, "OnDestroy");
            }
            foreach (var kid in go.transform.kids)
            {
                KillTree(kid.gameObject);
            }
        }
    }

    public static class Time
    {
        static float dt = 0.02f;
        internal static double now;
        static double unscaledNow;

        public static float timeScale { get; set; } = 1;
        public static float deltaTime => dt;
        public static float unscaledDeltaTime => 0.02f;
        public static float time => (float)now;
        public static float unscaledTime => (float)unscaledNow;
        public static int frameCount { get; private set; }

        internal static void BeginFrame()
        {
            dt = 0.02f * timeScale;
        }

        internal static void EndFrame()
        {
            now += dt;
            unscaledNow += 0.02;
            frameCount++;
        }

        internal static void Reset()
        {
            now = 0;
            unscaledNow = 0;
            timeScale = 1;
            dt = 0.02f;
            frameCount = 0;
        }
    }
}
