// Stand-in for Unity's player loop, the engine's part of running a scene: the host (or a test)
// calls RunFrame once a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static int frame;
        static DateTime lastFrame;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static IEnumerable<GameObject> Roots => roots.ToArray();

        /// <summary>Drops the scene and the clock, so a new scene starts from nothing.</summary>
        public static void Clear()
        {
            roots.Clear();
            frame = 0;
            Time.time = 0;
            lastFrame = default;
        }

        /// <summary>
        /// Runs one frame: Awake and Start of new behaviours, Update of every enabled one on an
        /// active object, then due invokes and coroutines. deltaTime defaults to the real time
        /// since the previous frame.
        /// </summary>
        public static void RunFrame(float deltaTime = -1)
        {
            var now = DateTime.Now;
            Time.deltaTime = deltaTime >= 0 ? deltaTime : lastFrame == default ? 0 : (float)(now - lastFrame).TotalSeconds;
            lastFrame = now;
            Time.time += Time.deltaTime;
            frame++;
            var live = new List<Behaviour>();
            foreach (var root in roots.ToArray()) Collect(root, live);
            foreach (var b in live.Where(b => !b.awoken)) { b.awoken = true; Call(b, "Awake"); }
            foreach (var b in live.Where(b => b.enabled && !b.started)) { b.started = true; Call(b, "Start"); }
            foreach (var b in live.Where(b => b.enabled && b.gameObject.activeInHierarchy)) Call(b, "Update");
            foreach (var b in live.OfType<MonoBehaviour>().Where(b => b.gameObject.activeInHierarchy)) b.RunTimers();
            Input.EndFrame();
        }

        static void Collect(GameObject go, List<Behaviour> live)
        {
            if (!go.activeSelf || go.destroyed) return;
            live.AddRange(go.components.OfType<Behaviour>());
            foreach (var child in go.transform.children.ToArray()) Collect(child.gameObject, live);
        }

        internal static void Call(object target, string name)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method != null) Guard(() => method.Invoke(target, null));
        }

        /// <summary>As the engine does, an exception in a script is logged and the frame goes on.</summary>
        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogError(e is TargetInvocationException t ? t.InnerException : e);
            }
        }
    }
}
