/*
 * Reports the player entering and leaving this trigger through two callbacks. Each callback fires
 * only when the other collider's tag is "Player" and something is subscribed. The first instance
 * to wake stays as Instance, and later ones destroy their objects.
 */
using UnityEngine;

namespace ChooChoo
{
    /// <summary>
    /// Singleton trigger that tells when the player enters or leaves a switch area.
    /// </summary>
    public class SwitchController : MonoBehaviour
    {
        private const string PlayerTag = "Player";

        public static SwitchController Instance;

        public System.Action OnSwitchAreaEntered;
        public System.Action OnSwitchAreaExited;

        private void Awake()
        {
            if (Instance == null)
                Instance = this;
            else
                Destroy(gameObject);
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.tag.Equals(PlayerTag) && OnSwitchAreaEntered != null)
                OnSwitchAreaEntered();
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.tag.Equals(PlayerTag) && OnSwitchAreaExited != null)
                OnSwitchAreaExited();
        }
    }
}
