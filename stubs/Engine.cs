// Stand-in for what the Unity engine does with no scripting API: it runs the frames (Start, Update,
// coroutines, destruction at the end of the frame), presses and moves the mouse, reports trigger
// contacts, loads serialized fields as a scene does and tears the scene down.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> doomed = new List<Object>();
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, float at)> waiting = new();

        /// <summary>
        /// Each frame adds a fixed step, 0.02 s unless given, to Time.time, whereas Unity measures
        /// the real elapsed time.
        /// </summary>
        public static void Frame(float deltaTime = 0.02f)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (var behaviour in Live().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }

            foreach (var behaviour in Live().Where(b => b.started))
                behaviour.Call("Update");
            foreach (var wait in waiting.ToArray())
                if (wait.owner == null || !wait.owner.gameObject.activeInHierarchy)
                    waiting.Remove(wait);
                else if (Time.time >= wait.at)
                {
                    waiting.Remove(wait);
                    Resume(wait.owner, wait.routine);
                }

            Input.heldLastFrame = Input.held;
            foreach (var obj in doomed.ToArray())
                DestroyNow(obj);
            doomed.Clear();
            behaviours.RemoveAll(b => b.destroyed);
        }

        public static void Run(float seconds)
        {
            for (var time = 0f; time < seconds; time += 0.02f)
                Frame();
        }

        public static void Mouse(float x, bool pressed)
        {
            Input.mousePosition = new Vector3(x, 0, 0);
            Input.held = pressed;
        }

        /// <summary>A collider enters (or leaves) a trigger; disabled colliders touch nothing.</summary>
        public static void Contact(Collider trigger, Collider other, bool enter = true)
        {
            // Only the trigger's object gets the message, with no isTrigger or Rigidbody check.
            // Unity needs a Rigidbody on one of the two colliders and sends the message to both
            // objects.
            if (trigger.enabled && other.enabled && trigger.gameObject.activeInHierarchy)
                trigger.gameObject.SendMessage(enter ? "OnTriggerEnter" : "OnTriggerExit", other);
        }

        /// <summary>Sets a serialized field, of any access, as loading a scene does.</summary>
        public static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(target, value);

        public static void SetDataPath(string path) => Application.dataPath = path;

        /// <summary>Unloads the scene: every object but those kept with DontDestroyOnLoad.</summary>
        public static void TearDown()
        {
            foreach (var obj in objects.ToArray().Where(o => o.transform.parent == null && !o.kept))
                DestroyNow(obj);
            doomed.Clear();
            behaviours.RemoveAll(b => b.destroyed);
            Input.held = Input.heldLastFrame = false;
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                waiting.Add((owner, routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
        }

        private static MonoBehaviour[] Live() => behaviours
            .Where(b => b.awoken && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy).ToArray();

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            var gameObject = obj as GameObject;
            if (gameObject != null && gameObject.activeInHierarchy)
                gameObject.Activate(false);
            obj.destroyed = true;
            if (gameObject is null)
                return;
            foreach (Transform child in gameObject.transform)
                DestroyNow(child.gameObject);
            foreach (var component in gameObject.components)
            {
                if (component is MonoBehaviour { awoken: true } behaviour)
                    behaviour.Call("OnDestroy");
                component.destroyed = true;
            }

            gameObject.transform.SetParent(null);
            objects.Remove(gameObject);
        }
    }
}
