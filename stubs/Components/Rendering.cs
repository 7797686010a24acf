// Stand-in for UnityEngine's renderers, materials, shaders, textures, sprites and meshes: they keep what the game sets; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
    public enum AmbientMode { Skybox = 0, Trilight = 1, Flat = 3, Custom = 4 }
}

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        // The shader of that name (one object per name; any name is known here).
        public static Shader Find(string name)
        {
            Shader s;
            if (!found.TryGetValue(name, out s) || !s) found[name] = s = new Shader { name = name };
            return s;
        }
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
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot };
        }
    }

    // Keeps the colours, numbers and textures set on it by property name.
    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        // The renderer that made this material as its own copy (see Renderer.materials).
        internal Renderer instanceOwner;

        public Shader shader;

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }

        // A copy with its own property values.
        public Material(Material source)
        {
            name = source.name;
            CopyPropertiesFromMaterial(source);
        }

        public void CopyPropertiesFromMaterial(Material source)
        {
            shader = source.shader;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetColor(string name, Color value) { colors[name] = value; }

        // An unset colour reads (0,0,0,0), except "_Color", which starts white.
        public Color GetColor(string name)
        {
            Color c;
            if (colors.TryGetValue(name, out c)) return c;
            return name == "_Color" ? Color.white : new Color(0f, 0f, 0f, 0f);
        }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float f; return floats.TryGetValue(name, out f) ? f : 0f; }
        public void SetInt(string name, int value) { floats[name] = value; }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { Texture t; return textures.TryGetValue(name, out t) ? t : null; }

        // True for any property that has been given a value.
        public bool HasProperty(string name)
        {
            return colors.ContainsKey(name) || floats.ContainsKey(name) || textures.ContainsKey(name) || name == "_Color";
        }
    }

    public class Renderer : Component
    {
        bool enabledValue = true;
        Material[] shared = new Material[0];

        public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
        internal override bool IsEnabled { get { return enabledValue; } }

        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
        public bool receiveShadows = true;

        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set { shared = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; }
        }

        // As in the engine, reading gives this renderer its own copies of the shared materials
        // (named "<name> (Instance)") on first use; later reads return the same copies. A clone of
        // the object starts with the same materials and makes its own copies in turn.
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < shared.Length; i++)
                {
                    Material m = shared[i];
                    if (m == null || ReferenceEquals(m.instanceOwner, this)) continue;
                    Material copy = new Material(m) { name = m.name + " (Instance)" };
                    copy.instanceOwner = this;
                    shared[i] = copy;
                }
                return (Material[])shared.Clone();
            }
            set { sharedMaterials = value; }
        }

        public Material material
        {
            get { Material[] all = materials; return all.Length > 0 ? all[0] : null; }
            set { sharedMaterial = value; }
        }

        // Whether some enabled camera has this renderer's position in view, while the renderer is
        // enabled on an active object.
        public bool isVisible
        {
            get
            {
                if (!enabledValue || gameObject == null || !gameObject.activeInHierarchy) return false;
                foreach (Camera camera in Camera.allCameras)
                    if (camera.Sees(transform.position)) return true;
                return false;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        Dictionary<int, float> blendShapeWeights = new Dictionary<int, float>();

        public void SetBlendShapeWeight(int index, float value) { blendShapeWeights[index] = value; }
        public float GetBlendShapeWeight(int index) { float w; return blendShapeWeights.TryGetValue(index, out w) ? w : 0f; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public int subMeshIndex;
        public Matrix4x4 transform;
    }

    public class Mesh : Object
    {
        Vector3[] vertexArray = new Vector3[0];

        // The filter that made this mesh as its own copy (see MeshFilter.mesh).
        internal MeshFilter instanceOwner;

        // Meshes made at run time are readable until UploadMeshData(true).
        public bool isReadable { get; private set; } = true;

        public Vector3[] vertices
        {
            get { return (Vector3[])vertexArray.Clone(); }
            set { vertexArray = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public int vertexCount { get { return vertexArray.Length; } }

        public void UploadMeshData(bool markNoLongerReadable) { if (markNoLongerReadable) isReadable = false; }

        // Takes the vertices of every instance, moved by its matrix when useMatrices is set.
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true)
        {
            List<Vector3> all = new List<Vector3>();
            foreach (CombineInstance ci in combine)
            {
                if (ci.mesh == null) continue;
                foreach (Vector3 v in ci.mesh.vertexArray) all.Add(useMatrices ? ci.transform.MultiplyPoint3x4(v) : v);
            }
            vertexArray = all.ToArray();
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        // As in the engine, reading gives this filter its own copy of the shared mesh.
        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null) return null;
                if (!ReferenceEquals(sharedMesh.instanceOwner, this))
                    sharedMesh = new Mesh { name = sharedMesh.name + " Instance", vertices = sharedMesh.vertices, instanceOwner = this };
                return sharedMesh;
            }
            set { sharedMesh = value; }
        }
    }
}
