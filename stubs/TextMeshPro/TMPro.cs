// Stand-in for TextMesh Pro (TMPro): text components holding their text; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        public string text = "";
    }

    // Text in the world.
    public class TextMeshPro : TMP_Text { }

    // Text on a UI canvas: its object has a RectTransform.
    public class TextMeshProUGUI : TMP_Text
    {
        internal override bool NeedsRectTransform => true;
    }
}
