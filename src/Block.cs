using UnityEngine;

namespace ChooChoo
{
    /// <summary>
    /// A designer block holding rail slots.
    /// </summary>
    public class Block : MonoBehaviour
    {
        public BlockPreset ToBlockPreset()
        {
            var preset = new BlockPreset();
            foreach (var rail in GetComponentsInChildren<Rail>())
                preset.RailTypes.Add(rail.RailType);
            return preset;
        }
    }
}
