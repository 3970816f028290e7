// Stand-in for the TextMeshPro package: the 3D and UI text components hold their text
// (and the 3D one its color) as plain fields.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text;
        public Color color = Color.white;
    }

    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text;

        public void SetText(string value)
        {
            text = value;
        }
    }
}
