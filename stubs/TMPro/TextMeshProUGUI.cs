// Stand-in for TMPro.TextMeshProUGUI (TextMesh Pro): a UI text graphic holding its text.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : MaskableGraphic
    {
        [SerializeField] private string m_text = "";

        public string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }
    }
}
