using System;
using System.Collections.Generic;

namespace ChooChoo
{
    /// <summary>
    /// A run of track blocks; tunnel presets are dealt on the tunnel schedule.
    /// </summary>
    [Serializable]
    public class LevelPreset
    {
        public List<BlockPreset> BlockPresets;
        public bool IsTunnel;
    }
}
