/*
 * A waypoint citizens start from. Its own code only draws editor gizmos: a sphere one unit above
 * it and a line to each next waypoint, brighter with white links when selected.
 */
using UnityEngine;

namespace town.citizens
{
    public class CitizenSpawnPoint : ACitizenWayPoint
    {
        private void OnDrawGizmos()
        {
            Gizmos.color = models.BraretiaColor.GREEN_A64;
            Gizmos.DrawSphere(transform.position + Vector3.up, 0.5f);

            foreach (var wayPoint in nextWayPoints)
            {
                Gizmos.color = models.BraretiaColor.GREEN_A64;
                Gizmos.DrawLine(transform.position + Vector3.up, wayPoint.Position + Vector3.up);
            }
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = models.BraretiaColor.GREEN;
            Gizmos.DrawSphere(transform.position + Vector3.up, 0.5f);

            foreach (var wayPoint in nextWayPoints)
            {
                Gizmos.color = models.BraretiaColor.WHITE;
                Gizmos.DrawLine(transform.position + Vector3.up, wayPoint.Position + Vector3.up);
            }
        }
    }
}
