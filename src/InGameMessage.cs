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
        /// tmp is assigned in Awake, so Text can be set on the frame of instantiation.
        /// </summary>
        public string Text
        {
            set { tmp.text = value; }
        }

        private void Awake()
        {
            tmp = GetComponent<TextMeshPro>();
        }
    }
}
