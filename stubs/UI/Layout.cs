// Stands in for UnityEngine.UI's ScrollRect (scroll position) and LayoutElement (ignoreLayout flag).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        // 1 = top, 0 = bottom; a fresh scroll view starts at the top.
        [SerializeField] private float m_VerticalNormalizedPosition = 1f;
        public float verticalNormalizedPosition
        {
            get { return m_VerticalNormalizedPosition; }
            set { m_VerticalNormalizedPosition = value; }
        }
    }

    public class LayoutElement : UIBehaviour
    {
        [SerializeField] private bool m_IgnoreLayout = false;
        public virtual bool ignoreLayout { get { return m_IgnoreLayout; } set { m_IgnoreLayout = value; } }
    }
}
