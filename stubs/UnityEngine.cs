// Stand-in for the Unity engine's scripting API (UnityEngine): objects, components, their life cycle
// and the members that the game's scripts call. No rendering, physics or sound device: Engine.cs runs
// the frames and delivers what the player and the physics would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed, kept;

        /// <summary>A destroyed object equals null, as in the engine.</summary>
        public static bool operator ==(Object a, Object b) =>
            ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.doomed.Add(obj);

        public static void DontDestroyOnLoad(Object target) => target.kept = true;

        public static T Instantiate<T>(T original, Transform parent = null) where T : Object =>
            Clone(original, parent, null, default);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Clone(original, null, position, rotation);

        /// <summary>
        /// Copies the object's hierarchy and the public and [SerializeField] fields of its components,
        /// pointing references inside the hierarchy at the copies, then wakes the copy.
        /// </summary>
        static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var source = original as GameObject ?? (original as Component).gameObject;
            var copy = Copy(source, source.name + "(Clone)", map);
            foreach (var pair in map.Where(p => p.Key is Component))
                for (var type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public |
                                                         BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!field.IsPublic && !field.IsDefined(typeof(SerializeField)) || field.IsInitOnly ||
                            typeof(Delegate).IsAssignableFrom(field.FieldType))
                            continue;
                        var value = field.GetValue(pair.Key);
                        field.SetValue(pair.Value, value is Object o && map.TryGetValue(o, out var mapped) ? mapped : value);
                    }

            copy.transform.SetParent(parent, false);
            if (position != null)
            {
                copy.transform.position = position.Value;
                copy.transform.localRotation = rotation;
            }

            copy.SetActive(source.activeSelf);
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, string name, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { tag = source.tag, active = false };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components.Skip(1))
                map[component] = copy.Add(component.GetType());
            foreach (Transform child in source.transform)
            {
                var childCopy = Copy(child.gameObject, child.gameObject.name, map);
                childCopy.active = child.gameObject.active;
                childCopy.transform.SetParent(copy.transform, false);
            }

            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            Add(typeof(Transform));
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;

        public bool activeInHierarchy =>
            active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name) =>
            Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public void SetActive(bool value)
        {
            var was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
                Activate(value);
        }

        internal void Activate(bool on)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
                if (on)
                    behaviour.Wake();
                else if (behaviour.awoken && behaviour.enabled)
                    behaviour.Call("OnDisable");
            foreach (Transform child in transform)
                if (child.gameObject.active)
                    child.gameObject.Activate(on);
        }

        public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

        internal Component Add(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.behaviours.Add(behaviour);
                if (activeInHierarchy)
                    behaviour.Wake();
            }

            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>Depth first, this object first, skipping inactive objects.</summary>
        public T[] GetComponentsInChildren<T>() => !activeInHierarchy
            ? new T[0]
            : components.OfType<T>()
                .Concat(transform.Cast<Transform>().SelectMany(c => c.gameObject.GetComponentsInChildren<T>()))
                .ToArray();

        public T GetComponentInParent<T>()
        {
            var component = GetComponent<T>();
            return component != null || transform.parent == null
                ? component
                : transform.parent.gameObject.GetComponentInParent<T>();
        }

        /// <summary>Calls the method of that name, of any access, on each MonoBehaviour here.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
                behaviour.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// Returns nothing here, while Unity's StartCoroutine returns a Coroutine handle.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }

            if (enabled)
                Call("OnEnable");
        }

        internal void Call(string method, object value = null)
        {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null,
                m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }

    /// <summary>Carries position only: nothing here rotates or scales a parent.</summary>
    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation;
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Matrix4x4 localToWorldMatrix => Matrix4x4.Translate(position);
        public Matrix4x4 worldToLocalMatrix => Matrix4x4.Translate(-position);

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
                position = world;
        }

        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
    }

    public class Animator : Behaviour
    {
        public string playedState;

        public void Play(string stateName)
        {
            playedState = stateName;
            Debug.Log(gameObject.name + " plays " + stateName);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
            Debug.Log("Sound: " + clip.name);
        }
    }

    public class Material : Object
    {
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        /// <summary>
        /// The getter returns the shared mesh object itself; Unity's mesh getter gives the filter
        /// its own copy of the shared mesh on first use.
        /// </summary>
        public Mesh mesh
        {
            get => sharedMesh;
            set => sharedMesh = value;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];

        public void CombineMeshes(CombineInstance[] combine)
        {
            var allVertices = new List<Vector3>();
            var allTriangles = new List<int>();
            foreach (var instance in combine.Where(c => c.mesh != null))
            {
                allTriangles.AddRange(instance.mesh.triangles.Select(i => i + allVertices.Count));
                allVertices.AddRange(instance.mesh.vertices.Select(v => instance.transform.MultiplyPoint(v)));
            }

            vertices = allVertices.ToArray();
            triangles = allTriangles.ToArray();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so adding a component here does not add the components it requires,
        /// unlike Unity.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static bool held, heldLastFrame;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 can ever read as pressed in this stub; Unity reports the other mouse
        /// buttons as well.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !heldLastFrame;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && !held && heldLastFrame;
    }

    public static class Random
    {
        private static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);

        /// <summary>max is exclusive; gives min when max is not above it.</summary>
        public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;

        /// <summary>
        /// Max is never reached here, since NextDouble stays below 1; Unity's float Range can
        /// return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Application
    {
        internal static string dataPath = Path.Combine(Path.GetTempPath(), "unity-persistent-data");
        public static string persistentDataPath => Directory.CreateDirectory(dataPath).FullName;
    }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json writes public fields and public properties here; Unity's JsonUtility
        /// writes public and [SerializeField] fields, so it skips properties and includes private
        /// serialized fields.
        /// </summary>
        public static string ToJson(object obj) =>
            JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions { IncludeFields = true });
    }
}
