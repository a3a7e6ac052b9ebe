// Stand-in for Unity's rendering types (Camera, renderers, Material, Sprite, textures, Canvas, CanvasGroup, text layout, SpriteAtlas): they hold the values set on them; nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        // As in Unity: the first enabled camera tagged "MainCamera".
        public static Camera main =>
            Lifecycle.FindObjects(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");

        public float orthographicSize { get; set; } = 5f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        // Orthographic projection: screen pixels of the camera's viewport onto the plane at distance z in front of it.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float upp = UnitsPerPixel(out float cx, out float cy);
            var local = new Vector3((position.x - cx) * upp, (position.y - cy) * upp, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float upp = UnitsPerPixel(out float cx, out float cy);
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x / upp + cx, local.y / upp + cy, local.z);
        }

        float UnitsPerPixel(out float centerX, out float centerY)
        {
            centerX = (rect.x + rect.width / 2f) * Screen.width;
            centerY = (rect.y + rect.height / 2f) * Screen.height;
            return 2f * orthographicSize / (rect.height * Screen.height);
        }
    }

    public class Renderer : Component
    {
        public string sortingLayerName { get; set; } = "Default";
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        internal Material() { }
        public Material(Material source)
        {
            name = source.name;
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
        }

        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetTexture(string name, Texture value) => textures[name] = value;
    }

    public sealed class Mesh : Object { }

    public static class Graphics
    {
        // Nothing is drawn.
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        internal Texture2D() { }
        internal Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture { }

    public sealed class Sprite : Object
    {
        public Rect rect { get; private set; }

        public Sprite() { }

        /// <summary>
        /// Unlike Unity, whose sprite keeps its texture and pivot, this stub drops the pivot and
        /// keeps only the rect and the texture's name.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect, name = texture?.name };
    }

    public sealed class Font : Object { }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public struct UIVertex
    {
        public Vector3 position;
        internal Color32 color;
    }

    public struct UICharInfo
    {
        public Vector2 cursorPos;
        public float charWidth;
    }

    public struct TextGenerationSettings
    {
        internal int fontSize;
        internal float lineSpacing;
        public float scaleFactor;
        public bool resizeTextForBestFit;
        internal Vector2 generationExtents;
    }

    public sealed class TextGenerator
    {
        UICharInfo[] characters = new UICharInfo[0];

        // No font metrics here: every character advances by the font size, lines go down by
        // fontSize * lineSpacing from the top-left, and wrap at the extents' width when one is given.
        public bool Populate(string str, TextGenerationSettings settings)
        {
            str = str ?? "";
            float scale = settings.scaleFactor > 0f ? settings.scaleFactor : 1f;
            float size = settings.fontSize * scale;
            float lineHeight = size * (settings.lineSpacing > 0f ? settings.lineSpacing : 1f);
            float maxWidth = settings.generationExtents.x * scale;
            characters = new UICharInfo[str.Length];
            float x = 0f, y = 0f;
            for (int i = 0; i < str.Length; i++)
            {
                // Unlike Unity, which wraps at word boundaries, this breaks between any two
                // characters once the next one would pass the width; the first character of a line
                // stays there even when it is wider than the line.
                if (maxWidth > 0f && x > 0f && x + size > maxWidth && str[i] != '\n') { x = 0f; y -= lineHeight; }
                float width = str[i] == '\n' ? 0f : size;
                characters[i] = new UICharInfo { cursorPos = new Vector2(x, y), charWidth = width };
                if (str[i] == '\n') { x = 0f; y -= lineHeight; }
                else x += width;
            }
            // Unlike Unity, which shrinks the size to fit, this ignores resizeTextForBestFit, and
            // it returns true for every input.
            return true;
        }

        public UICharInfo[] GetCharactersArray() => (UICharInfo[])characters.Clone();
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        // The atlas contents are not available; each name gives a blank sprite of that name.
        public Sprite GetSprite(string name) => new Sprite { name = name };
    }
}
