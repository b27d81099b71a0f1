/*
 * At Start, turns the assigned waypoints into a 3D Bezier path on the attached PathCreator, closed
 * by default; with no waypoints, the existing path stays unchanged.
 */
using UnityEngine;

namespace PathCreation.Examples {
    // Example of creating a path at runtime from a set of waypoints
	[RequireComponent (typeof (PathCreator))]
	public class GeneratePathExample : MonoBehaviour {

		public bool closedLoop = true;
        public Transform[] waypoints;

        void Start () {
            
            if(waypoints.Length > 0)
            {
                BezierPath bezierPath = new BezierPath(waypoints, closedLoop, PathSpace.xyz);
                GetComponent<PathCreator>().bezierPath = bezierPath;
            }
			

		}
	}

}
