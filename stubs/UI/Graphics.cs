// Stands in for UnityEngine.UI's graphics: Graphic, MaskableGraphic, Image, Text (colour, sprite and text state).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = new Color(1f, 1f, 1f, 1f);
        [NoClone] private RectTransform m_RectTransform;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }

        // The GameObject's RectTransform (a UI component's object always has one).
        public RectTransform rectTransform
        {
            get
            {
                if (m_RectTransform == null) m_RectTransform = GetComponent<RectTransform>();
                return m_RectTransform;
            }
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = string.Empty;
        // As Unity: null is stored as "".
        public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
    }
}
