// Stand-in for UnityEngine's object model: Object (destroyed objects compare equal to null, Destroy acts
// at the end of the frame), GameObject, Component, Behaviour and MonoBehaviour, with Instantiate cloning
// a whole hierarchy and pointing references inside it at the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!a && !b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj)
        {
            if (obj) Engine.toDestroy.Add(obj);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, null, position, rotation);
        public static Object Instantiate(Object original, Transform parent) => Engine.Clone(original, parent, null, null);
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null, null);

        // Active objects only, as Unity; the array is of the asked type.
        public static Object[] FindObjectsOfType(Type type)
        {
            IEnumerable<Object> found = type == typeof(GameObject)
                ? Engine.objects.Where(g => g.activeInHierarchy)
                : Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c));
            Object[] items = found.ToArray();
            Array result = Array.CreateInstance(type, items.Length);
            Array.Copy(items, result, items.Length);
            return (Object[])result;
        }

    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }

        // As Unity's: a RectTransform among the types makes it the object's transform.
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObjectRef = this;
            components.Add(transform);
            Engine.objects.Add(this);
            foreach (Type t in types.Where(t => t != typeof(RectTransform))) AddComponent(t);
            Engine.Wake(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => activeSelfFlag && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            if (value) Engine.Wake(this);
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObjectRef = this;
            // As Unity's serializer, a script's public field of a serializable class is never null.
            foreach (FieldInfo f in type.GetFields().Where(f => f.FieldType.IsClass && f.FieldType.IsSerializable && !f.FieldType.IsArray && f.FieldType != typeof(string) && f.GetValue(c) == null))
                f.SetValue(c, Activator.CreateInstance(f.FieldType));
            components.Add(c);
            if (activeInHierarchy) Engine.Awake(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// A name with slashes is compared whole in this stub, while Unity's Find reads it as a
        /// path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
    }

    public class Component : Object
    {
        internal GameObject gameObjectRef;
        internal bool awoken;
        public GameObject gameObject => gameObjectRef;
        public Transform transform => gameObjectRef.transform;
        public override string name { get => gameObjectRef.name; set => gameObjectRef.name = value; }
        public string tag { get => gameObjectRef.tag; set => gameObjectRef.tag = value; }
        public T GetComponent<T>() => gameObjectRef.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so setting it calls no OnEnable or OnDisable, unlike Unity's
        /// enabled property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(co);
            Engine.Advance(co);
            return co;
        }

        public void Invoke(string methodName, float time)
        {
            StartCoroutine(Invoked(methodName, time));
        }

        IEnumerator Invoked(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.SendMessage(this, methodName);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waiting;
        internal float resumeAt;
        internal int lastFrame;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }
}
