// Stand-in for Unity's UnityEngine.Object, GameObject, Component, Behaviour and MonoBehaviour:
// identity, the destroyed-equals-null rule, Instantiate, Destroy, the hierarchy of components and
// the MonoBehaviour lifecycle in Unity's order (driven by FrameLoop). Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int nextInstanceId;
        private int instanceId = ++nextInstanceId;
        private string objectName;
        internal bool isDestroyed;

        public virtual string name
        {
            get { return this.objectName; }
            set { this.objectName = value; }
        }

        public override string ToString() { return this.name + " (" + this.GetType().FullName + ")"; }

        /// <summary>
        /// For a destroyed object, Equals(null) is false here, because a null argument fails the
        /// type test. Unity's Equals treats a destroyed object as equal to null.
        /// </summary>
        public override bool Equals(object other) { return other is Object o && this == o; }

        public override int GetHashCode() { return this.instanceId; }

        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.isDestroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Cloner.Clone(original, parent, worldPositionStays, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, null, true, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, true, position, rotation); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            FrameLoop.QueueDestroy(obj, Time.time + t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            UnityEngine.SceneManagement.SceneManager.MoveToDontDestroyOnLoad(go.transform.root.gameObject);
        }

        public static Object FindObjectOfType(Type type)
        {
            return Lifecycle.FindObjects(type).FirstOrDefault();
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static T[] FindObjectsOfType<T>() where T : Object { return Lifecycle.FindObjects(typeof(T)).Cast<T>().ToArray(); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool isPrefabAsset;
        internal SceneManagement.SceneData sceneData;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, Array.Empty<Type>()) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Every object gets a RectTransform as its transform here, not only UI objects; Unity
            // gives a new GameObject a plain Transform.
            this.AttachComponent(typeof(RectTransform));
            SceneManagement.SceneManager.AddRoot(this);
            foreach (var type in components)
            {
                this.AddComponent(type);
            }
        }

        public Transform transform { get; private set; }

        public GameObject gameObject { get { return this; } }

        public int layer { get; set; }

        /// <summary>
        /// This is internal here, so game code cannot read or set the tag, unlike Unity's public
        /// GameObject.tag.
        /// </summary>
        internal string tag { get; set; } = "Untagged";

        public bool activeSelf { get { return this.activeSelfValue; } }

        public bool activeInHierarchy
        {
            get
            {
                var parent = this.transform.parent;
                if (parent == null) return this.activeSelfValue && !this.isPrefabAsset;
                return this.activeSelfValue && parent.gameObject.activeInHierarchy;
            }
        }

        internal bool IsLive
        {
            get { return !this.isDestroyed && !this.transform.root.gameObject.isPrefabAsset && !Lifecycle.IsSuspended; }
        }

        public void SetActive(bool value)
        {
            if (this.activeSelfValue == value) return;
            bool wasActive = this.activeInHierarchy;
            this.activeSelfValue = value;
            if (!this.IsLive) return;
            bool isActive = this.activeInHierarchy;
            if (!wasActive && isActive) Lifecycle.Activate(this);
            else if (wasActive && !isActive) Lifecycle.Deactivate(this);
        }

        internal Component AttachComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObjectValue = this;
            component.name = this.name;
            this.components.Add(component);
            if (component is Transform t) this.transform = t;
            return component;
        }

        public T AddComponent<T>() where T : Component { return (T)this.AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType)) return this.transform;
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (required != null && this.GetComponent(required) == null) this.AddComponent(required);
                }
            }
            var component = this.AttachComponent(componentType);
            if (this.IsLive && this.activeInHierarchy) Lifecycle.Awaken(component);
            return component;
        }

        public T GetComponent<T>() { return (T)(object)this.GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in this.components)
            {
                if (!c.isDestroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>() { return this.components.Where(c => !c.isDestroyed && c is T).Cast<T>().ToArray(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var result = new List<T>();
            Collect(this, includeInactive, result);
            return result.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy && !go.isPrefabAsset) return;
            result.AddRange(go.GetComponents<T>());
            foreach (var child in go.transform.children) Collect(child.gameObject, includeInactive, result);
        }

        public T GetComponentInParent<T>()
        {
            // Parents are searched whether they are active or not; Unity's
            // GetComponentInParent<T>() returns only components on active objects.
            for (var t = this.transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

    }

    public class Component : Object
    {
        internal GameObject gameObjectValue;

        public GameObject gameObject { get { return this.gameObjectValue; } }

        public Transform transform { get { return this.gameObjectValue?.transform; } }

        public override string name
        {
            get { return this.gameObjectValue != null ? this.gameObjectValue.name : base.name; }
            set { if (this.gameObjectValue != null) this.gameObjectValue.name = value; else base.name = value; }
        }

        public T GetComponent<T>() { return this.gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return this.gameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return this.gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return this.gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        private bool enabledValue = true;
        internal bool awoken;
        internal bool onEnableCalled;
        internal bool started;

        public bool enabled
        {
            get { return this.enabledValue; }
            set
            {
                if (this.enabledValue == value) return;
                this.enabledValue = value;
                if (this.gameObject == null || !this.gameObject.IsLive || !this.gameObject.activeInHierarchy) return;
                if (value) Lifecycle.Awaken(this);
                else Lifecycle.Disable(this);
            }
        }

        /// <summary>
        /// This is internal here, while Unity's Behaviour.isActiveAndEnabled is public.
        /// </summary>
        internal bool isActiveAndEnabled
        {
            get { return this.enabledValue && this.gameObject != null && this.gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (!this.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + this.name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine) { Coroutines.Stop(routine); }

        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, routine); }

        public void StopAllCoroutines() { Coroutines.StopAll(this); }

        public static void print(object message) { Debug.Log(message); }
    }

    /// <summary>
    /// Calls the lifecycle methods that Unity finds by name, in Unity's order.
    /// </summary>
    internal static class Lifecycle
    {
        private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        private static int suspended;

        internal static bool IsSuspended { get { return suspended > 0; } }

        internal static void Suspend() { suspended++; }

        internal static void Resume() { suspended--; }

        internal static MethodInfo Find(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var method))
            {
                for (var t = type; t != null && t != typeof(MonoBehaviour) && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0);
                }
                methods[(type, name)] = method;
            }
            return method;
        }

        internal static object Call(Behaviour behaviour, string name)
        {
            var method = Find(behaviour.GetType(), name);
            if (method == null) return null;
            try
            {
                return method.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        /// <summary>Awake (once), then OnEnable when enabled, for a component of an active object.</summary>
        internal static void Awaken(Component component)
        {
            if (!(component is Behaviour behaviour) || behaviour.isDestroyed) return;
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                behaviours.Add(behaviour);
                Call(behaviour, "Awake");
            }
            if (behaviour.enabled && !behaviour.onEnableCalled && !behaviour.isDestroyed && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.onEnableCalled = true;
                Call(behaviour, "OnEnable");
            }
        }

        internal static void Disable(Behaviour behaviour)
        {
            if (!behaviour.onEnableCalled) return;
            behaviour.onEnableCalled = false;
            Call(behaviour, "OnDisable");
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var component in go.components.ToArray()) Awaken(component);
            foreach (var child in go.transform.children.ToArray()) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var component in go.components.ToArray())
            {
                if (component is MonoBehaviour mb) Coroutines.StopAll(mb);
                if (component is Behaviour b) Disable(b);
            }
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.isDestroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var component in go.components.ToArray()) DestroyComponent(component);
                go.transform.DetachFromParent();
                SceneManagement.SceneManager.RemoveRoot(go);
                go.isDestroyed = true;
            }
            else if (obj is Component component)
            {
                // A Transform is left in place without any message; Unity also refuses to destroy
                // a Transform, but it logs an error.
                if (component is Transform) return;
                DestroyComponent(component);
                component.gameObject.components.Remove(component);
            }
            else
            {
                obj.isDestroyed = true;
            }
        }

        private static void DestroyComponent(Component component)
        {
            if (component.isDestroyed) return;
            if (component is Behaviour behaviour)
            {
                if (behaviour is MonoBehaviour mb) Coroutines.StopAll(mb);
                Disable(behaviour);
                if (behaviour.awoken) Call(behaviour, "OnDestroy");
                behaviours.Remove(behaviour);
            }
            component.isDestroyed = true;
        }

        internal static IEnumerable<GameObject> AllGameObjects()
        {
            foreach (var root in SceneManagement.SceneManager.AllRoots())
            {
                foreach (var t in root.transform.SelfAndDescendants()) yield return t.gameObject;
            }
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (var go in AllGameObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type == typeof(GameObject)) { yield return go; continue; }
                foreach (var c in go.components)
                {
                    if (!c.isDestroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
        }

        internal static void Reset()
        {
            behaviours.Clear();
            suspended = 0;
        }
    }
}
