/*
 * A terminal waypoint. GetNext always returns null, so routing stops here, and the required box
 * collider is the trigger CitizenController fades out on. The gizmo shows that box one unit up.
 */
using UnityEngine;

namespace town.citizens
{
    [RequireComponent(typeof(BoxCollider))]
    public class CitizenDespawner : ICitizenWayPoint
    {
        private void OnDrawGizmos()
        {
            var boxCollider = GetComponent<BoxCollider>();
            Gizmos.matrix = transform.localToWorldMatrix;
            Gizmos.color = models.BraretiaColor.RED;
            Gizmos.DrawWireCube(Vector3.up, boxCollider.size);
            Gizmos.color = models.BraretiaColor.RED_A32;
            Gizmos.DrawCube(Vector3.up, boxCollider.size);
        }

        public override Vector3 Position => transform.position;

        public override ICitizenWayPoint GetNext(ICitizenWayPoint prev)
        {
            return null;
        }
    }
}
