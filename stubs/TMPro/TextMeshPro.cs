// Stand-in for the TextMesh Pro text component and font asset; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProFont : Object
    {
    }

    public class TextMeshPro : MonoBehaviour
    {
        public string text { get; set; } = string.Empty;

        public Color color { get; set; } = Color.white;

        public TextMeshProFont font { get; set; }
    }
}
