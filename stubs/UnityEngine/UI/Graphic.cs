// Stand-in for Unity's UnityEngine.UI.Graphic, Image and Text: they hold the values set on them; nothing is drawn.
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        [SerializeField] private bool m_RaycastTarget = true;

        [SerializeField] private Material m_Material;

        private static Material defaultMaterial;

        public virtual Color color { get => m_Color; set => m_Color = value; }

        public virtual bool raycastTarget { set => m_RaycastTarget = value; }

        // With none set, the shared default UI material, as in Unity.
        public virtual Material material
        {
            get => m_Material != null ? m_Material : (defaultMaterial ??= new Material { name = "Default UI Material" });
            set => m_Material = value;
        }

        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;

        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }

        public float fillAmount { set => m_FillAmount = Mathf.Clamp01(value); }

        // Sizes the rect to the sprite's pixel size, as with a canvas of 100 pixels per unit.
        public void SetNativeSize()
        {
            if (sprite != null && rectTransform != null)
            {
                rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
            }
        }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = string.Empty;

        [SerializeField] private Font m_Font;

        [SerializeField] private int m_FontSize = 14;

        [SerializeField] private float m_LineSpacing = 1f;

        public virtual string text { get => m_Text; set => m_Text = value ?? string.Empty; }

        public Font font { set => m_Font = value; }

        public float lineSpacing { get => m_LineSpacing; set => m_LineSpacing = value; }

        // The height of the lines the stand-in TextGenerator lays the text out in, within the rect's width.
        public float preferredHeight
        {
            get
            {
                var generator = new TextGenerator();
                generator.Populate(text, GetGenerationSettings(rectTransform.sizeDelta));
                var chars = generator.GetCharactersArray();
                return m_FontSize * lineSpacing - (chars.Length == 0 ? 0f : chars.Min(c => c.cursorPos.y));
            }
        }

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            return new TextGenerationSettings
            {
                fontSize = m_FontSize,
                lineSpacing = lineSpacing,
                generationExtents = extents,
                scaleFactor = 1f,
            };
        }
    }
}
