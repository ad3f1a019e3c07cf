using System;
using UnityEngine;

namespace ChooChoo
{
    /// <summary>
    /// Singleton holding the developer settings.
    /// </summary>
    public class Settings : MonoBehaviour
    {
        public static Settings Instance;

        public DevMenu DevMenu = new DevMenu();

        private void Awake()
        {
            if (Instance == null)
                Instance = this;
            else
                Destroy(gameObject);
        }
    }

    /// <summary>
    /// In ghost mode obstacles do not end the run.
    /// </summary>
    [Serializable]
    public class DevMenu
    {
        public bool GhostMode;
    }
}
