// The host's part that Unity's player would be: the scene's objects, the frame loop (Start, FixedUpdate
// and physics, Update, coroutines, OnGUI, end of frame, destroys), message sending by name, cloning,
// and the prefabs kept out of the scene. Tests and the example drive it with Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int frameCount { get; private set; }

        // Clears the scene and every static state, as loading a new scene and restarting the player would.
        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            frameCount = 0;
            Input.Clear();
            PlayerPrefs.DeleteAll();
            Resources.prefabs.Clear();
            Debug.log.Clear();
            GUI.labels.Clear();
            Gizmos.lines.Clear();
            Application.Clear();
            UnityEngine.EventSystems.EventSystem.current = null;
            PhotonNetwork.Clear();
        }

        // Takes an object and its children out of the scene: a prefab, as an asset is.
        public static GameObject ToAsset(GameObject prefab)
        {
            foreach (GameObject g in Tree(prefab)) objects.Remove(g);
            return prefab;
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        static void Frame()
        {
            DestroyPending(); // what the host destroyed between frames, as a click's destroys are in Unity
            foreach (MonoBehaviour b in Live().Where(b => !b.started))
            {
                if (!Alive(b)) continue;
                b.started = true;
                SendMessage(b, "Start");
            }
            // Each Step sends FixedUpdate and simulates the bodies exactly once per frame, unlike
            // Unity, which runs zero or more fixed steps per frame depending on the fixed
            // timestep.
            Send(Live(), "FixedUpdate");
            foreach (Rigidbody body in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody>().ToList()) body.Simulate();
            Send(Live().Where(b => b.started).ToList(), "Update");
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || co.lastFrame == frameCount || co.waiting is WaitForEndOfFrame) continue;
                if (co.waiting is WaitForSeconds && Time.time + 1e-4f < co.resumeAt) continue;
                Advance(co);
            }
            GUI.labels.Clear();
            Send(Live(), "OnGUI");
            foreach (Coroutine co in coroutines.Where(c => !c.done && c.waiting is WaitForEndOfFrame).ToList()) Advance(co);
            DestroyPending();
            coroutines.RemoveAll(c => c.done || !c.owner || !c.owner.gameObject.activeInHierarchy);
            Input.EndFrame();
            frameCount++;
        }

        static void DestroyPending()
        {
            foreach (Object o in toDestroy.ToList()) Remove(o);
            toDestroy.Clear();
        }

        static bool Alive(MonoBehaviour b) => b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;

        // A script that an earlier one disabled this frame gets no message.
        static void Send(List<MonoBehaviour> scripts, string message)
        {
            foreach (MonoBehaviour b in scripts.Where(Alive)) SendMessage(b, message);
        }

        static List<MonoBehaviour> Live() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled && !b.destroyed).ToList();

        internal static void Advance(Coroutine co)
        {
            co.lastFrame = frameCount;
            try
            {
                if (!co.owner || !co.owner.gameObject.activeInHierarchy || !co.routine.MoveNext())
                {
                    co.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                co.done = true;
                Debug.LogException(e);
                return;
            }
            co.waiting = co.routine.Current;
            if (co.waiting is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
        }

        // Calls a script's message by name, if it has one; an exception is logged and the frame goes on.
        public static void SendMessage(Component target, string message, params object[] args)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, message, args.Length), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                methods[(type, message, args.Length)] = method;
            }
            if (method == null) return;
            try
            {
                object result = method.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        // Awake for every component of an object that has just become active, and its children.
        internal static void Wake(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (Component c in g.components.ToList()) Awake(c);
            foreach (Transform child in g.transform.children.ToList()) Wake(child.gameObject);
        }

        internal static void Awake(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            SendMessage(c, "Awake");
        }

        static void Remove(Object o)
        {
            if (o is GameObject g)
            {
                g.transform.parent?.children.Remove(g.transform);
                foreach (GameObject d in Tree(g))
                {
                    d.destroyed = true;
                    foreach (Component c in d.components) c.destroyed = true;
                    objects.Remove(d);
                }
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.children.SelectMany(c => Tree(c.gameObject)));

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToList()) CopyFields(pair.Key, pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (parent != null)
            {
                // With a parent, the position and rotation arguments are ignored and the source's
                // local pose is kept; Unity's Instantiate given position, rotation and parent
                // places the copy at that world pose.
                copy.transform.SetParentLocal(parent);
                copy.transform.localPosition = source.transform.localPosition;
                copy.transform.localRotation = source.transform.localRotation;
            }
            else
            {
                copy.transform.localPosition = position ?? source.transform.position;
                copy.transform.localRotation = rotation ?? source.transform.rotation;
            }
            copy.transform.localScale = source.transform.localScale;
            Wake(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]) { tag = source.tag, layer = source.layer, activeSelfFlag = false };
            copy.activeSelfFlag = source.activeSelfFlag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType());
                cc.gameObjectRef = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParentLocal(copy.transform);
                childCopy.transform.localPosition = child.localPosition;
                childCopy.transform.localRotation = child.localRotation;
                childCopy.transform.localScale = child.localScale;
            }
            return copy;
        }

        // Unity copies the serialized fields: a script's public ones, and all of a built-in component's state.
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            bool builtIn = from.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Script fields are copied only when public; Unity also copies private fields
                    // marked SerializeField and skips public fields of types it cannot serialize,
                    // such as a Dictionary, which here end up shared by reference between original
                    // and copy.
                    if (f.IsNotSerialized || f.IsInitOnly || !(builtIn || f.IsPublic)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
            // Each copy gets its own Material here, whereas Unity's Instantiate leaves the copy's
            // renderer referring to the same material.
            if (value is Material m) return new Material(m);
            if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }
    }
}
