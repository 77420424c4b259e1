// Stand-in for the Unity engine's rendering: cameras, renderers, materials, meshes, textures, sprites, fonts and
// TextMesh as plain holders of what the game sets, so it can read it back. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main => Engine.FindObjects(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
        public static Camera[] allCameras => Engine.FindObjects(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).ToArray();
        public float fieldOfView { get; set; } = 60f;
        public float orthographicSize { get; set; } = 5f;
        public float[] layerCullDistances { get; set; } = new float[32];
        // Plain linear maps: the screen's centre is the camera's position, one world unit per 100 pixels.
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.forward) { screen = new Vector2(p.x, p.y) };
        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.TransformPoint(new Vector3((p.x - Screen.width / 2f) / 100f, (p.y - Screen.height / 2f) / 100f, p.z));
        public Vector3 WorldToScreenPoint(Vector3 w) { var l = transform.InverseTransformPoint(w); return new Vector3(l.x * 100f + Screen.width / 2f, l.y * 100f + Screen.height / 2f, l.z); }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public class Renderer : Component
    {
        Material[] mats;
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get => sharedMaterials.FirstOrDefault(); set => mats = new[] { value }; }
        /// <summary>
        /// The getter hands back the shared material itself here, so changing it affects every
        /// renderer that shares it, unlike Unity, which gives each renderer its own copy the first
        /// time material is read.
        /// </summary>
        public Material material { get => sharedMaterial ?? (sharedMaterial = new Material((Shader)null)); set => sharedMaterial = value; }
        public Material[] sharedMaterials { get => mats ??= new Material[0]; set => mats = value; }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
    public class LineRenderer : Renderer
    {
        internal Vector3[] points = new Vector3[0];
        public void SetVertexCount(int n) => System.Array.Resize(ref points, n);
        /// <summary>
        /// The widths are ignored here, unlike Unity, which sets the line's start and end widths.
        /// </summary>
        public void SetWidth(float start, float end) { }
        public void SetPositions(Vector3[] ps) { for (int i = 0; i < ps.Length && i < points.Length; i++) points[i] = ps[i]; }
    }

    public class Shader : Object { }
    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        internal Material() { }
        public Material(Shader shader) { }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public void SetTexture(string n, Texture t) => props[n] = t;
        public Texture GetTexture(string n) => props.TryGetValue(n, out var v) ? v as Texture : null;
        public void SetColor(string n, Color c) => props[n] = c;
        public Color GetColor(string n) => props.TryGetValue(n, out var v) && v is Color c ? c : Color.white;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        int[][] subs = { new int[0] };
        public int[] triangles { get => subs.Length == 1 ? subs[0] : subs.SelectMany(x => x).ToArray(); set => subs = new[] { value ?? new int[0] }; }
        public int subMeshCount { get => subs.Length; set => System.Array.Resize(ref subs, System.Math.Max(1, value)); }
        public int[] GetTriangles(int sub) => subs[sub] ?? new int[0];
        public void RecalculateNormals()
        {
            var n = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                var f = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
                n[a] += f; n[b] += f; n[c] += f;
            }
            normals = n.Select(v => v.normalized).ToArray();
        }
    }
    public class MeshFilter : Component
    {
        Mesh m;
        public Mesh sharedMesh { get => m; set => m = value; }
        /// <summary>
        /// The getter returns the shared mesh itself here, unlike Unity, which gives this filter
        /// its own copy of the shared mesh the first time mesh is read.
        /// </summary>
        public Mesh mesh { get => m ??= new Mesh(); set => m = value; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public class Sprite : Object
    {
        public Texture2D texture { get; set; }
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) => new Sprite { texture = t, name = t?.name ?? "" };
    }
    public class Font : Object
    {
        public Material material { get; set; }
    }
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public Font font { get; set; }
    }
    public class LensFlare : Behaviour
    {
        public float brightness { get; set; } = 1f;
    }

    public static class Gizmos
    {
        public static void DrawSphere(Vector3 c, float r) { }
        public static void DrawLine(Vector3 a, Vector3 b) { }
    }
    public static class QualitySettings
    {
        static int level = 3;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int l) => level = l;
    }
    public static class SystemInfo
    {
        /// <summary>
        /// The model is always "Desktop" here, unlike Unity, which reports the device the game runs
        /// on.
        /// </summary>
        public static string deviceModel => "Desktop";
    }
}
