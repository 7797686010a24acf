// Stand-in for UnityEngine's renderers, materials, shaders, textures, sprites and meshes: they keep what the game sets; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1 }
    public enum AmbientMode { Skybox = 0, Flat = 3 }
}

namespace UnityEngine
{
    public class Texture : Object { }

    public class Sprite : Object { }

    // Keeps the colours and numbers set on it by property name.
    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, float> floats = new Dictionary<string, float>();

        // The renderer that made this material as its own copy (see Renderer.materials).
        internal Renderer instanceOwner;

        public Texture mainTexture;

        // A blank material, as the host's scenes hold one.
        public Material() { }

        // A copy with its own property values.
        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
        }

        public void SetColor(string name, Color value) { colors[name] = value; }

        // An unset colour reads (0,0,0,0), except "_Color", which starts white.
        public Color GetColor(string name)
        {
            Color c;
            if (colors.TryGetValue(name, out c)) return c;
            return name == "_Color" ? Color.white : new Color(0f, 0f, 0f, 0f);
        }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetInt(string name, int value) { floats[name] = value; }
    }

    public class Renderer : Component
    {
        Material[] shared = new Material[0];

        public bool enabled = true;
        internal override bool IsEnabled { get { return enabled; } }

        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
        public bool receiveShadows = true;

        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set { shared = value == null ? new Material[0] : (Material[])value.Clone(); }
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
                    shared[i] = new Material(m) { name = m.name + " (Instance)", instanceOwner = this };
                }
                return (Material[])shared.Clone();
            }
            set { sharedMaterials = value; }
        }

        // Whether some enabled camera has this renderer's position in view, while the renderer is
        // enabled on an active object.
        public bool isVisible
        {
            get
            {
                if (!enabled || gameObject == null || !gameObject.activeInHierarchy) return false;
                foreach (Camera camera in Camera.allCameras)
                    if (camera.Sees(transform.position)) return true;
                return false;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        Dictionary<int, float> blendShapeWeights = new Dictionary<int, float>();

        public void SetBlendShapeWeight(int index, float value) { blendShapeWeights[index] = value; }
    }

    public class SpriteRenderer : Renderer { }

    public struct CombineInstance
    {
        public Mesh mesh;
        public int subMeshIndex;
        public Matrix4x4 transform;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];

        // Meshes made at run time are readable.
        public bool isReadable { get; private set; } = true;

        public int vertexCount { get { return vertices == null ? 0 : vertices.Length; } }

        public int subMeshCount { get; private set; } = 1;

        // Takes the vertices of every instance, moved by its matrix when useMatrices is set (whole:
        // meshes keep no triangles here, so subMeshIndex picks nothing); one submesh in all when
        // merged, else one an instance.
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true)
        {
            subMeshCount = mergeSubMeshes ? 1 : combine.Length;
            List<Vector3> all = new List<Vector3>();
            foreach (CombineInstance ci in combine)
            {
                if (ci.mesh == null || ci.mesh.vertices == null) continue;
                foreach (Vector3 v in ci.mesh.vertices) all.Add(useMatrices ? ci.transform.MultiplyPoint3x4(v) : v);
            }
            vertices = all.ToArray();
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }
}
