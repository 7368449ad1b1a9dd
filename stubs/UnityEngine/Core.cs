// Stand-in for the Unity engine (UnityEngine): objects, components, the frame runner and its
// messages, coroutines and Invoke. Written from the game's calls; it is not Unity and draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;

        public static bool operator ==(Object a, Object b) {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other == null ? destroyed : ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Copies only the source object's own components, shallowly through MemberwiseClone, and
        /// none of its child objects, and the copy's Awake and Start wait for the next
        /// Engine.Frame. Unity clones the whole hierarchy and runs Awake during Instantiate. An
        /// original that is not a GameObject throws here on the cast, while Unity also clones
        /// components.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.tag = source.tag;
            copy.SetActive(source.activeSelf);
            foreach (Component c in source.components) {
                if (c is Transform) continue;
                Component clone = (Component)c.MemberwiseClone();
                if (clone is MonoBehaviour mb) mb.awoken = mb.started = false;
                copy.Attach(clone);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Destruction takes effect at once, so the object is gone and equal to null for the rest
        /// of the frame. Unity delays the actual destruction until after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj) {
            if (obj is GameObject go) {
                foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
                go.transform.parent = null;
                foreach (Component c in go.components.ToArray()) Destroy(c);
                go.destroyed = true;
                Engine.objects.Remove(go);
            } else if (obj is Component c) {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                Engine.components.Remove(c);
            }
        }

        public static Object FindObjectOfType(Type type) {
            return Engine.components.FirstOrDefault(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy);
        }
    }

    public sealed class GameObject : Object {
        public string name;
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;
        private readonly Transform ownTransform = new Transform();

        public GameObject(string name) {
            this.name = name;
            Attach(ownTransform);
            Engine.objects.Add(this);
        }

        public Transform transform { get { return ownTransform; } }
        public bool activeSelf { get { return active; } }
        internal bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public void SetActive(bool value) { active = value; }

        internal void Attach(Component c) {
            c.gameObject = this;
            components.Add(c);
            Engine.components.Add(c);
        }

        public Component AddComponent(Type type) {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        /// <summary>
        /// A tag that matches nothing gives null in this stub, unlike Unity, which throws when the
        /// tag is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) {
            return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public Component[] GetComponentsInChildren(Type type) {
            List<Component> found = new List<Component>();
            Collect(gameObject, type, found);
            return found.ToArray();
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren(typeof(T)).Cast<T>().ToArray(); }

        private static void Collect(GameObject go, Type type, List<Component> found) {
            if (!go.activeInHierarchy) return;
            found.AddRange(go.components.Where(type.IsInstanceOfType));
            foreach (Transform child in go.transform.children) Collect(child.gameObject, type, found);
        }

        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class Transform : Component {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent {
            get { return parentTransform; }
            set {
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
            }
        }
        public Vector3 position {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }
        public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
        public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }
        /// <summary>
        /// There is no scale: TransformPoint and InverseTransformPoint use only position and
        /// rotation, where Unity also applies the transform's scale.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point) { return position + rotation * point; }
        public Vector3 InverseTransformPoint(Vector3 point) { return Quaternion.Inverse(rotation) * (point - position); }
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) { Engine.StartRoutine(this, routine, null); }
        public void StartCoroutine(string methodName, object value = null) {
            object[] args = value == null ? null : new[] { value };
            Engine.StartRoutine(this, (IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, args), methodName);
        }
        public void StopCoroutine(string methodName) {
            foreach (Engine.Routine r in Engine.routines) if (r.owner == this && r.name == methodName) r.done = true;
        }
        public void StopAllCoroutines() {
            foreach (Engine.Routine r in Engine.routines) if (r.owner == this) r.done = true;
        }
        public void Invoke(string methodName, float time) {
            Engine.invokes.Add(new Engine.Routine { owner = this, name = methodName, wakeTime = Time.time + time });
        }
    }

    public class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>The host's frame runner: one Frame() is one 0.02 s step of the game.</summary>
    public static class Engine {
        internal class Routine {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string name;
            public int frame;
            public float wakeTime;
            public bool done;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Routine> invokes = new List<Routine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        public static int frameCount { get; private set; }
        /// <summary>Set by Application.Quit; Run stops then.</summary>
        public static bool quit { get; internal set; }

        /// <summary>Empties the scene for a new one: objects, coroutines, time, input and timeScale.</summary>
        public static void Reset() {
            objects.Clear(); components.Clear(); routines.Clear(); invokes.Clear();
            frameCount = 0; Time.time = 0; Time.timeScale = 1; quit = false;
            Input.Clear();
            Physics.Clear();
        }

        /// <summary>Runs frames until done() holds, the game quits or maxFrames pass; true when done() held.</summary>
        public static bool Run(int maxFrames, Func<bool> done = null) {
            for (int i = 0; i < maxFrames && !quit; i++) {
                if (done != null && done()) return true;
                Frame();
            }
            return done != null && done();
        }

        public static void Frame() {
            foreach (MonoBehaviour mb in Behaviours(false)) {
                if (mb.awoken) continue;
                mb.awoken = true;
                Send(mb, "Awake");
            }
            foreach (MonoBehaviour mb in Behaviours(true)) {
                if (mb.started || !mb.awoken) continue;
                mb.started = true;
                Send(mb, "Start");
            }
            // FixedUpdate and one physics step run exactly once per frame of 0.02 s, and not at
            // all while timeScale is 0. Unity may run fixed steps zero or several times per
            // rendered frame.
            if (Time.timeScale > 0) {
                foreach (MonoBehaviour mb in Behaviours(true)) if (mb.started) Send(mb, "FixedUpdate");
                Physics.Step();
            }
            foreach (MonoBehaviour mb in Behaviours(true)) if (mb.started) Send(mb, "Update");
            foreach (Routine r in routines.ToArray()) {
                if (r.done || r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) continue;
                if (frameCount >= r.frame && Time.time >= r.wakeTime) Advance(r);
            }
            routines.RemoveAll(r => r.done || r.owner.destroyed);
            foreach (Routine r in invokes.ToArray()) {
                if (Time.time < r.wakeTime) continue;
                invokes.Remove(r);
                MethodInfo m = Method(r.owner.GetType(), r.name);
                if (!r.owner.destroyed && m != null) Call(r.owner, m, null);
            }
            foreach (MonoBehaviour mb in Behaviours(true)) {
                if (!mb.started) continue;
                // OnGUI is sent once per frame, whereas Unity sends it once for each GUI event,
                // often several times a frame.
                Send(mb, "OnGUI");
                Send(mb, "OnRenderObject");
            }
            Input.EndFrame();
            frameCount++;
            Time.time += Time.deltaTime;
        }

        private static MonoBehaviour[] Behaviours(bool enabledOnly) {
            return components.OfType<MonoBehaviour>()
                .Where(mb => !mb.destroyed && mb.gameObject.activeInHierarchy && (mb.enabled || !enabledOnly)).ToArray();
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body, string name) {
            Routine r = new Routine { owner = owner, body = body, name = name };
            routines.Add(r);
            Advance(r);
        }

        private static void Advance(Routine r) {
            try {
                if (!r.body.MoveNext()) { r.done = true; return; }
            } catch (Exception e) {
                r.done = true;
                Debug.LogError(e);
                return;
            }
            r.frame = frameCount + 1;
            r.wakeTime = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        internal static MethodInfo Method(Type type, string name) {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            return methods[(type, name)] = m;
        }

        /// <summary>Calls the named message on one behaviour, as Unity does, logging what it throws.</summary>
        internal static void Send(MonoBehaviour mb, string message, object arg = null) {
            MethodInfo m = Method(mb.GetType(), message);
            if (m != null) Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { arg });
        }

        /// <summary>Sends a trigger or collision message to every behaviour of the object, enabled or not.</summary>
        internal static void SendToObject(GameObject go, string message, object arg) {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) Send(mb, message, arg);
        }

        private static void Call(MonoBehaviour mb, MethodInfo m, object[] args) {
            try {
                m.Invoke(mb, args);
            } catch (TargetInvocationException e) {
                Debug.LogError(e.InnerException);
            }
        }
    }
}
