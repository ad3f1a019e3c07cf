using System;
using System.Collections.Generic;

namespace ChooChoo
{
    /// <summary>
    /// A level preset built in the level designer, so a saved design plays as a level.
    /// </summary>
    [Serializable]
    public class LevelDesignPreset : LevelPreset
    {
        public LevelDesignPreset(List<BlockPreset> blockPresets)
        {
            BlockPresets = blockPresets;
        }
    }
}
