// Stand-in for TextMesh Pro (TMPro): TextMeshProUGUI - plain, rendering is the engine's; keeps its text and font size, and measures its preferred height as lines x font size.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        string content = "";

        public float fontSize = 36f;

        public string text
        {
            get { return content; }
            set { content = value; }
        }

        public void SetText(string sourceText) { content = sourceText; }

        /// <summary>Height the text needs without wrapping: one font size per line, 0 for no text.</summary>
        public float preferredHeight
        {
            get
            {
                if (string.IsNullOrEmpty(content)) return 0f;
                int lines = 1;
                foreach (char c in content) if (c == '\n') lines++;
                return lines * fontSize;
            }
        }
    }
}
