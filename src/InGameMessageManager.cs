using UnityEngine;

namespace ChooChoo
{
    public class InGameMessageManager : MonoBehaviour
    {
        public static InGameMessageManager Instance;

        public InGameMessage Message;

        private void Awake()
        {
            if (Instance == null)
                Instance = this;
            else
                Destroy(gameObject);
        }

        /// <summary>
        /// Spawns a new message at the position, pushed forward along z by zOffset; nothing here
        /// destroys it.
        /// </summary>
        public void ShowMessage(string text, Vector3 position, float zOffset = 0f)
        {
            position.z += zOffset;

            var message = Instantiate(Message, position, Quaternion.identity);
            // Text is set on the frame of instantiation, after the new object's Awake has run.
            message.GetComponent<InGameMessage>().Text = text;
        }
    }
}
