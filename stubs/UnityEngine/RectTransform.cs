// Stand-in for UnityEngine.RectTransform (Unity engine): a Transform with a size; anchoredPosition is the local position's x,y and rect is centred on the pivot.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        internal Vector2 m_SizeDelta = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
            set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        public Rect rect
        {
            get { return new Rect(-m_SizeDelta / 2f, m_SizeDelta); }
        }
    }
}
