using UnityEngine;

namespace ChooChoo
{
    /// <summary>
    /// Marks the track switch toggle of the HUD.
    /// </summary>
    public class TrackSwitchUI : MonoBehaviour
    {
    }
}
