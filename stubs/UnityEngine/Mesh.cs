// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // Vertices and the triangles of each sub mesh; a blank placeholder has none.
    public class Mesh : Object
    {
        private Vector3[] _vertices = new Vector3[0];
        private int[][] _subMeshes = new int[0][];

        public Rendering.IndexFormat indexFormat { get; set; }

        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes)
        {
            var vertices = new List<Vector3>();
            var subMeshes = new List<int[]>();
            foreach (var part in combine.Where(c => c.mesh != null))
            {
                var m = part.transform;
                int offset = vertices.Count;
                vertices.AddRange(part.mesh._vertices.Select(v => new Vector3(
                    m.m00 * v.x + m.m01 * v.y + m.m02 * v.z + m.m03,
                    m.m10 * v.x + m.m11 * v.y + m.m12 * v.z + m.m13,
                    m.m20 * v.x + m.m21 * v.y + m.m22 * v.z + m.m23)));
                // Joins all of a part's sub meshes; Unity takes only its subMeshIndex.
                subMeshes.Add(part.mesh._subMeshes.SelectMany(t => t).Select(i => i + offset).ToArray());
            }
            _vertices = vertices.ToArray();
            _subMeshes = mergeSubMeshes ? new[] { subMeshes.SelectMany(t => t).ToArray() } : subMeshes.ToArray();
        }
    }
}
