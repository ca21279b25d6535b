// Stand-in for the engine's visual and sound components. Nothing is rendered or heard: they keep the
// values the scripts set (enabled, colours, texts, meshes, volume, playing) for the host to read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : Color.white;
        public void SetColor(string name, Color value) => colors[name] = value;
        public void SetTextureOffset(string name, Vector2 offset) => offsets[name] = offset;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var o) ? o : Vector2.zero;
        internal Material Copy()
        {
            var m = new Material { name = name };
            foreach (var kv in colors) m.colors[kv.Key] = kv.Value;
            foreach (var kv in offsets) m.offsets[kv.Key] = kv.Value;
            return m;
        }
    }

    public class Font : Object
    {
        public Material material = new Material();
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        internal override void OnCloned() => material = material.Copy();
        /// <summary>A box at the object's position as large as its scale.</summary>
        public Bounds bounds => new Bounds(transform.position, transform.localScale);
    }
    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        Vector3[] verticesValue = new Vector3[0];
        Vector2[] uvValue = new Vector2[0];
        public Vector3[] vertices { get => (Vector3[])verticesValue.Clone(); set => verticesValue = (Vector3[])value.Clone(); }
        public Vector2[] uv { get => (Vector2[])uvValue.Clone(); set => uvValue = (Vector2[])value.Clone(); }
        public void Clear() { verticesValue = new Vector3[0]; uvValue = new Vector2[0]; }
        /// <summary>
        /// Does nothing here; Unity recomputes the mesh's bounds from its vertices.
        /// </summary>
        public void RecalculateBounds() { }
        internal Mesh Copy() => new Mesh { name = name, verticesValue = verticesValue, uvValue = uvValue };
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
        /// <summary>
        /// Both names use one field here; in Unity, reading mesh gives the filter its own copy of
        /// the shared mesh, so changing it leaves other users of that mesh untouched.
        /// </summary>
        public Mesh sharedMesh { get => mesh; set => mesh = value; }
        internal override void OnCloned() => mesh = mesh?.Copy();
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class GUIText : Behaviour
    {
        public string text = "";
        public Font font;
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Rect pixelInset;
        /// <summary>The position as a fraction of the screen, plus the pixel inset.</summary>
        public Rect GetScreenRect()
        {
            Vector3 p = transform.position;
            return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, even with no clip; Unity's turns false when a clip ends
        /// or none is set.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioListener : Behaviour { }

    /// <summary>Records the lines and shapes drawn, for the editor's views.</summary>
    public static class Gizmos
    {
        public struct Shape { public string kind; public Vector3 a, b; public Color color; }
        public static readonly List<Shape> drawn = new List<Shape>();
        public static Color color = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) => drawn.Add(new Shape { kind = "line", a = from, b = to, color = color });
        public static void DrawSphere(Vector3 center, float radius) => drawn.Add(new Shape { kind = "sphere", a = center, b = new Vector3(radius, radius, radius), color = color });
        public static void DrawCube(Vector3 center, Vector3 size) => drawn.Add(new Shape { kind = "cube", a = center, b = size, color = color });
        public static IEnumerable<Shape> Lines => drawn.Where(s => s.kind == "line");
    }
}
