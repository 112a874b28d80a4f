// Stand-in for TextMesh Pro's text components. Holds only what src calls. Plain: the text is kept as set;
// colour and the rest come from the UI Graphic stand-in. Nothing is laid out or drawn.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        public virtual string text { get; set; }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
