// Stand-in for Unity's renderers and meshes (Renderer, MeshRenderer, SkinnedMeshRenderer, SpriteRenderer,
// LineRenderer, Mesh, MeshFilter, CombineInstance), Terrain, Gizmos, Graphics and ScreenCapture. Holds only
// what src calls. Plain: nothing is drawn or captured; components keep what is set and answer with defaults.
// Meshes keep only their UVs and submesh count (combined and baked as such).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material m_Material;
        bool m_Own;

        public bool enabled { get; set; } = true;
        /// <summary>
        /// These bounds have zero size and sit at the transform position, while Unity gives the
        /// world-space box that encloses what the renderer draws.
        /// </summary>
        public Bounds bounds => new Bounds { center = transform.position };
        public Material sharedMaterial { get => m_Material; set { m_Material = value; m_Own = false; } }

        // As Unity: the first read makes this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!m_Own)
                {
                    m_Material = m_Material != null ? Instantiate(m_Material) : new Material((Shader)null);
                    m_Own = true;
                }
                return m_Material;
            }
            set { m_Material = value; m_Own = true; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];

        public void BakeMesh(Mesh mesh)
        {
            if (mesh == null || sharedMesh == null) return;
            mesh.uv = (Vector2[])sharedMesh.uv.Clone();
            mesh.subMeshCount = sharedMesh.subMeshCount;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[2];

        public int positionCount
        {
            get => m_Positions.Length;
            set => System.Array.Resize(ref m_Positions, System.Math.Max(0, value));
        }

        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
        public Vector3 GetPosition(int index) => m_Positions[index];
    }

    public sealed class Mesh : Object
    {
        Vector2[] m_Uv = new Vector2[0];
        public Vector2[] uv { get => m_Uv; set => m_Uv = value ?? new Vector2[0]; }
        public int subMeshCount { get; set; } = 1;

        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            var uvs = new List<Vector2>();
            int subs = 0;
            foreach (var ci in combine)
            {
                if (ci.mesh == null) continue;
                uvs.AddRange(ci.mesh.uv);
                subs += ci.mesh.subMeshCount;
            }
            uv = uvs.ToArray();
            subMeshCount = mergeSubMeshes ? 1 : System.Math.Max(1, subs);
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public sealed class MeshFilter : Component
    {
        Mesh m_Mesh;
        public Mesh mesh { get => m_Mesh ??= new Mesh(); set => m_Mesh = value; }
    }

    public sealed class Terrain : Behaviour
    {
        public float detailObjectDensity { get; set; } = 1f;
        public float detailObjectDistance { get; set; } = 80f;
        public float treeDistance { get; set; } = 5000f;
        public float treeBillboardDistance { get; set; } = 50f;
    }

    public sealed class Gizmos
    {
        public static Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawIcon(Vector3 center, string name) { }
    }

    public sealed class Graphics
    {
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) { }
    }

    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename) { }
    }
}
