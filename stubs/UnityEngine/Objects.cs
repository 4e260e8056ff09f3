// Stand-in for the Unity engine (UnityEngine): objects, components, transforms and the script base
// class. Plain, not the engine: only the members the scripts and the example call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return id; }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)(Object)Host.Copy(original as GameObject, position, rotation);
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Host.Destroy(obj as GameObject, t); }

        public static T[] FindObjectsOfType<T>() where T : Object { return Host.FindObjectsOfType<T>(); }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool activeSelf = true;
        internal bool prefab;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Host.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null ? !prefab : transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            var before = Host.Behaviours(this);
            activeSelf = value;
            Host.version++;
            Host.SendActiveChanges(before, Host.Behaviours(this));
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            Host.version++;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (var c in components) if (c is T t) found.Add(t);
            return found.ToArray();
        }

        public static GameObject Find(string name)
        {
            foreach (var go in Host.Live()) if (go.name == name) return go;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var go in Host.Live()) if (go.tag == tag) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var found = new List<GameObject>();
            foreach (var go in Host.Live()) if (go.tag == tag) found.Add(go);
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }

        internal Component Clone() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal List<Routine> routines = new List<Routine>();

        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { steps = routine };
            if (r.Advance()) routines.Add(r);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            StartCoroutine(Repeat(methodName, time, repeatRate));
        }

        IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Host.Send(this, methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }
    }

    internal class Routine
    {
        internal IEnumerator steps;
        internal float resumeAt;

        // Runs the routine to its next yield; false once it has ended.
        internal bool Advance()
        {
            if (!steps.MoveNext()) return false;
            resumeAt = Time.time + (steps.Current is WaitForSeconds w ? w.seconds : 0f);
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component, IEnumerable
    {
        Vector3 local;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 localPosition { get { return local; } set { local = value; } }

        // A child's position follows its parent.
        public Vector3 position
        {
            get { return parentTransform == null ? local : parentTransform.position + local; }
            set { local = parentTransform == null ? value : value - parentTransform.position; }
        }

        // Setting the parent keeps the world position, as the engine does.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = world;
                Host.version++;
            }
        }

        public Vector3 right
        {
            get
            {
                double a = rotation.z * Math.PI / 180.0;
                return new Vector3((float)Math.Cos(a), (float)Math.Sin(a), 0f);
            }
        }

        public Transform GetChild(int index) { return children[index]; }

        public Transform FindChild(string name)
        {
            foreach (var child in children) if (child.name == name) return child;
            return null;
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }
}
