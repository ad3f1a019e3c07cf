using UnityEngine;

namespace ChooChoo
{
    /// <summary>
    /// Marks a block of the world.
    /// </summary>
    public class BlockWorld : MonoBehaviour
    {
    }
}
