using TMPro;
using UnityEngine;

namespace ChooChoo
{
    /// <summary>
    /// Thin wrapper that sets the text of a world-space TextMeshPro.
    /// </summary>
    public class InGameMessage : MonoBehaviour
    {
        private TextMeshPro tmp;

        /// <summary>
        /// tmp is assigned in Start, so setting Text before Start has run on this object hits a
        /// null field.
        /// </summary>
        public string Text
        {
            set { tmp.text = value; }
        }

        private void Start()
        {
            tmp = GetComponent<TextMeshPro>();
        }
    }
}
