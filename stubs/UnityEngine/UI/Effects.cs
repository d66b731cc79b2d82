// Stand-in for UnityEngine.UI.Shadow, Outline and CanvasScaler (Unity engine): text effects and canvas scaling settings, held only.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Shadow : UIBehaviour
    {
        [SerializeField] private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

        public Color effectColor
        {
            get { return m_EffectColor; }
            set { m_EffectColor = value; }
        }
    }

    public class Outline : Shadow
    {
    }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScreenMatchMode
        {
            MatchWidthOrHeight = 0,
            Expand = 1,
            Shrink = 2,
        }

        // The game's design size (portrait phone).
        public Vector2 referenceResolution { get; set; } = new Vector2(1080f, 1920f);

        public ScreenMatchMode screenMatchMode { get; } = ScreenMatchMode.MatchWidthOrHeight;

        public float matchWidthOrHeight { get; }
    }
}
