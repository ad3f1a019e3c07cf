// Stand-in for the Unity engine's UI add-on (UnityEngine.UI) and its event delegates (UnityEngine.Events).
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);
}
