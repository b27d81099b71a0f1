/*
 * Builds an open Bezier path from the waypoints half a second after Start, so waypoints assigned
 * by other scripts during their Start are used; with none, the path is left alone.
 */
using UnityEngine;

namespace PathCreation.Examples {
    [RequireComponent(typeof(PathCreator))]
    public class GeneratePathExampleSkyDash : MonoBehaviour
    {
        public bool closedLoop = false;
        public Transform[] waypoints;

        void Start()
        {
            Invoke(nameof(PathSet), 0.5f);
        }

        public void PathSet()
        {
            if (waypoints.Length > 0)
            {
                BezierPath bezierPath = new BezierPath(waypoints, closedLoop, PathSpace.xyz);
                GetComponent<PathCreator>().bezierPath = bezierPath;
            }
        }
    }
}
