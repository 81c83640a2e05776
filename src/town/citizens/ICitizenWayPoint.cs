/*
 * Waypoint graph that citizens walk: each point gives its position and picks the next point from
 * its active successors. A citizen coming straight from a spawn point is not sent to a despawner.
 * With several choices the next point is drawn at random but never the point just left; with none
 * the citizen goes back where it came from.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace town.citizens {
    public abstract class ICitizenWayPoint : MonoBehaviour {
        public abstract ICitizenWayPoint GetNext(ICitizenWayPoint prev);
        public abstract Vector3 Position { get; }
    }
    
    public abstract class ACitizenWayPoint : ICitizenWayPoint {
        public ICitizenWayPoint[] nextWayPoints;

        public override ICitizenWayPoint GetNext(ICitizenWayPoint previousWayPoint) {
            List<ICitizenWayPoint> activeWaypoints = nextWayPoints.Where (
                wp => {
                    // Despawners are excluded only right after a spawn point; if that spawn leads
                    // to at most one configured successor, an error naming it is logged.
                    bool result = previousWayPoint != null
                        && previousWayPoint is CitizenSpawnPoint
                        && wp is CitizenDespawner;
                    if (result && nextWayPoints.Length <= 1) {
                        Debug.LogError("There is no way away from this building: " + previousWayPoint.name);
                    }
                    return wp.gameObject.activeSelf && !result;
                }
                ).ToList();
            switch (activeWaypoints.Count) {
                case 0:
                    // With no reachable successor the citizen goes back the way it came, which is
                    // null when there was no previous point.
                    return previousWayPoint;
                case 1:
                    return activeWaypoints[0];
                default:
                    // The previous point is avoided only if it is among the choices; otherwise
                    // IndexOf gives -1 and any index is accepted.
                    int activeIndex = previousWayPoint != null
                        ? activeWaypoints.IndexOf (previousWayPoint)
                        : -1;
                    int index;
                    // With two or more choices at least one index differs from activeIndex, so the
                    // loop ends.
                    do {
                        index = Random.Range (0, activeWaypoints.Count);
                    } while (index == activeIndex);
                    return activeWaypoints [index];
            }
        }

        public override Vector3 Position => transform.position;
    }

}
