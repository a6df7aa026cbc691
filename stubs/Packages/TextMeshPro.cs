// Stand-in for TextMesh Pro (TMPro): a UI text that keeps its string and colour.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public string text = "";
    }
}
