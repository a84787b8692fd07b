// Stand-in for Grasshopper (Grasshopper.Kernel.Data: GH_Path, GH_Structure<T>), written from the project's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Data
{
    /// <summary>The address of a branch in a data tree, e.g. {0;2}. Compared and sorted by value.</summary>
    public sealed class GH_Path : IComparable<GH_Path>, IEquatable<GH_Path>
    {
        private readonly int[] _indices;

        public GH_Path(params int[] indices)
        {
            _indices = indices == null || indices.Length == 0 ? new[] { 0 } : (int[])indices.Clone();
        }


        public int Length => _indices.Length;
        public int this[int index] => _indices[index];

        public GH_Path AppendElement(int element) => new GH_Path(_indices.Concat(new[] { element }).ToArray());

        internal GH_Path Append(GH_Path tail) => new GH_Path(_indices.Concat(tail._indices).ToArray());

        internal GH_Path Skip(int count) => new GH_Path(_indices.Skip(count).ToArray());

        public int CompareTo(GH_Path other)
        {
            for (int i = 0; i < Math.Min(_indices.Length, other._indices.Length); i++)
            {
                int c = _indices[i].CompareTo(other._indices[i]);
                if (c != 0) return c;
            }
            return _indices.Length.CompareTo(other._indices.Length);
        }

        public bool Equals(GH_Path other) => !(other is null) && _indices.SequenceEqual(other._indices);
        public override bool Equals(object obj) => Equals(obj as GH_Path);
        public override int GetHashCode() => _indices.Aggregate(17, (h, i) => h * 31 + i);
        public override string ToString() => "{" + string.Join(";", _indices) + "}";
    }

    /// <summary>The untyped view of a tree of goo that parameters keep as their data.</summary>
    public interface IGH_Structure
    {
        IList<GH_Path> Paths { get; }
        int PathCount { get; }
        int DataCount { get; }
        IList get_Branch(int index);
        IList get_Branch(GH_Path path);
        IEnumerable<IGH_Goo> AllData(bool skipNulls);
    }

    /// <summary>A tree of goo: branches kept in path order.</summary>
    public class GH_Structure<T> : IGH_Structure where T : IGH_Goo
    {
        /// <summary>
        /// Only branch storage, appending and lookup are imitated here. Grasshopper's GH_Structure
        /// also offers Flatten, Graft and Simplify, none of which exist in this stub.
        /// </summary>
        private readonly SortedList<GH_Path, List<T>> _branches = new SortedList<GH_Path, List<T>>();

        public GH_Structure() { }

        public IList<GH_Path> Paths => _branches.Keys;
        public IList<List<T>> Branches => _branches.Values;
        public int PathCount => _branches.Count;
        public int DataCount => _branches.Values.Sum(b => b.Count);

        /// <summary>The branch at an index (Grasshopper's VB indexed property DataList).</summary>
        public List<T> get_DataList(int index) => _branches.Values[index];

        public List<T> EnsurePath(GH_Path path)
        {
            if (!_branches.TryGetValue(path, out var branch))
            {
                branch = new List<T>();
                _branches.Add(path, branch);
            }
            return branch;
        }

        public void Append(T data, GH_Path path) => EnsurePath(path).Add(data);

        public void AppendRange(IEnumerable<T> data, GH_Path path) => EnsurePath(path).AddRange(data);

        public void Clear() => _branches.Clear();

        public IList get_Branch(int index) => _branches.Values[index];
        public IList get_Branch(GH_Path path) => _branches.TryGetValue(path, out var b) ? b : null;

        public IEnumerable<IGH_Goo> AllData(bool skipNulls) =>
            _branches.Values.SelectMany(b => b).Cast<IGH_Goo>().Where(g => !skipNulls || g != null);

        public override string ToString() => $"Tree (PathCount={PathCount} DataCount={DataCount})";
    }
}
