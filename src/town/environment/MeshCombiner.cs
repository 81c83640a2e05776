/*
 * Combine works in two passes. First the children's meshes are grouped by their renderer's shared
 * material and each group is merged into one mesh. Then these meshes become sub meshes of one
 * mesh, so the i-th material matches the i-th sub mesh.
 */
using System.Linq;
using UnityEngine;

namespace town.environment
{
    // Merges the meshes of its active children into one mesh of its own, one sub mesh per material, and hides theirs
    public class MeshCombiner : MonoBehaviour
    {
        public void Combine()
        {
            // This object's own filter, filters without a mesh and filters without a renderer are
            // left out.
            var filters = GetComponentsInChildren<MeshFilter>()
                .Where(f => f.transform != transform && f.sharedMesh != null && f.GetComponent<MeshRenderer>())
                .ToArray();
            // Each child is moved into this object's local space, so the merged mesh draws where
            // the children did.
            var toLocal = transform.worldToLocalMatrix;

            var groups = filters.GroupBy(f => f.GetComponent<MeshRenderer>().sharedMaterial).ToArray();
            var subMeshes = new CombineInstance[groups.Length];
            for (var i = 0; i < groups.Length; i++)
            {
                var parts = groups[i].Select(f => new CombineInstance
                {
                    mesh = f.sharedMesh,
                    transform = toLocal * f.transform.localToWorldMatrix
                }).ToArray();
                // UInt32 indices lift the limit of 65535 vertices that the default 16-bit index
                // format sets.
                var subMesh = new Mesh { indexFormat = UnityEngine.Rendering.IndexFormat.UInt32 };
                subMesh.CombineMeshes(parts, true);
                subMeshes[i] = new CombineInstance { mesh = subMesh, transform = Matrix4x4.identity };
            }

            var mesh = new Mesh { indexFormat = UnityEngine.Rendering.IndexFormat.UInt32 };
            // Passing false keeps one sub mesh per material group rather than merging them.
            mesh.CombineMeshes(subMeshes, false);

            var filter = GetComponent<MeshFilter>();
            if (!filter) filter = gameObject.AddComponent<MeshFilter>();
            var meshRenderer = GetComponent<MeshRenderer>();
            if (!meshRenderer) meshRenderer = gameObject.AddComponent<MeshRenderer>();

            filter.sharedMesh = mesh;
            meshRenderer.sharedMaterials = groups.Select(g => g.Key).ToArray();
            foreach (var f in filters)
            {
                f.GetComponent<MeshRenderer>().enabled = false;
            }
        }
    }
}
