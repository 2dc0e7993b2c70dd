// Stands in for Unity's player loop: object registry, Awake/Start, the frame and fixed steps, coroutines, destruction.
// Not Unity. The host drives it through StandIn (StandIn.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static int fixedCount;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed && !g.asset).ToList();

        internal static void Register(Component c) => components.Add(c);

        internal static void Call(MonoBehaviour b, string message)
        {
            Type t = b.GetType();
            if (!messages.TryGetValue((t, message), out MethodInfo m))
            {
                for (Type k = t; k != null && m == null; k = k.BaseType)
                    m = k.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(t, message)] = m;
            }
            try
            {
                // Invoking a Start that returns IEnumerator only creates the iterator here, so its
                // body never runs. Unity instead runs such a Start as a coroutine.
                m?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        static List<T> Alive<T>() where T : Component =>
            components.OfType<T>().Where(c => !c.destroyed && !c.gameObject.asset && c.gameObject.activeInHierarchy).ToList();

        /// <summary>Awake for every script whose object is active and that has not woken yet.</summary>
        internal static void FlushAwake()
        {
            foreach (MonoBehaviour b in Alive<MonoBehaviour>())
            {
                if (b.awoken || b.destroyed || !b.gameObject.activeInHierarchy) continue;
                b.awoken = true;
                Call(b, "Awake");
            }
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Alive<MonoBehaviour>())
                if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, message);
        }

        static void Resume(bool fixedPhase)
        {
            foreach (MonoBehaviour b in Alive<MonoBehaviour>())
                foreach (Coroutine co in b.coroutines.ToList())
                {
                    if (co.done || b.destroyed || !b.gameObject.activeInHierarchy || !co.Ready(fixedPhase)) continue;
                    co.Advance();
                    if (co.done) b.coroutines.Remove(co);
                }
        }

        internal static void Frame(float dt)
        {
            Time.frameCount++;
            Time.frameDelta = dt;
            Time.time += dt;
            FlushAwake();
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour b in Alive<MonoBehaviour>())
                {
                    if (b.started || !b.enabled || !b.awoken || b.destroyed || !b.gameObject.activeInHierarchy) continue;
                    b.started = any = true;
                    Call(b, "Start");
                }
                FlushAwake();
            }
            Time.inFixed = true;
            // This stub runs exactly one FixedUpdate and one physics step per frame, each lasting
            // fixedDeltaTime whatever dt is. Unity runs as many fixed steps as the elapsed time
            // holds, which is none in some frames and several in others.
            fixedCount++;
            Each("FixedUpdate");
            foreach (Rigidbody2D rb in Alive<Rigidbody2D>()) rb.Step(Time.fixedDeltaTime);
            Resume(true);
            Time.inFixed = false;
            Each("Update");
            Resume(false);
            foreach (Animator a in Alive<Animator>()) if (a.enabled) a.Tick(dt * a.speed);
            Each("LateUpdate");
            SceneManagement.SceneManager.FinishPending();
            Input.EndFrame();
        }

        internal static void DestroyTree(GameObject g)
        {
            foreach (Transform child in g.transform.children.ToList()) DestroyTree(child.gameObject);
            foreach (Component c in g.components.ToList()) DestroyComponent(c);
            g.transform.parent = null;
            g.destroyed = true;
            objects.Remove(g);
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b)
            {
                b.StopAllCoroutines();
                if (b.awoken) Call(b, "OnDestroy");
            }
            c.destroyed = true;
            components.Remove(c);
            if (!(c is Transform)) c.gameObject.components.Remove(c);
        }
    }

    /// <summary>Instantiate: copies a hierarchy, its scripts' serialized fields, and re-points inner references to the copy.</summary>
    internal static class Cloner
    {
        internal static T Clone<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject copy = Copy(source, null, map, pairs);
            copy.transform.localPosition = source.transform.position;
            copy.transform.localRotation = source.transform.rotation;
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            Engine.FlushAwake();
            return (T)map[original];
        }

        static GameObject Copy(GameObject g, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var c = new GameObject(g.name) { tag = g.tag, activeSelfValue = g.activeSelfValue };
            map[g] = c;
            map[g.transform] = c.transform;
            c.transform.SetParent(parent, false);
            c.transform.localPosition = g.transform.localPosition;
            c.transform.localRotation = g.transform.localRotation;
            c.transform.localScale = g.transform.localScale;
            foreach (Component k in g.components)
            {
                if (k is Transform) continue;
                var n = (Component)Activator.CreateInstance(k.GetType());
                n.gameObject = c;
                c.components.Add(n);
                Engine.Register(n);
                map[k] = n;
                pairs.Add((k, n));
            }
            foreach (Transform child in g.transform.children) Copy(child.gameObject, c.transform, map, pairs);
            return c;
        }

        static readonly Assembly engine = typeof(Object).Assembly;

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
                    bool serialized = t.Assembly == engine || f.IsPublic || f.IsDefined(typeof(SerializeField));
                    if (serialized) f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        internal static object Remap(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object m) ? m : o;
                case Array a when a.Rank == 1:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Remap(a.GetValue(i), map), i);
                    return arr;
                case Events.UnityEventBase e: return e.Copy(d => RemapDelegate(d, map));
                case System.Collections.IList list when value.GetType().IsGenericType:
                    var l = (System.Collections.IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) l.Add(Remap(item, map));
                    return l;
                case object closure when closure.GetType().IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute)):
                    object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(closure.GetType());
                    foreach (FieldInfo f in closure.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        f.SetValue(copy, Remap(f.GetValue(closure), map));
                    return copy;
                // Any other object, such as a plain class instance, is shared between the original
                // and the copy. Unity instead gives the copy its own instance of a serializable
                // class.
                default: return value;
            }
        }

        /// <summary>A listener on an object inside the copy, or a closure over one, is pointed at the copy.</summary>
        static Delegate RemapDelegate(Delegate d, Dictionary<object, object> map)
        {
            return d.Target == null ? d : Delegate.CreateDelegate(d.GetType(), Remap(d.Target, map), d.Method);
        }
    }
}
