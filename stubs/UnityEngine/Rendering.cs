// Stand-in for Unity's rendering types: plain state holders. Nothing is drawn; art is blank placeholders.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) return;
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices) b.Encapsulate(v);
            bounds = b;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader in this stub, unlike Unity, which returns null when no
        /// shader has that name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Texture : Object { public int width { get; set; } = 1; public int height { get; set; } = 1; }
    public class Texture2D : Texture { public Texture2D(int width, int height) { this.width = width; this.height = height; } }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>
        /// The pivot and pixelsPerUnit arguments are ignored here, unlike Unity, which stores them
        /// on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture, rect = rect };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        /// <summary>
        /// The shader argument is ignored here, unlike Unity, where it becomes the material's
        /// shader.
        /// </summary>
        public Material(Shader shader) { }
        public Material(Material source) { color = source.color; mainTexture = source.mainTexture; properties = new Dictionary<string, object>(source.properties); }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Color GetColor(string name) => name == "_Color" ? color : properties.TryGetValue(name, out object v) ? (Color)v : Color.white;
        public void SetTextureOffset(string name, Vector2 offset) { if (name == "_MainTex") mainTextureOffset = offset; else properties[name + "_ST"] = offset; }
    }

    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        Material[] instanced;
        public bool enabled { get; set; } = true;
        /// <summary>
        /// This is true whenever the renderer is enabled and its object is active, unlike Unity,
        /// where it is true only while some camera sees the renderer.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        public Material sharedMaterial { get => shared.Length > 0 ? shared[0] : null; set => sharedMaterials = new[] { value }; }
        internal Material[] sharedMaterials { get => shared; set { shared = value ?? new Material[0]; instanced = null; } }
        /// <summary>Like Unity, the first read makes this renderer's own copies of its materials.</summary>
        public Material[] materials
        {
            get
            {
                if (instanced == null) { instanced = new Material[shared.Length]; for (int i = 0; i < shared.Length; i++) instanced[i] = shared[i] == null ? null : new Material(shared[i]); shared = instanced; }
                return instanced;
            }
            set { shared = instanced = value ?? new Material[0]; }
        }
        public Material material { get { Material[] m = materials; return m.Length > 0 ? m[0] : null; } set => materials = new[] { value }; }
        public Bounds bounds
        {
            get
            {
                Mesh mesh = GetComponent<MeshFilter>()?.sharedMesh;
                return mesh == null ? new Bounds(transform.position, Vector3.zero) : new Bounds(transform.TransformPoint(mesh.bounds.center), Vector3.Scale(mesh.bounds.size, transform.lossyScale));
            }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }
    public class TrailRenderer : Renderer { public float time { get; set; } = 5f; }

    public enum LightShadows { None, Hard, Soft }
    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public LightShadows shadows { get; set; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Object o in Engine.FindObjects(typeof(Camera)))
                    if (o is Camera c && c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
        public Ray ScreenPointToRay(Vector3 p)
        {
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            var dir = new Vector3((p.x / Screen.width - 0.5f) * 2f * t * Screen.width / Screen.height, (p.y / Screen.height - 0.5f) * 2f * t, 1f);
            return new Ray(transform.position, transform.TransformDirection(dir));
        }
    }

    public class Terrain : Behaviour
    {
        public float treeDistance { get; set; } = 5000f;
        public float treeBillboardDistance { get; set; } = 50f;
        public float heightmapPixelError { get; set; } = 5f;
        public float detailObjectDistance { get; set; } = 80f;
        public float detailObjectDensity { get; set; } = 1f;
    }

    /// <summary>Legacy GUI texture: holds its texture, colour and screen rectangle.</summary>
    public class GUITexture : Behaviour
    {
        public Texture texture { get; set; }
        public Color color { get; set; } = Color.gray;
        public Rect pixelInset { get; set; }
    }

    /// <summary>Legacy particle emitter: counts the time it has been simulated.</summary>
    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
        public float SimulatedTime { get; private set; }
        public void Simulate(float deltaTime) { SimulatedTime += deltaTime; }
    }

    public static class GUI { public static void DrawTexture(Rect position, Texture image) { } }
    public static class Gizmos { public static void DrawLine(Vector3 from, Vector3 to) { } }

    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f);
        public static bool fog { get; set; }
        public static float fogDensity { get; set; } = 0.01f;
        public static float ambientIntensity { get; set; } = 1f;
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static Material skybox { get; set; }
        internal static void Reset() { ambientLight = new Color(0.2f, 0.2f, 0.2f); ambientIntensity = 1f; fog = false; fogDensity = 0.01f; fogMode = FogMode.ExponentialSquared; skybox = null; }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
