// Stand-in for Unity's engine: Renderer, MeshRenderer, MeshFilter, Mesh, LineRenderer and TextMesh (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        List<Material> instances = new List<Material>();
        public bool enabled = true;

        // A copy owns none of the copies made for the original.
        internal override Object EngineClone()
        {
            Renderer copy = (Renderer)base.EngineClone();
            copy.instances = new List<Material>();
            return copy;
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set { shared = (Material[])value.Clone(); }
        }

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set
            {
                if (shared.Length == 0)
                    shared = new Material[1];
                shared[0] = value;
            }
        }

        // As Unity: the first use gives this renderer its own copies of its materials.
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < shared.Length; i++)
                    if (shared[i] != null && !instances.Contains(shared[i]))
                    {
                        Material copy = new Material(shared[i]);
                        copy.name = shared[i].name + " (Instance)";
                        instances.Add(copy);
                        shared[i] = copy;
                    }
                return sharedMaterials;
            }
        }

        public Material material
        {
            get { return shared.Length > 0 ? materials[0] : null; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    /// <summary>
    /// Keeps no vertices or triangles, unlike Unity's Mesh.
    /// </summary>
    public class Mesh : Object
    {
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get { return positions.Length; }
            set { System.Array.Resize(ref positions, value); }
        }

        public void SetVertexCount(int count)
        {
            positionCount = count;
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }

    public class TextMesh : Component
    {
        public string text;
    }
}
