/*
 * Object pool, created on first use and kept across scene loads, that stores instances by prefab.
 * GetInstance pops a stored instance for that prefab or instantiates a new one under the pool
 * object, then activates it. Each new instance gets a Poolable component whose OnDisable pushes it
 * back onto its prefab's stack, so deactivating an object returns it; DisableAllInstances does
 * this for every child.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ChooChoo
{
    public sealed class Pool : MonoBehaviour
    {
        /// <summary>
        /// Set together with _initialized the first time Ref is read.
        /// </summary>
        private static Pool _ref;
        private readonly Dictionary<Object, Stack<Object>> _instances = new Dictionary<Object, Stack<Object>>();
        private static bool _initialized;
        private Transform _transform;

        public static T GetInstance<T>(T prefab) where T : MonoBehaviour
        {
            var instance = Ref.GetOrCreate(prefab);
            instance.gameObject.SetActive(true);
            return instance;
        }

        public static GameObject GetInstance(GameObject prefab)
        {
            var instance = Ref.GetOrCreate(prefab);
            instance.SetActive(true);
            return instance;
        }

        public static void DisableAllInstances()
        {
            // Deactivating each child fires its Poolable and refills the stacks; children already
            // inactive get no OnDisable and are not pushed again.
            foreach (Transform child in Ref._transform)
            {
                child.gameObject.SetActive(false);
            }
        }

        private static Pool Ref
        {
            get
            {
                Pool pool;
                if (_initialized)
                {
                    pool = _ref;
                }
                else
                {
                    pool = CreatePool();
                    _ref = pool;
                }

                return pool;
            }
        }

        private static Pool CreatePool()
        {
            GameObject obj = new GameObject("Pool");
            // Keeps the pool object and its child instances across scene loads.
            DontDestroyOnLoad(obj);

            _initialized = true;

            // Awake runs inside AddComponent, so _transform is set before the new pool is
            // returned.
            return obj.AddComponent<Pool>();
        }

        private void Awake()
        {
            _transform = transform;
        }

        private class Poolable : MonoBehaviour
        {
            public event Action OnDisabled = () => { };

            void OnDisable()
            {
                OnDisabled();
            }
        }

        private T GetOrCreate<T>(T key) where T : MonoBehaviour
        {
            var stack = GetOrCreateStack(key);
            // A popped instance was disabled earlier and stays inactive until GetInstance
            // activates it.
            return stack.Count > 0 ? stack.Pop() as T : Create(key);
        }

        private GameObject GetOrCreate(GameObject key)
        {
            var stack = GetOrCreateStack(key);
            return stack.Count > 0 ? stack.Pop() as GameObject : Create(key);
        }

        private Stack<Object> GetOrCreateStack(Object key)
        {
            Stack<Object> stack;
            if (!_instances.TryGetValue(key, out stack))
            {
                _instances.Add(key, stack = new Stack<Object>());
            }

            return stack;
        }

        private T Create<T>(T key) where T : MonoBehaviour
        {
            T instance = Instantiate(key, _transform);
            GameObject g = instance.gameObject;
            // The closure keeps key and instance, so each disable returns the object to its own
            // prefab's stack.
            g.AddComponent<Poolable>().OnDisabled += () => GetOrCreateStack(key).Push(instance);
            return instance;
        }

        private GameObject Create(GameObject key)
        {
            GameObject instance = Instantiate(key, _transform);
            instance.AddComponent<Poolable>().OnDisabled += () => GetOrCreateStack(key).Push(instance);
            return instance;
        }
    }
}
