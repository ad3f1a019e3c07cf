using UnityEngine;

namespace ChooChoo
{
    /// <summary>
    /// A rail slot of a designer block; clicking it selects or deselects it.
    /// </summary>
    public class Rail : MonoBehaviour
    {
        public enum Type
        {
            None,
            Straight,
            Left,
            Right
        }

        public Type RailType;

        public bool IsSelected { get; private set; }

        public void Click()
        {
            IsSelected = !IsSelected;
        }
    }
}
