using System;
using System.Collections.Generic;

namespace ChooChoo
{
    public enum GroundTemperature
    {
        Summer,
        Winter
    }

    /// <summary>
    /// One track block: its ground and the rail type of each slot, in order.
    /// </summary>
    [Serializable]
    public class BlockPreset
    {
        public GroundTemperature Temperature;
        public List<Rail.Type> RailTypes = new List<Rail.Type>();
    }
}
