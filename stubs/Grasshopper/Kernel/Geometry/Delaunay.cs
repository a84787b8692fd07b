// Stand-in for Grasshopper (Grasshopper.Kernel.Geometry and .Delaunay: 2-D nodes and their Delaunay triangulation), written from the project's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Geometry
{
    /// <summary>A point in the plane.</summary>
    public class Node2
    {
        public Node2(double x, double y) { this.x = x; this.y = y; }
        public double x;
        public double y;
    }

    /// <summary>A list of 2-D nodes (the X and Y of the points given).</summary>
    public class Node2List : List<Node2>
    {
        public Node2List(IEnumerable<Point3d> points) : base(points.Select(p => new Node2(p.X, p.Y))) { }
    }
}

namespace Grasshopper.Kernel.Geometry.Delaunay
{
    /// <summary>A triangle of the triangulation: the indices of its three nodes, counter-clockwise.</summary>
    public struct Face
    {
        public Face(int a, int b, int c) { A = a; B = b; C = c; }
        public int A;
        public int B;
        public int C;
    }

    public static class Solver
    {
        /// <summary>
        /// The Delaunay triangulation of the nodes (Bowyer-Watson): triangles covering their convex hull, no node
        /// inside any triangle's circumcircle. jitter (a random shift against degenerate input) is not applied.
        /// </summary>
        public static List<Face> Solve_Faces(Node2List nodes, double jitter)
        {
            int n = nodes.Count;
            var faces = new List<Face>();
            if (n < 3) return faces;

            var xs = nodes.Select(p => p.x).Concat(new double[3]).ToArray();
            var ys = nodes.Select(p => p.y).Concat(new double[3]).ToArray();
            double minX = xs.Take(n).Min(), maxX = xs.Take(n).Max(), minY = ys.Take(n).Min(), maxY = ys.Take(n).Max();
            double size = Math.Max(maxX - minX, maxY - minY);
            if (size <= 0) return faces;
            double cx = (minX + maxX) / 2, cy = (minY + maxY) / 2;
            // A triangle far around every node.
            xs[n] = cx - 20 * size; ys[n] = cy - 10 * size;
            xs[n + 1] = cx + 20 * size; ys[n + 1] = cy - 10 * size;
            xs[n + 2] = cx; ys[n + 2] = cy + 20 * size;

            var triangles = new List<int[]> { new[] { n, n + 1, n + 2 } };
            for (int i = 0; i < n; i++)
            {
                var bad = triangles.Where(t => InCircumcircle(xs, ys, t, xs[i], ys[i])).ToList();
                // The hole's boundary: edges of bad triangles not shared by another bad triangle.
                var edges = new List<(int, int)>();
                foreach (var t in bad)
                    for (int e = 0; e < 3; e++)
                    {
                        int a = t[e], b = t[(e + 1) % 3];
                        int shared = edges.FindIndex(x => (x.Item1 == b && x.Item2 == a) || (x.Item1 == a && x.Item2 == b));
                        if (shared >= 0) edges.RemoveAt(shared);
                        else edges.Add((a, b));
                    }
                triangles.RemoveAll(t => bad.Contains(t));
                foreach (var (a, b) in edges) triangles.Add(CounterClockwise(xs, ys, a, b, i));
            }

            foreach (var t in triangles)
                if (t.All(v => v < n) && Math.Abs(Cross(xs, ys, t[0], t[1], t[2])) > 1e-12 * size * size)
                    faces.Add(new Face(t[0], t[1], t[2]));
            return faces;
        }

        private static double Cross(double[] xs, double[] ys, int a, int b, int c) =>
            (xs[b] - xs[a]) * (ys[c] - ys[a]) - (ys[b] - ys[a]) * (xs[c] - xs[a]);

        private static int[] CounterClockwise(double[] xs, double[] ys, int a, int b, int c) =>
            Cross(xs, ys, a, b, c) >= 0 ? new[] { a, b, c } : new[] { a, c, b };

        private static bool InCircumcircle(double[] xs, double[] ys, int[] t, double px, double py)
        {
            int a = t[0], b = t[1], c = t[2];
            if (Cross(xs, ys, a, b, c) < 0) { var s = b; b = c; c = s; }
            double ax = xs[a] - px, ay = ys[a] - py;
            double bx = xs[b] - px, by = ys[b] - py;
            double cx = xs[c] - px, cy = ys[c] - py;
            double det = (ax * ax + ay * ay) * (bx * cy - cx * by)
                       - (bx * bx + by * by) * (ax * cy - cx * ay)
                       + (cx * cx + cy * cy) * (ax * by - bx * ay);
            return det > 0;
        }
    }
}
