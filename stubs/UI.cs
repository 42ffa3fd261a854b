// Stand-in for the engine's UI Image (UnityEngine.UI) and TextMeshPro's TMP_Text (TMPro): they keep
// what is set on them; TMP_Text counts its lines by wrapping its text at a fixed width.
using System.Linq;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
    }
}

namespace TMPro
{
    public class TMP_TextInfo
    {
        public int lineCount;
    }

    public class TMP_Text : Behaviour
    {
        /// <summary>The width, in characters, at which text wraps.</summary>
        public const int LineWidth = 40;

        public string text = "";
        public float lineSpacing;
        public int maxVisibleCharacters = 99999;
        public TMP_TextInfo textInfo { get; } = new TMP_TextInfo();

        /// <summary>Lays the text out: words wrap at LineWidth, a newline starts a line.</summary>
        public void ForceMeshUpdate()
        {
            textInfo.lineCount = string.IsNullOrEmpty(text) ? 0 : text.Split('\n').Sum(WrappedLines);
        }

        static int WrappedLines(string paragraph)
        {
            int lines = 1, used = 0;
            foreach (string word in paragraph.Split(' '))
            {
                int length = word.Length;
                if (used > 0 && used + 1 + length > LineWidth) { lines++; used = 0; }
                else if (used > 0) used++;
                for (used += length; used > LineWidth; used -= LineWidth) lines++;
            }
            return lines;
        }
    }
}
