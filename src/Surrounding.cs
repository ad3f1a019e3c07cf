using UnityEngine;

namespace ChooChoo
{
    public enum SurroundingType
    {
        Tree,
        Rock,
        House
    }

    /// <summary>
    /// Scenery item beside the track.
    /// </summary>
    public class Surrounding : MonoBehaviour
    {
        public SurroundingType Type;
    }
}
