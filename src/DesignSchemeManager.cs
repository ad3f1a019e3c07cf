/*
 * Keeps the designer's blocks in spawn order as copies of the prefab under this object. A block
 * leaves the list when it is removed. Rail types are assigned across every listed block to the
 * selected slots only.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ChooChoo
{
    /// <summary>
    /// Singleton that holds the designer's blocks, in order.
    /// </summary>
    public class DesignSchemeManager : MonoBehaviour
    {
        public static DesignSchemeManager Instance;

        public Block BlockPrefab;

        public List<Block> Blocks { get; } = new List<Block>();

        private void Awake()
        {
            if (Instance == null)
                Instance = this;
            else
                Destroy(gameObject);
        }

        public void SpawnBlock()
        {
            Blocks.Add(Instantiate(BlockPrefab, transform));
        }

        public void RemoveBlock(Block block)
        {
            // The list shrinks at once, while Unity's Destroy completes only at the end of the
            // frame.
            Blocks.Remove(block);
            Destroy(block.gameObject);
        }

        public void SetTypeOfActiveSlots(Rail.Type type)
        {
            foreach (var block in Blocks)
            foreach (var rail in block.GetComponentsInChildren<Rail>())
                if (rail.IsSelected)
                    rail.RailType = type;
        }
    }
}
