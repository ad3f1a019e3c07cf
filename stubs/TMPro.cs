// Stand-in for TextMesh Pro (TMPro), the engine's text add-on: world-space text with no rendering.
namespace TMPro
{
    public class TextMeshPro : UnityEngine.Component
    {
        public string text;
    }
}
