/*
 * Init replaces the pool with an empty dictionary, then looks up each given Surrounding's type
 * among the CustomPoolSizes entries with FirstOrDefault.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ChooChoo
{
    public class ItemFactory : MonoBehaviour
    {
        public List<PooledItem> CustomPoolSizes;
        public int DefaultPoolSize = 5;
        private Dictionary<SurroundingType, ListLooper<GameObject>> pool;

        public void Init(List<Surrounding> factoryItems)
        {
            pool = new Dictionary<SurroundingType, ListLooper<GameObject>>();
            foreach (var item in factoryItems)
            {
                var poolSize = CustomPoolSizes
                    .FirstOrDefault(i => i.Type.Equals(item.Type));

                if (poolSize != null)
                    continue;
            }
        }
    }

    /// <summary>
    /// Pairs a surrounding type with a pool size for the CustomPoolSizes list.
    /// </summary>
    public class PooledItem
    {
        public int PoolSize;
        public SurroundingType Type;
    }
}
