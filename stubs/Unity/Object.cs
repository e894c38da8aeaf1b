// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour (Invoke, coroutines), Transform and RectTransform. The scene itself (registry,
// lifecycle, frames) is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // Unity's operators: a destroyed object compares equal to null.
        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Host.Instantiate(original, null, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Host.Instantiate(original, position, rotation);

        // Destroyed at the end of the frame (after `t` seconds of scaled time); null is ignored.
        public static void Destroy(Object obj, float t = 0f)
        {
            if (Dead(obj)) return;
            if (t > 0f) Host.delayedDestroys.Add((obj, Time.time + t));
            else Host.pendingDestroys.Add(obj);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal long id;
        internal bool seenVisible;
        public Transform transform { get; internal set; }
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, whose tag setter throws when the tag
        /// is not defined in the project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name = "New Game Object") : this(name, true) { }

        internal GameObject(string name, bool withTransform)
        {
            this.name = name;
            Host.Register(this);
            if (withTransform) { transform = new Transform(); Attach(transform); }
        }

        internal GameObject(GameObject source) : this(source.name, false)
        {
            tag = source.tag;
            activeSelf = source.activeSelf;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            var tree = Subtree();
            var before = tree.Select(g => g.activeInHierarchy).ToList();
            activeSelf = value;
            var changed = tree.Where((g, i) => before[i] != g.activeInHierarchy).OrderBy(g => g.id).ToList();
            foreach (var g in changed)
                if (value) Host.ActivateObject(g); else Host.DeactivateObject(g);
        }

        // This object and all its descendants, parents before children.
        internal List<GameObject> Subtree()
        {
            var list = new List<GameObject> { this };
            for (int i = 0; i < list.Count; i++)
                list.AddRange(list[i].transform.children.Select(t => t.gameObject));
            return list;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // Self first, then children depth first; only objects active in the hierarchy unless
        // includeInactive, as Unity.
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var child in transform.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default;
        }

        public T AddComponent<T>() where T : Component
        {
            if (typeof(T) == typeof(RectTransform)) return (T)(Component)MakeRectTransform();
            var c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c);
            if (c.NeedsRectTransform) MakeRectTransform();
            if (!Host.loading && activeInHierarchy) Host.Enable(c);
            return c;
        }

        // Replaces the Transform by a RectTransform, keeping place, parent and children.
        RectTransform MakeRectTransform()
        {
            if (transform is RectTransform rt) return rt;
            var old = transform;
            rt = new RectTransform { localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            rt.gameObject = this;
            rt.parentT = old.parentT;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            rt.children.AddRange(old.children);
            foreach (var child in rt.children) child.parentT = rt;
            components[components.IndexOf(old)] = rt;
            transform = rt;
            return rt;
        }

        public void SendMessage(string methodName) => Host.Send(this, methodName, null);

        // Active objects only; "A/B" matches an object named B whose parent is named A.
        public static GameObject Find(string path)
        {
            return Host.objects.FirstOrDefault(g => g.activeInHierarchy && !g.destroyed &&
                (path.StartsWith("/") ? g.Path() == path.Substring(1) : g.Path() == path || g.Path().EndsWith("/" + path)));
        }

        string Path() => transform.parent == null ? name : transform.parent.gameObject.Path() + "/" + name;

        public static GameObject[] FindGameObjectsWithTag(string tag)
            => Host.objects.Where(g => g.tag == tag && g.activeInHierarchy && !g.destroyed).ToArray();

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, live, started;

        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        internal virtual bool NeedsRectTransform => false;
        internal virtual void EngineEnable() { }
        internal virtual void EngineDisable() { }
        // Fixes engine state after a memberwise copy made by Instantiate.
        internal virtual void AfterClone() { }

        internal Component CloneRaw()
        {
            var c = (Component)MemberwiseClone();
            c.awoken = c.live = c.started = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (Host.loading) return;
                if (value) Host.Enable(this); else Host.Disable(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal override void EngineEnable() => Host.Send(this, "OnEnable", null);
        internal override void EngineDisable() => Host.Send(this, "OnDisable", null);

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate)
            => Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });

        public void CancelInvoke() => Host.invokes.ForEach(i => i.cancelled |= i.owner == this);
        public void CancelInvoke(string methodName) => Host.invokes.ForEach(i => i.cancelled |= i.owner == this && i.method == methodName);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(Host.Send(this, methodName, null) as IEnumerator);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this };
            co.stack.Push(routine);
            Host.coroutines.Add(co);
            Host.Resume(co);
            return co;
        }
    }

    public class YieldInstruction { }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal int waitFrame;
        internal float waitUntil;
        internal bool endOfFrame, done;
        internal Coroutine waitFor;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentT; set => SetParent(value); }
        public int childCount => children.Count;
        /// <summary>
        /// An index out of range throws the List's ArgumentOutOfRangeException here, unlike Unity,
        /// which throws a UnityException reporting the child is out of bounds.
        /// </summary>
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        internal Vector3 TransformPoint(Vector3 p)
        {
            var q = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentT == null ? q : parentT.TransformPoint(q);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            var q = Quaternion.Inverse(localRotation) * ((parentT == null ? p : parentT.InverseTransformPoint(p)) - localPosition);
            return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parentT?.children.Remove(this);
            parentT = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) { position = pos; rotation = rot; }
        }

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

        // Path of child names below this transform; inactive children are found too.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }

    // anchoredPosition is the local x, y here: there is no canvas layout.
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
