// Stand-in for the Unity engine (UnityEngine): the player loop. Host is a stand-in-only API (not
// Unity's) through which the host builds a scene, steps frames and reads the log; it also keeps
// the scene registry, the lifecycle messages, Instantiate and the scheduled work of a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static TextWriter Log = Console.Out;
        public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static bool QuitRequested;
        public static IEnumerable<GameObject> Objects => objects.ToArray();

        internal class Invocation { public MonoBehaviour owner; public string method; public float due, rate; public bool cancelled; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, float due)> delayedDestroys = new List<(Object, float)>();
        internal static readonly HashSet<Object> pendingDestroys = new HashSet<Object>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        internal static bool loading;
        internal static int frame;
        static long nextId;

        // Objects made from now until LoadScene wait for it before they wake.
        public static void BeginScene()
        {
            loading = true;
        }

        public static void LoadScene()
        {
            loading = false;
            foreach (var g in objects.ToArray())
                if (!g.destroyed && g.activeInHierarchy) ActivateObject(g);
        }

        public static void Focus(bool f)
        {
            foreach (var b in Behaviours().Where(b => b.live)) Send(b, "OnApplicationFocus", new object[] { f });
        }

        public static void Step(float dt)
        {
            frame++;
            Time.unscaledTime += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.NextFrame();

            foreach (var b in Behaviours().Where(b => b.live && !b.started))
            {
                if (!b.live || b.started) continue;
                b.started = true;
                if (Send(b, "Start", null) is IEnumerator routine) b.StartCoroutine(routine);
            }

            // Unlike Unity, no camera view is checked: an active object with a Renderer or
            // ParticleSystem gets OnBecameVisible once, and OnBecameInvisible is never sent.
            foreach (var g in objects.ToArray().Where(g => !g.seenVisible && g.activeInHierarchy))
            {
                if (g.GetComponent<Renderer>() == null && g.GetComponent<ParticleSystem>() == null) continue;
                g.seenVisible = true;
                Send(g, "OnBecameVisible", null);
            }

            if (Time.deltaTime > 0f) Physics(Time.deltaTime);

            // Only Update is sent: this stub has no FixedUpdate or LateUpdate pass, unlike Unity.
            foreach (var b in Behaviours())
                if (b.live && b.started) Send(b, "Update", null);

            foreach (var i in invokes.ToArray())
            {
                if (i.cancelled || i.owner.destroyed || Time.time < i.due) continue;
                if (i.rate >= 0f) i.due += Math.Max(i.rate, 0.0001f); else i.cancelled = true;
                Send(i.owner, i.method, null);
            }
            invokes.RemoveAll(i => i.cancelled || i.owner.destroyed);

            foreach (var co in coroutines.ToArray())
                if (!co.done && !co.endOfFrame && co.waitFrame <= frame && co.waitUntil <= Time.time && (co.waitFor == null || co.waitFor.done))
                    Resume(co);

            DG.Tweening.DOTween.Update(Time.deltaTime);

            foreach (var a in objects.ToArray().SelectMany(g => g.components.OfType<Animator>()).ToArray())
                a.Fire();

            foreach (var d in delayedDestroys.Where(d => d.due <= Time.time).ToArray())
            {
                delayedDestroys.Remove(d);
                Object.Destroy(d.obj);
            }

            foreach (var co in coroutines.Where(c => c.endOfFrame && !c.done).ToArray())
            {
                co.endOfFrame = false;
                Resume(co);
            }
            coroutines.RemoveAll(c => c.done);

            while (pendingDestroys.Count > 0)
            {
                var obj = pendingDestroys.First();
                pendingDestroys.Remove(obj);
                DestroyNow(obj);
            }
        }

        internal static void Register(GameObject g)
        {
            g.id = ++nextId;
            objects.Add(g);
        }

        static IEnumerable<MonoBehaviour> Behaviours()
            => objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();

        // Awake (once), then OnEnable if the component is enabled and its object active.
        internal static void Enable(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.awoken) { c.awoken = true; if (c is MonoBehaviour) Send(c, "Awake", null); }
            if (!c.live && !c.destroyed && (!(c is Behaviour b) || b.enabled) && c.gameObject.activeInHierarchy)
            {
                c.live = true;
                c.EngineEnable();
            }
        }

        internal static void Disable(Component c)
        {
            if (!c.live) return;
            c.live = false;
            c.EngineDisable();
        }

        internal static void ActivateObject(GameObject g)
        {
            if (loading) return;
            foreach (var c in g.components.ToArray()) Enable(c);
        }

        internal static void DeactivateObject(GameObject g)
        {
            foreach (var co in coroutines) co.done |= co.owner.gameObject == g;
            foreach (var c in g.components.ToArray()) Disable(c);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                var tree = go.Subtree();
                foreach (var g in tree) DeactivateObject(g);
                foreach (var g in tree)
                    foreach (var c in g.components.ToArray())
                        if (c.awoken && c is MonoBehaviour) Send(c, "OnDestroy", null);
                foreach (var g in tree)
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                    objects.Remove(g);
                }
                go.transform.parentT?.children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                Disable(c);
                foreach (var co in coroutines) co.done |= co.owner == c;
                if (c.awoken && c is MonoBehaviour) Send(c, "OnDestroy", null);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        // Plain 2D physics: gravity and velocity move bodies; first overlaps of boxes send
        // OnCollisionEnter2D to both objects. No collision response.
        static void Physics(float dt)
        {
            // Bodies move once per frame by the scaled delta time, while Unity steps 2D physics in
            // fixed time steps.
            foreach (var rb in objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>()))
                rb.Move(dt);

            var boxes = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider2D>())
                .Where(b => b.enabled).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            var entered = new List<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var a = boxes[i]; var b = boxes[j];
                    if (a.gameObject == b.gameObject || (a.Body() == null && b.Body() == null) || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) entered.Add((a, b));
                }
            touching = now;
            // Only OnCollisionEnter2D is sent; Unity also sends OnCollisionStay2D and
            // OnCollisionExit2D, and OnTrigger messages for trigger colliders.
            foreach (var (a, b) in entered)
            {
                Send(a.gameObject, "OnCollisionEnter2D", new object[] { new Collision2D { gameObject = b.gameObject } });
                Send(b.gameObject, "OnCollisionEnter2D", new object[] { new Collision2D { gameObject = a.gameObject } });
            }
        }

        // Coroutines: yield null waits a frame, WaitForSeconds scaled time, WaitForEndOfFrame the
        // end of this frame, a nested IEnumerator runs inside, a Coroutine is waited for.
        internal static void Resume(Coroutine co)
        {
            co.waitFor = null;
            co.waitUntil = 0f;
            while (co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); break; }
                if (!more) { co.stack.Pop(); continue; }
                co.waitFrame = frame + 1;
                switch (top.Current)
                {
                    case IEnumerator inner: co.stack.Push(inner); continue;
                    case WaitForSeconds w: co.waitUntil = Time.time + w.seconds; break;
                    case WaitForEndOfFrame _: co.endOfFrame = true; break;
                    case Coroutine other: co.waitFor = other; break;
                }
                return;
            }
            co.done = true;
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Calls a script method by name (public or private, base classes too); null when absent.
        internal static object Send(Component target, string method, object[] args)
        {
            var type = target.GetType();
            if (!methods.TryGetValue((type, method), out var m))
            {
                for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method);
                methods[(type, method)] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }

        // SendMessage: to every script on an active object.
        internal static void Send(GameObject g, string method, object[] args)
        {
            if (!g.activeInHierarchy) return;
            // When no script has the method nothing is logged, while Unity's SendMessage by
            // default reports an error.
            foreach (var c in g.components.OfType<MonoBehaviour>().ToArray())
                if (!c.destroyed) Send(c, method, args);
        }

        // As Unity, an exception in a script is logged and the frame goes on.
        internal static void LogException(Exception e) => Log.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);

        internal static Object Instantiate(Object original, Vector3? position, Quaternion rotation)
        {
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var made = new List<GameObject>();
            Copy(source, map, made);
            foreach (var c in made.SelectMany(g => g.components))
            {
                Remap(c, map);
                c.AfterClone();
            }
            var root = (GameObject)map[source];
            root.name = source.name + "(Clone)";
            root.transform.parentT = null;
            root.transform.localPosition = position ?? source.transform.position;
            root.transform.localRotation = position.HasValue ? rotation : source.transform.rotation;
            foreach (var g in made)
                if (g.activeInHierarchy) ActivateObject(g);
            return map[original];
        }

        static void Copy(GameObject source, Dictionary<Object, Object> map, List<GameObject> made)
        {
            var g = new GameObject(source);
            map[source] = g;
            made.Add(g);
            foreach (var c in source.components)
            {
                var copy = c.CloneRaw();
                g.Attach(copy);
                map[c] = copy;
                if (copy is Transform t) g.transform = t;
            }
            foreach (var child in source.transform.children) Copy(child.gameObject, map, made);
        }

        // Fields holding objects of the copied hierarchy now point at the copies; arrays and lists
        // are copied (as Unity's serialization does) with their elements remapped.
        static void Remap(object target, Dictionary<Object, Object> map)
        {
            for (var t = target.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(target);
                    if (v is Object o && map.TryGetValue(o, out var copy)) f.SetValue(target, copy);
                    else if (v is Array a)
                    {
                        var arr = (Array)a.Clone();
                        for (int i = 0; i < arr.Length; i++)
                            if (arr.GetValue(i) is Object e && map.TryGetValue(e, out var ec)) arr.SetValue(ec, i);
                        f.SetValue(target, arr);
                    }
                    else if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var list = (IList)Activator.CreateInstance(v.GetType(), v);
                        for (int i = 0; i < list.Count; i++)
                            if (list[i] is Object e && map.TryGetValue(e, out var ec)) list[i] = ec;
                        f.SetValue(target, list);
                    }
                }
        }
    }
}
