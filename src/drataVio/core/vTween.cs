using System;
using UnityEngine;


namespace drataVio.core
{
    /// <summary>
    /// Catmull-Rom path. The first and last control points only shape the curve; it runs from
    /// controlPoints[1] to controlPoints[Length - 2], so at least four points are needed.
    /// </summary>
    public class vTween : MonoBehaviour {
        public Vector3[] controlPoints;
        public bool showHandles;

        public void PutOnPath(GameObject go, float at)
        {
            if (at < 0 || at > 1)
            {
                throw new ArgumentOutOfRangeException("at", at, "[0, 1]");
            }

            // E.g. 6 points give 3 sections; at = 0.5 gives tSec 1.5, section 1, u 0.5.
            int numSections = controlPoints.Length - 3;
            float tSec = numSections * at;
            // At or near at = 1 this snaps to the end point, avoiding a section index equal to
            // numSections.
            if (numSections - tSec <= Mathf.Epsilon)
            {
                go.transform.localPosition = controlPoints[numSections + 1];
                return;
            }

            int currPt = (int)tSec;
            float u = tSec - currPt;

            // Leaves the position unchanged rather than reading past the array.
            if (currPt >= numSections)
            {
                return;
            }

            go.transform.localPosition = OneCR(u, controlPoints[currPt], controlPoints[currPt + 1], controlPoints[currPt + 2], controlPoints[currPt + 3]);
        }

        /// <summary>
        /// Catmull-Rom with 0.5 tension: t = 0 yields p1 and t = 1 yields p2.
        /// </summary>
        private static Vector3 OneCR(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
        {
            //The coefficients of the cubic polynomial (except the 0.5f * which I added later for performance)
            Vector3 a = 2f * p1;
            Vector3 b = p2 - p0;
            Vector3 c = 2f * p0 - 5f * p1 + 4f * p2 - p3;
            Vector3 d = -p0 + 3f * (p1 - p2) + p3;


            //The cubic polynomial: a + b * t + c * t^2 + d * t^3
            Vector3 pos = 0.5f * (a + t * (b + t * (c + t * d)));

            return pos;
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.white;
            // One segment per pair of interior points, Length - 3 in all, matching PutOnPath's
            // sections.
            for (int i = 1; i < controlPoints.Length - 2; i++)
            {
                //Cache the positions
                Vector3 p0 = controlPoints[i - 1];
                Vector3 p1 = controlPoints[i];
                Vector3 p2 = controlPoints[i + 1];
                Vector3 p3 = controlPoints[i + 2];

                Vector3 previous = p1;

                Gizmos.DrawCube(previous, 0.05f * Vector3.one);

                // The float step can drift, so the loop stops below 1 and the line to p2 closes
                // the segment.
                for (float t = 0.1f; t < 1f; t += 0.1f)
                {
                    //Find the coordinates between the end points with a Catmull-Rom spline
                    Vector3 newPos = OneCR(t, p0, p1, p2, p3);
                    Gizmos.DrawLine(previous, newPos);

                    //Save this pos so we can draw the next line segment
                    previous = newPos;
                }

                Gizmos.DrawLine(previous, p2);
            }

            // Marks the path's end point; each segment's start was marked above.
            Gizmos.DrawCube(controlPoints[controlPoints.Length - 2], 0.05f * Vector3.one);
        }
    }
}
