/*
 * Writes a design to a file named after the given name plus ".json" under the persistent data
 * path, serialized by Unity's JsonUtility. Only the first instance to wake stays as Instance. Any
 * later one destroys its object.
 */
using System.IO;
using UnityEngine;

namespace ChooChoo
{
    /// <summary>
    /// Singleton that saves designs as JSON under the persistent data path.
    /// </summary>
    public class DesignSchemeLoader : MonoBehaviour
    {
        public static DesignSchemeLoader Instance;

        private void Awake()
        {
            if (Instance == null)
                Instance = this;
            else
                Destroy(gameObject);
        }

        public void SaveLevel(LevelDesignPreset design, string name)
        {
            var path = Path.Combine(Application.persistentDataPath, name + ".json");
            File.WriteAllText(path, JsonUtility.ToJson(design));
            Debug.Log("Level saved to " + path);
        }
    }
}
