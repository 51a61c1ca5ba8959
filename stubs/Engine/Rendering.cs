// Stand-in for part of the Unity engine: Camera, renderers, materials, sprites, textures (CPU-side pictures).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f);
        public RenderTexture targetTexture { get; set; }

        public static Camera main
        {
            get
            {
                foreach (var c in Engine.Live<Camera>())
                    if (c.enabled && c._gameObject.activeInHierarchy && c._gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
        public float aspect => pixelHeight == 0 ? 1f : pixelWidth / (float)pixelHeight;

        float HalfHeight(float z) => orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Math.PI / 360.0);

        // Viewport (0..1, z = distance in front of the camera) <-> world.
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float hh = HalfHeight(v.z), hw = hh * aspect;
            var local = new Vector3((v.x * 2f - 1f) * hw, (v.y * 2f - 1f) * hh, v.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            float hh = HalfHeight(local.z), hw = hh * aspect;
            if (hh == 0f || hw == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3((local.x / hw + 1f) / 2f, (local.y / hh + 1f) / 2f, local.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z));
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 v = WorldToViewportPoint(w);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        // Draws the sprite renderers in view as flat rectangles (sprite colour times its texture, if any) over the background.
        public void Render()
        {
            var rt = targetTexture;
            // With no target texture nothing is drawn, unlike Unity, which renders to the screen.
            if (rt == null) return;
            int W = rt.width, H = rt.height;
            var px = rt.pixels;
            for (int i = 0; i < px.Length; i++) px[i] = backgroundColor;
            var list = Engine.Live<SpriteRenderer>()
                .Where(r => r.enabled && r.sprite != null && r._gameObject.activeInHierarchy)
                .OrderBy(r => r.sortingLayerID).ThenBy(r => r.sortingOrder)
                .ThenByDescending(r => WorldToViewportPoint(r.transform.position).z).ToList();
            foreach (var r in list)
            {
                var tr = r.transform;
                float z = WorldToViewportPoint(tr.position).z;
                if (!orthographic && z <= nearClipPlane) continue;
                Bounds b = r.bounds;
                float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
                foreach (var c in new[] { b.min, b.max, new Vector3(b.min.x, b.max.y, b.center.z), new Vector3(b.max.x, b.min.y, b.center.z) })
                {
                    Vector3 s = WorldToScreenPoint(c);
                    x0 = Math.Min(x0, s.x); x1 = Math.Max(x1, s.x); y0 = Math.Min(y0, s.y); y1 = Math.Max(y1, s.y);
                }
                int ix0 = Math.Max(0, (int)Math.Floor(x0)), ix1 = Math.Min(W - 1, (int)Math.Ceiling(x1));
                int iy0 = Math.Max(0, (int)Math.Floor(y0)), iy1 = Math.Min(H - 1, (int)Math.Ceiling(y1));
                r.LocalRect(out float left, out float bottom, out float w, out float h);
                var sp = r.sprite;
                for (int y = iy0; y <= iy1; y++)
                    for (int x = ix0; x <= ix1; x++)
                    {
                        Vector3 local = tr.InverseTransformPoint(ScreenToWorldPoint(new Vector3(x + 0.5f, y + 0.5f, z)));
                        float u = (local.x - left) / w, v = (local.y - bottom) / h;
                        if (u < 0f || u >= 1f || v < 0f || v >= 1f) continue;
                        if (r.flipX) u = 1f - u;
                        if (r.flipY) v = 1f - v;
                        Color src = r.color;
                        if (sp.texture != null)
                            src *= sp.texture.GetPixel((int)(sp.rect.x + u * sp.rect.width), (int)(sp.rect.y + v * sp.rect.height));
                        Color dst = px[y * W + x];
                        float a = Mathf.Clamp01(src.a);
                        px[y * W + x] = new Color(src.r * a + dst.r * (1 - a), src.g * a + dst.g * (1 - a), src.b * a + dst.b * (1 - a), a + dst.a * (1 - a));
                    }
            }
        }
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public Vector2 mainTextureOffset { get; set; }
        public Texture mainTexture { get; set; }
        public Material(Material source)
        {
            name = source.name; color = source.color; mainTextureScale = source.mainTextureScale;
            mainTextureOffset = source.mainTextureOffset; mainTexture = source.mainTexture;
        }
        internal Material(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        static readonly List<string> sortingLayers = new List<string> { "Default" };
        static int LayerId(string name)
        {
            int i = sortingLayers.IndexOf(name);
            if (i < 0) { sortingLayers.Add(name); i = sortingLayers.Count - 1; }
            return i;
        }

        Material _shared;
        [NoClone] bool _instanced;

        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID
        {
            get => LayerId(sortingLayerName);
            set => sortingLayerName = value >= 0 && value < sortingLayers.Count ? sortingLayers[value] : "Default";
        }
        public int sortingOrder { get; set; }

        public Material sharedMaterial { get => _shared; set { _shared = value; _instanced = false; } }
        // Like Unity: the first get makes this renderer's own copy of the shared material.
        public Material material
        {
            get
            {
                if (!_instanced)
                {
                    _shared = _shared == null ? new Material("Default-Material (Instance)") : new Material(_shared) { name = _shared.name + " (Instance)" };
                    _instanced = true;
                }
                return _shared;
            }
            set { _shared = value; _instanced = true; }
        }

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }

        // The sprite's rectangle in the renderer's local space (a 1x1 unit box at the pivot without a sprite).
        internal void LocalRect(out float left, out float bottom, out float w, out float h)
        {
            if (sprite == null) { left = -0.5f; bottom = -0.5f; w = 1f; h = 1f; return; }
            var r = sprite.rect;
            w = r.width / sprite.pixelsPerUnit; h = r.height / sprite.pixelsPerUnit;
            left = -sprite.pivot.x / sprite.pixelsPerUnit; bottom = -sprite.pivot.y / sprite.pixelsPerUnit;
        }

        public override Bounds bounds
        {
            get
            {
                LocalRect(out float l, out float b, out float w, out float h);
                var t = transform;
                var pts = new[] { t.TransformPoint(new Vector3(l, b, 0)), t.TransformPoint(new Vector3(l + w, b, 0)), t.TransformPoint(new Vector3(l, b + h, 0)), t.TransformPoint(new Vector3(l + w, b + h, 0)) };
                float x0 = pts.Min(p => p.x), x1 = pts.Max(p => p.x), y0 = pts.Min(p => p.y), y1 = pts.Max(p => p.y);
                return new Bounds(new Vector3((x0 + x1) / 2, (y0 + y1) / 2, t.position.z), new Vector3(x1 - x0, y1 - y0, 0));
            }
        }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];
        public bool useWorldSpace { get; set; } = true;
        public int positionCount { get => positions.Length; set => Array.Resize(ref positions, Math.Max(0, value)); }
        public void SetVertexCount(int count) => positionCount = count;
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            positions[index] = position;
        }
        public Vector3 GetPosition(int index) => positions[index];
        public override Bounds bounds
        {
            get
            {
                if (positions.Length == 0) return base.bounds;
                var pts = positions.Select(p => useWorldSpace ? p : transform.TransformPoint(p)).ToArray();
                Vector3 lo = new Vector3(pts.Min(p => p.x), pts.Min(p => p.y), pts.Min(p => p.z));
                Vector3 hi = new Vector3(pts.Max(p => p.x), pts.Max(p => p.y), pts.Max(p => p.z));
                return new Bounds((lo + hi) / 2f, hi - lo);
            }
        }
    }

    public class ParticleSystem : Component
    {
        public Color startColor { get; set; } = Color.white;
        public float emissionRate { get; set; } = 10f;
        public bool playOnAwake { get; set; } = true;
        [NoClone] bool playing;
        public bool isPlaying => playing;
        /// <summary>
        /// Play and Stop only set a flag here, unlike Unity, where Play emits and simulates
        /// particles.
        /// </summary>
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        internal override void OnEngineAwake() { if (playOnAwake) Play(); }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; } // in pixels, as Unity
        public float pixelsPerUnit { get; private set; } = 100f;
        public Bounds bounds => new Bounds(new Vector3((rect.width / 2f - pivot.x) / pixelsPerUnit, (rect.height / 2f - pivot.y) / pixelsPerUnit, 0),
                                            new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));

        // Host-side placeholder: a blank 1x1 unit sprite, pivot at its centre.
        public Sprite(string name) { this.name = name; rect = new Rect(0, 0, 100, 100); pivot = new Vector2(50, 50); }
        Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
            => new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class RenderTexture : Texture
    {
        internal Color[] pixels;
        public int depth { get; set; }
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width; this.height = height; this.depth = depth;
            pixels = new Color[width * height];
        }
    }

    public class Texture2D : Texture
    {
        Color[] pixels; // rows from the bottom, as Unity
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width; this.height = height; this.format = format;
            pixels = new Color[width * height];
            for (int i = 0; i < pixels.Length; i++) pixels[i] = Store(Color.clear);
        }

        bool HasAlpha => format != TextureFormat.RGB24;
        static float Quantize(float v) => (float)Math.Round(Mathf.Clamp01(v) * 255f) / 255f;
        Color Store(Color c) => new Color(Quantize(c.r), Quantize(c.g), Quantize(c.b), HasAlpha ? Quantize(c.a) : 1f);

        public Color GetPixel(int x, int y)
        {
            if (width == 0 || height == 0) return Color.clear;
            // Out-of-range coordinates always clamp to the edge here, unlike Unity, which clamps
            // or repeats by the texture's wrap mode.
            x = Mathf.Clamp(x, 0, width - 1); y = Mathf.Clamp(y, 0, height - 1);
            return pixels[y * width + x];
        }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = Store(c); }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            for (int i = 0; i < pixels.Length; i++) pixels[i] = Store(colors[i]);
        }

        // Copies a rectangle of RenderTexture.active into this texture at (destX, destY).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var rt = RenderTexture.active;
            // With no active render texture nothing is copied, unlike Unity, which reads from the
            // screen.
            if (rt == null) return;
            int sx = (int)source.x, sy = (int)source.y, w = (int)source.width, h = (int)source.height;
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int rx = sx + x, ry = sy + y, dx = destX + x, dy = destY + y;
                    if (rx < 0 || ry < 0 || rx >= rt.width || ry >= rt.height || dx < 0 || dy < 0 || dx >= width || dy >= height) continue;
                    pixels[dy * width + dx] = Store(rt.pixels[ry * rt.width + rx]);
                }
        }

        public void Apply() { } // the CPU copy is the only copy
        public void Apply(bool updateMipmaps) { }

        public byte[] EncodeToPNG() => Png.Encode(width, height, pixels, HasAlpha);

        public bool LoadImage(byte[] data)
        {
            // Only PNG data loads here, unlike Unity's LoadImage, which also reads JPG.
            if (!Png.Decode(data, out int w, out int h, out Color[] px, out bool alpha)) return false;
            width = w; height = h; format = alpha ? TextureFormat.RGBA32 : TextureFormat.RGB24;
            pixels = px;
            return true;
        }
    }
}
