/*
 * Replacement for the path core of the Path Creator asset: a smooth cubic Bezier spline through
 * anchor points, sampled into a vertex path that lies in world space through its creator's
 * transform.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathCreation
{
    public enum PathSpace { xyz, xy, xz }

    public enum EndOfPathInstruction { Loop, Reverse, Stop }

    public class BezierPath
    {
        readonly Vector3[] anchors;
        readonly bool isClosed;

        public BezierPath(IEnumerable<Transform> points, bool isClosed = false, PathSpace space = PathSpace.xyz)
            : this(points.Select(p => p.position), isClosed, space)
        {
        }

        internal BezierPath(IEnumerable<Vector3> points, bool isClosed, PathSpace space)
        {
            anchors = points.Select(p => space == PathSpace.xy ? new Vector3(p.x, p.y, 0) : space == PathSpace.xz ? new Vector3(p.x, 0, p.z) : p).ToArray();
            this.isClosed = isClosed;
        }

        internal int NumSegments => isClosed ? anchors.Length : anchors.Length - 1;

        // Control points lie a third of the segment from each anchor, along the line between its neighbours.
        internal Vector3 Evaluate(int segment, float t)
        {
            Vector3 a = Anchor(segment), b = Anchor(segment + 1);
            float third = Vector3.Distance(a, b) / 3;
            Vector3 c1 = a + Tangent(segment) * third, c2 = b - Tangent(segment + 1) * third;
            float u = 1 - t;
            return a * (u * u * u) + c1 * (3 * u * u * t) + c2 * (3 * u * t * t) + b * (t * t * t);
        }

        Vector3 Anchor(int i)
        {
            int n = anchors.Length;
            return anchors[isClosed ? (i % n + n) % n : System.Math.Clamp(i, 0, n - 1)];
        }

        Vector3 Tangent(int i) => (Anchor(i + 1) - Anchor(i - 1)).normalized;
    }

    public class VertexPath
    {
        const int stepsPerSegment = 40;
        readonly List<Vector3> points = new List<Vector3>();
        readonly List<float> distances = new List<float>();
        readonly Transform transform;

        internal VertexPath(BezierPath bezierPath, Transform transform)
        {
            this.transform = transform;
            points.Add(bezierPath.Evaluate(0, 0));
            distances.Add(0);
            for (int segment = 0; segment < bezierPath.NumSegments; segment++)
            {
                for (int step = 1; step <= stepsPerSegment; step++)
                {
                    Vector3 point = bezierPath.Evaluate(segment, step / (float)stepsPerSegment);
                    distances.Add(distances[distances.Count - 1] + Vector3.Distance(points[points.Count - 1], point));
                    points.Add(point);
                }
            }
        }

        public float length => distances[distances.Count - 1];

        public Vector3 GetPointAtDistance(float dst, EndOfPathInstruction endOfPathInstruction = EndOfPathInstruction.Loop)
        {
            int i = Locate(dst, endOfPathInstruction, out float t);
            Vector3 local = i + 1 < points.Count ? Vector3.LerpUnclamped(points[i], points[i + 1], t) : points[i];
            return transform.position + transform.rotation * local;
        }

        // Faces along the path, with world up.
        public Quaternion GetRotationAtDistance(float dst, EndOfPathInstruction endOfPathInstruction = EndOfPathInstruction.Loop)
        {
            int i = Locate(dst, endOfPathInstruction, out _);
            Vector3 direction = i + 1 < points.Count ? points[i + 1] - points[i] : Vector3.forward;
            return Quaternion.LookRotation(transform.rotation * direction, Vector3.up);
        }

        public float GetClosestDistanceAlongPath(Vector3 worldPoint)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (worldPoint - transform.position);
            float closest = float.MaxValue, result = 0;
            for (int i = 0; i + 1 < points.Count; i++)
            {
                Vector3 segment = points[i + 1] - points[i];
                float t = segment.sqrMagnitude > 0 ? System.Math.Clamp(Vector3.Dot(p - points[i], segment) / segment.sqrMagnitude, 0, 1) : 0;
                float d = (points[i] + segment * t - p).sqrMagnitude;
                if (d < closest)
                {
                    closest = d;
                    result = distances[i] + (distances[i + 1] - distances[i]) * t;
                }
            }
            return result;
        }

        // The sample before the distance, after the end instruction, and how far it lies towards the next.
        int Locate(float dst, EndOfPathInstruction endOfPathInstruction, out float t)
        {
            float len = length;
            if (len <= 0)
            {
                t = 0;
                return 0;
            }
            switch (endOfPathInstruction)
            {
                case EndOfPathInstruction.Loop:
                    dst = (dst % len + len) % len;
                    break;
                case EndOfPathInstruction.Reverse:
                    dst = (dst % (2 * len) + 2 * len) % (2 * len);
                    dst = dst > len ? 2 * len - dst : dst;
                    break;
                default:
                    dst = System.Math.Clamp(dst, 0, len);
                    break;
            }
            int i = distances.BinarySearch(dst);
            i = System.Math.Clamp(i < 0 ? ~i - 1 : i, 0, points.Count - 2);
            float span = distances[i + 1] - distances[i];
            t = span > 0 ? (dst - distances[i]) / span : 0;
            return i;
        }
    }

    public class PathCreator : MonoBehaviour
    {
        public event System.Action pathUpdated;

        [SerializeField] BezierPath bezier;
        VertexPath vertexPath;

        // A new path component has a short default path along Z from its object.
        public BezierPath bezierPath
        {
            get => bezier ??= new BezierPath(new[] { Vector3.zero, new Vector3(0, 0, 5), new Vector3(0, 0, 10) }, false, PathSpace.xyz);
            set
            {
                bezier = value;
                vertexPath = null;
                pathUpdated?.Invoke();
            }
        }

        public VertexPath path => vertexPath ??= new VertexPath(bezierPath, transform);
    }
}
