using UnityEngine;
using UnityEngine.UI;

namespace ChooChoo
{
    /// <summary>
    /// HUD message that shows its default text, the high-score message, or a given one.
    /// </summary>
    public class DynamicMessage : MonoBehaviour
    {
        [SerializeField] private string defaultText = "New high score!";
        [SerializeField] private Text text;

        public void Show()
        {
            Show(defaultText);
        }

        public void Show(string message)
        {
            text.text = message;
            gameObject.SetActive(true);
        }
    }
}
