// Stand-in for Unity's Resources, TextAsset and ResourceRequest, and for the contents of scenes and
// prefabs and their cloning. Resources.Load reads the repo's Resources/ folder: a file's extension
// gives its asset type; a GameObject prefab is an object carrying the game's class named by the
// path's last segment, else a blank object. Created scene roots and prefabs get their null
// serialized fields filled, six levels deep: a Component field gets a child carrying it (or, for
// a class of the game's, the one on the object or above it: a view's scene), a GameObject field
// an empty child, an asset field a blank placeholder, arrays and lists are empty.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Only the bytes property is offered and the constructor is internal; Unity's TextAsset also
    /// has a public constructor and a text property.
    /// </summary>
    public class TextAsset : Object
    {
        private readonly byte[] data;

        internal TextAsset(byte[] data) { this.data = data; }

        public byte[] bytes { get { return this.data; } }

    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Type> gameTypes = new Dictionary<string, Type>();
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        internal static bool buildingPrefab;

        /// <summary>GAME_RESOURCES_PATH, else the nearest Resources/ folder above this program.</summary>
        public static string RootPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("GAME_RESOURCES_PATH");
                if (!string.IsNullOrEmpty(path)) return path;
                foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                {
                    for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                    {
                        var candidate = Path.Combine(dir.FullName, "Resources");
                        if (Directory.Exists(candidate)) return candidate;
                    }
                }
                return Path.Combine(Directory.GetCurrentDirectory(), "Resources");
            }
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        private static Object Load(string path, Type systemTypeInstance)
        {
            var key = RootPath + "|" + path + "|" + systemTypeInstance.FullName;
            if (loaded.TryGetValue(key, out var cached) && cached) return cached;
            var asset = LoadAsset(path, systemTypeInstance);
            if (asset != null) loaded[key] = asset;
            return asset;
        }

        /// <summary>
        /// The load runs at once, and the request is marked complete before it is returned; Unity's
        /// LoadAsync finishes on a later frame.
        /// </summary>
        public static ResourceRequest LoadAsync(string path)
        {
            var request = new ResourceRequest { asset = Load(path, typeof(Object)) };
            request.Complete();
            return request;
        }

        private static Object LoadAsset(string path, Type type)
        {
            var file = FindFile(path);
            // A GameObject request never gives null here, with or without a matching file. For
            // example, Load<GameObject>("UI/Menu") gives a prefab object named Menu that carries
            // the game's Menu class if one exists. Unity returns null when nothing is at the path.
            if (type == typeof(GameObject) || (file == null && type == typeof(Object) && FindGameType(LastSegment(path), typeof(Component)) != null))
            {
                return BuildPrefab(LastSegment(path));
            }
            if (file == null) return null;
            Object asset;
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".wav":
                case ".ogg":
                case ".mp3":
                    // The audio file is not read, so the clip holds no sound, unlike the imported
                    // clip Unity returns.
                    asset = new AudioClip();
                    break;
                case ".png":
                case ".jpg":
                    // The image is not read: a Sprite request gives an empty Sprite, and any other
                    // request gives a 0 by 0 Texture2D. Unity gives the imported image.
                    asset = type == typeof(Sprite) ? (Object)new Sprite() : new Texture2D(0, 0);
                    break;
                default:
                    asset = new TextAsset(File.ReadAllBytes(file));
                    break;
            }
            if (!type.IsInstanceOfType(asset)) return null;
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }

        private static string FindFile(string path)
        {
            var full = Path.Combine(RootPath, path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var name = Path.GetFileName(full);
            return Directory.GetFiles(dir, name + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
        }

        private static string LastSegment(string path)
        {
            return path.Substring(path.LastIndexOf('/') + 1);
        }

        private static GameObject BuildPrefab(string name)
        {
            Lifecycle.Suspend();
            buildingPrefab = true;
            try
            {
                var go = new GameObject(name) { isPrefabAsset = true };
                var type = FindGameType(name, typeof(Component));
                if (type != null) ContentFiller.Fill(go.AddComponent(type), 0);
                return go;
            }
            finally
            {
                buildingPrefab = false;
                Lifecycle.Resume();
            }
        }

        /// <summary>A concrete class of the game (not of the stand-ins) by its short name.</summary>
        internal static Type FindGameType(string name, Type baseType)
        {
            var key = baseType.FullName + "|" + name;
            if (!gameTypes.TryGetValue(key, out var found))
            {
                found = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a != typeof(Object).Assembly && !a.IsDynamic && !a.FullName.StartsWith("System") && !a.FullName.StartsWith("Microsoft"))
                    .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
                    .FirstOrDefault(t => t.Name == name && !t.IsAbstract && !t.ContainsGenericParameters && baseType.IsAssignableFrom(t));
                if (found != null) gameTypes[key] = found;
            }
            return found;
        }

        internal static void Reset() { loaded.Clear(); }
    }

    /// <summary>What a scene or prefab holds in its serialized fields when the stand-in creates it.</summary>
    internal static class ContentFiller
    {
        internal const int MaxDepth = 6;

        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
        }

        internal static IEnumerable<FieldInfo> GameFields(Type type, Type stop)
        {
            for (var t = type; t != null && t != stop && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f)) yield return f;
                }
            }
        }

        internal static void Fill(Component component, int depth)
        {
            FillFields(component, component.transform, depth);
        }

        private static void FillFields(object target, Transform owner, int depth)
        {
            foreach (var field in GameFields(target.GetType(), typeof(object)))
            {
                if (field.GetValue(target) != null) continue;
                var value = Create(field.FieldType, field.Name, owner, depth);
                if (value != null) field.SetValue(target, value);
            }
        }

        private static object Create(Type type, string name, Transform owner, int depth)
        {
            if (type == typeof(string)) return string.Empty;
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters) return null;
            // In Unity an unassigned GameObject or Component field stays null. Here, up to
            // MaxDepth levels, a new child object named after the field is made to fill it.
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (type.Assembly != typeof(Object).Assembly)
                {
                    // A reference to the game's own class on the object or above it (a view's
                    // scene, a controller's view) is that object, not a new one.
                    for (var t = owner; t != null; t = t.parent)
                    {
                        var existing = t.gameObject.GetComponent(type);
                        if (existing != null) return existing;
                    }
                }
                if (depth >= MaxDepth) return null;
                var child = new GameObject(name);
                child.transform.SetParent(owner, false);
                if (type == typeof(GameObject)) return child;
                if (typeof(Transform).IsAssignableFrom(type)) return child.transform;
                var component = child.AddComponent(type);
                Fill(component, depth + 1);
                return component;
            }
            // Unity leaves an unassigned asset field null. Here it gets a blank asset of the
            // field's type, named after the field; a TextAsset field is the only one that stays
            // null.
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (type == typeof(TextAsset)) return null;
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly
                && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                var value = Activator.CreateInstance(type, true);
                FillFields(value, owner, depth);
                return value;
            }
            return null;
        }
    }

    /// <summary>Instantiate: a copy of a GameObject hierarchy with its components' serialized values.</summary>
    internal static class Cloner
    {
        private static readonly object Skip = new object();
        private static readonly Assembly StandIn = typeof(Object).Assembly;

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = (Object)CloneValue(original, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0, true, true);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            Lifecycle.Suspend();
            try
            {
                clone = CloneHierarchy(source, map);
                foreach (var pair in map.ToArray())
                {
                    if (pair.Key is Component from && !(from is Transform)) CopyComponent(from, (Component)pair.Value, map);
                }
                clone.name = source.name + "(Clone)";
                if (parent != null) clone.transform.SetParent(parent, worldPositionStays);
                if (position.HasValue) clone.transform.position = position.Value;
                if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            }
            finally
            {
                Lifecycle.Resume();
            }
            Lifecycle.Activate(clone);
            return (Object)map[original];
        }

        private static GameObject CloneHierarchy(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name);
            go.activeSelfValue = source.activeSelfValue;
            go.layer = source.layer;
            go.tag = source.tag;
            map[source] = go;
            var from = source.transform;
            var to = go.transform;
            map[from] = to;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            // Of a RectTransform's own values, only sizeDelta and pivot are copied. Unity's
            // Instantiate copies all of them, anchors and anchored position included.
            if (from is RectTransform fromRect && to is RectTransform toRect)
            {
                toRect.sizeDelta = fromRect.sizeDelta;
                toRect.pivot = fromRect.pivot;
            }
            foreach (var component in source.components)
            {
                if (component is Transform || component.isDestroyed) continue;
                map[component] = go.AttachComponent(component.GetType());
            }
            foreach (var child in from.children)
            {
                var childClone = CloneHierarchy(child.gameObject, map);
                childClone.transform.SetParent(to, false);
            }
            return go;
        }

        private static void CopyComponent(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            CopyFields(from, to, map, 0);
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            for (var t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool standIn = t.Assembly == StandIn;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && !standIn) continue;
                    if (!standIn && !ContentFiller.IsSerialized(f)) continue;
                    var value = CloneValue(f.GetValue(from), map, depth, standIn, false);
                    if (value != Skip) f.SetValue(to, value);
                }
            }
        }

        private static object CloneValue(object value, Dictionary<object, object> map, int depth, bool standIn, bool copyAsset)
        {
            if (value == null) return null;
            if (value is Object uo && !copyAsset) return map.TryGetValue(uo, out var mapped) ? mapped : uo;
            if (value is Delegate) return Skip;
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType) return value;
            if (depth > 10) return Skip;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    var element = CloneValue(array.GetValue(i), map, depth + 1, standIn, false);
                    if (element != Skip) copy.SetValue(element, i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                {
                    var element = CloneValue(item, map, depth + 1, standIn, false);
                    if (element != Skip) copy.Add(element);
                }
                return copy;
            }
            if (type.Assembly == StandIn || (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly))
            {
                var copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true)
                    : RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return standIn ? value : Skip;
        }
    }
}
