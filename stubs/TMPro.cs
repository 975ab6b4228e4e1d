// Stand-in for TextMeshPro's text component, not its code: it keeps the text that SetText gives it.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text;

        public void SetText(string sourceText)
        {
            text = sourceText;
        }
    }
}
