// Stand-in for TMPro.TextMeshProUGUI (TextMesh Pro): a UI text graphic.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : MaskableGraphic
    {
    }
}
