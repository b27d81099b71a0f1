/*
 * Fills the holder with prefab copies spaced evenly along the path, rebuilding them whenever the
 * path changes.
 */
using UnityEngine;

namespace PathCreation.Examples {
    // Instantiates a prefab at a set spacing along the path, rotated to match the path direction.
    [ExecuteInEditMode]
    public class PathPlacer : PathSceneTool {

        public GameObject prefab;
        public GameObject holder;
        public float spacing = 3;
        const float minSpacing = .1f;

        void Generate () {
            if (pathCreator != null && prefab != null && holder != null) {
                DestroyObjects ();

                VertexPath path = pathCreator.path;

                // Clamped so a zero or negative spacing cannot make the loop run forever.
                spacing = Mathf.Max(minSpacing, spacing);
                float dst = 0;

                // Placements start at distance 0 and stop before the end: length 10 with spacing 3
                // gives copies at 0, 3, 6 and 9.
                while (dst < path.length) {
                    Vector3 point = path.GetPointAtDistance (dst);
                    Quaternion rot = path.GetRotationAtDistance (dst);
                    Instantiate (prefab, point, rot, holder.transform);
                    dst += spacing;
                }
            }
        }

        void DestroyObjects () {
            int numChildren = holder.transform.childCount;
            // Walks from the last child down so each removal leaves the indices still to visit
            // unchanged.
            for (int i = numChildren - 1; i >= 0; i--) {
                DestroyImmediate (holder.transform.GetChild (i).gameObject, false);
            }
        }

        protected override void PathUpdated () {
            if (pathCreator != null) {
                Generate ();
            }
        }
    }
}
