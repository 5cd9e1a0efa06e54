// Stand-in for the Unity engine's objects and player loop (not the engine): GameObjects with
// components and a parent/child hierarchy, and the loop that the host steps frame by frame.
// Only the members that the game calls, plus the host's side (PlayerLoop, SceneManager.builders).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;
        public virtual string name { get { return _name; } set { _name = value; } }

        /// <summary>Clones the GameObject with its components and children; awakes the clone.</summary>
        public static Object Instantiate(Object original)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            GameObject go = src.Clone();
            go.name = src.name + "(Clone)";
            PlayerLoop.roots.Add(go);
            PlayerLoop.Wake(go);
            return original is GameObject ? go : (Object)go.components[src.components.IndexOf((Component)original)];
        }

        public static void Destroy(Object obj)
        {
            if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            GameObject go = (GameObject)obj;
            foreach (GameObject g in go.Tree(false).ToList())
            {
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>())
                {
                    if (b.awoken) PlayerLoop.Call(b, "OnDestroy");
                    b.destroyed = true;
                }
                g.destroyed = true;
            }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            PlayerLoop.roots.Remove(go);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        internal virtual Component Copy() { return (Component)MemberwiseClone(); }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; }
        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = (Transform)AddComponent(typeof(RectTransform));
            PlayerLoop.roots.Add(this);
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour) PlayerLoop.Wake(this);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) PlayerLoop.Wake(this);
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        /// <summary>Unless includeInactive, inactive objects (this one too) are not searched.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Tree(!includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray(); }

        /// <summary>Calls the named method, public or not, on each behaviour of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) PlayerLoop.Call(b, methodName, value);
        }

        /// <summary>This object and its descendants, depth first; with activeOnly, inactive branches are left out.</summary>
        internal IEnumerable<GameObject> Tree(bool activeOnly)
        {
            if (activeOnly && !activeSelf) yield break;
            yield return this;
            foreach (Transform child in transform.children.ToList())
                foreach (GameObject g in child.gameObject.Tree(activeOnly)) yield return g;
        }

        internal GameObject Clone()
        {
            GameObject go = (GameObject)MemberwiseClone();
            go.components = new List<Component>();
            foreach (Component c in components)
            {
                Component copy = c.Copy();
                copy.gameObject = go;
                go.components.Add(copy);
            }
            go.transform = (Transform)go.components[components.IndexOf(transform)];
            foreach (Transform child in transform.children)
            {
                Transform t = child.gameObject.Clone().transform;
                t.parentRaw = go.transform;
                go.transform.children.Add(t);
            }
            return go;
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        internal Transform parentRaw;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get { return parentRaw == null ? localPosition : parentRaw.position + localPosition; }
            set { localPosition = parentRaw == null ? value : value - parentRaw.position; }
        }

        public Transform parent { get { return parentRaw; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>Moves this object under the new parent, keeping its world position.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (parentRaw != null) parentRaw.children.Remove(this);
            else PlayerLoop.roots.Remove(gameObject);
            parentRaw = newParent;
            if (newParent != null) newParent.children.Add(this);
            else PlayerLoop.roots.Add(gameObject);
            position = world;
            if (gameObject.activeInHierarchy) PlayerLoop.Wake(gameObject);
        }

        internal override Component Copy()
        {
            Transform t = (Transform)base.Copy();
            t.children = new List<Transform>();
            t.parentRaw = null;
            return t;
        }
    }

    /// <summary>Every object here has one; the anchored position is the local x and y.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        internal List<Routine> routines = new List<Routine>();

        public void StartCoroutine(IEnumerator routine) { Run(new Routine { body = routine }); }
        public void StopCoroutine(IEnumerator routine) { routines.RemoveAll(r => r.body == routine); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Run(new Routine { body = Repeat(methodName, time, repeatRate), invoke = methodName });
        }
        public void CancelInvoke(string methodName) { routines.RemoveAll(r => r.invoke == methodName); }

        IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                PlayerLoop.Call(this, methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }

        void Run(Routine r)
        {
            routines.Add(r);
            if (!r.Next()) routines.Remove(r);
        }

        internal override Component Copy()
        {
            MonoBehaviour b = (MonoBehaviour)base.Copy();
            b.awoken = b.started = false;
            b.routines = new List<Routine>();
            return b;
        }
    }

    /// <summary>A coroutine or an invoke: runs on to its next yield once its wait is over.</summary>
    internal class Routine
    {
        internal IEnumerator body;
        internal string invoke;
        int _frame;
        float _wakeAt;

        internal bool Due { get { return PlayerLoop.frame > _frame && Time.time >= _wakeAt; } }

        internal bool Next()
        {
            if (!body.MoveNext()) return false;
            _frame = PlayerLoop.frame;
            WaitForSeconds wait = body.Current as WaitForSeconds;
            _wakeAt = wait == null ? 0 : Time.time + wait.seconds;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// The host's side of the player loop. Nothing runs until the host calls Step: each frame
    /// advances scaled time by frameTime, runs the actions queued for it, calls Start on
    /// behaviours that have not started, Update on the started ones, then the due coroutines.
    /// A behaviour awakes when its object is created active, or when it is first activated.
    /// </summary>
    public static class PlayerLoop
    {
        public static float frameTime = 1 / 30f;
        public static int frame;
        /// <summary>The scene's root objects; a prefab is an object taken out of this list.</summary>
        public static readonly List<GameObject> roots = new List<GameObject>();
        internal static bool building;
        static List<Action> _nextFrame = new List<Action>();

        public static void NextFrame(Action action) { _nextFrame.Add(action); }

        public static void Step()
        {
            frame++;
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            List<Action> actions = _nextFrame;
            _nextFrame = new List<Action>();
            actions.ForEach(a => a());
            foreach (MonoBehaviour b in Behaviours(true))
            {
                if (Live(b) && !b.started)
                {
                    b.started = true;
                    IEnumerator routine = Call(b, "Start") as IEnumerator;
                    if (routine != null) b.StartCoroutine(routine);
                }
            }
            foreach (MonoBehaviour b in Behaviours(true)) if (Live(b) && b.started) Call(b, "Update");
            foreach (MonoBehaviour b in Behaviours(false))
            {
                if (!Live(b)) { b.routines.Clear(); continue; }
                foreach (Routine r in b.routines.ToList())
                    if (b.routines.Contains(r) && r.Due && !r.Next()) b.routines.Remove(r);
            }
            Input.keysDown.Clear();
        }

        /// <summary>Runs the frames of that much game time (real frames while time is stopped).</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Ceiling(seconds / frameTime); i++) Step();
        }

        static bool Live(MonoBehaviour b) { return !b.destroyed && b.gameObject.activeInHierarchy; }

        static List<MonoBehaviour> Behaviours(bool activeOnly)
        {
            return roots.ToList().SelectMany(g => g.Tree(activeOnly)).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        internal static void Wake(GameObject go)
        {
            if (building || !go.activeInHierarchy) return;
            foreach (MonoBehaviour b in go.Tree(true).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
            }
        }

        internal static void EndBuild()
        {
            building = false;
            roots.ToList().ForEach(Wake);
        }

        /// <summary>Calls a method by name, public or not, with no argument or the one given.</summary>
        public static object Call(object target, string methodName, object arg = null)
        {
            MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == (arg == null ? 0 : 1)
                    && (arg == null || x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)));
            return m == null ? null : m.Invoke(target, arg == null ? null : new[] { arg });
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The host registers a builder for each scene name.</summary>
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        /// <summary>Ends the current scene's objects and builds the named scene, then awakes it.</summary>
        public static void LoadScene(string sceneName)
        {
            PlayerLoop.roots.ToList().ForEach(Object.Destroy);
            PlayerLoop.building = true;
            builders[sceneName]();
            PlayerLoop.EndBuild();
        }
    }
}
