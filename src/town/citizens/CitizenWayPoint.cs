/*
 * An ordinary citizen waypoint. Its own code holds a walkChance value, default 1, and draws editor
 * gizmos: a small sphere and a link to each next waypoint, white when selected.
 */
using UnityEngine;

namespace town.citizens
{
    public class CitizenWayPoint : ACitizenWayPoint
    {
        public float walkChance = 1f;

        private void OnDrawGizmos()
        {
            Gizmos.color = models.BraretiaColor.BLUE_A64;
            Gizmos.DrawSphere(transform.position + Vector3.up, 0.25f);

            foreach (var wayPoint in nextWayPoints)
            {
                // Red marks links into a despawner, where a citizen's route ends; all other links
                // are blue.
                Gizmos.color = wayPoint is CitizenDespawner ? models.BraretiaColor.RED_A64 : models.BraretiaColor.BLUE_A64;
                Gizmos.DrawLine(transform.position + Vector3.up, wayPoint.Position + Vector3.up);
            }
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = models.BraretiaColor.BLUE;
            Gizmos.DrawSphere(transform.position + Vector3.up, 0.25f);

            foreach (var wayPoint in nextWayPoints)
            {
                Gizmos.color = models.BraretiaColor.WHITE;
                Gizmos.DrawLine(transform.position + Vector3.up, wayPoint.Position + Vector3.up);
            }
        }
    }
}
