// Stand-in for TextMesh Pro's text components: they hold the text and its settings; nothing is drawn.
using UnityEngine.UI;

namespace TMPro
{
    public enum TextOverflowModes
    {
        Overflow
    }

    public class TMP_Text : Graphic
    {
        public virtual string text { get; set; } = "";
        public int maxVisibleCharacters { get; set; } = int.MaxValue;
        public TextOverflowModes overflowMode { get; set; }

        public void SetText(string sourceText)
        {
            text = sourceText;
        }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
