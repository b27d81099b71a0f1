/*
 * Builds a flat road of roadWidth to each side of the path: the mesh components and the road
 * material go on this object, then a pair of vertices every step along the path, joined by two
 * triangles to the next pair.
 */
using UnityEngine;

namespace PathCreation.Examples {
    public class RoadMeshCreator : PathSceneTool {

        public float roadWidth = .4f;
        public Material roadMaterial;
        const float spacing = 1;

        MeshFilter meshFilter;
        MeshRenderer meshRenderer;

        protected override void PathUpdated () {
            // Components are assigned first because AssignMaterials writes to meshRenderer and
            // CreateRoadMesh writes to meshFilter.sharedMesh. With no pathCreator, nothing is
            // built.
            if (pathCreator != null) {
                AssignMeshComponents ();
                AssignMaterials ();
                CreateRoadMesh ();
            }
        }

        public void AssignMeshComponents () {
            meshFilter = GetComponent<MeshFilter> ();
            if (meshFilter == null) {
                meshFilter = gameObject.AddComponent<MeshFilter> ();
            }
            meshRenderer = GetComponent<MeshRenderer> ();
            if (meshRenderer == null) {
                meshRenderer = gameObject.AddComponent<MeshRenderer> ();
            }
            // An existing mesh is reused, so each path update overwrites the same mesh rather than
            // making another.
            if (meshFilter.sharedMesh == null) {
                meshFilter.sharedMesh = new Mesh ();
            }
        }

        public void AssignMaterials () {
            if (roadMaterial != null) {
                meshRenderer.sharedMaterial = roadMaterial;
            }
        }

        public void CreateRoadMesh () {
            // The step count is the length divided by spacing, truncated, with a minimum of 1. A
            // path 25.7 long gives 25 steps, 52 vertices and 150 triangle indices; a path shorter
            // than 1 still gets a single step.
            int steps = (int) Mathf.Max (1, path.length / spacing);
            Vector3[] verts = new Vector3[(steps + 1) * 2];
            int[] tris = new int[steps * 6];

            for (int i = 0; i <= steps; i++) {
                float dst = path.length * i / steps;
                // Stop keeps the last sample, which lies at exactly the path length, from wrapping
                // back to the start.
                Vector3 point = path.GetPointAtDistance (dst, EndOfPathInstruction.Stop);
                Vector3 right = path.GetRotationAtDistance (dst, EndOfPathInstruction.Stop) * Vector3.right;
                // Even indices hold the left edge and odd indices the right, so the road is twice
                // roadWidth wide.
                verts[i * 2] = point - right * roadWidth;
                verts[i * 2 + 1] = point + right * roadWidth;

                if (i < steps) {
                    int v = i * 2;
                    int[] quad = { v, v + 2, v + 1, v + 1, v + 2, v + 3 };
                    quad.CopyTo (tris, i * 6);
                }
            }

            // Vertices are assigned before triangles because Unity rejects triangle indices beyond
            // the current vertex count.
            meshFilter.sharedMesh.vertices = verts;
            meshFilter.sharedMesh.triangles = tris;
        }
    }
}
