// Stand-in for Grasshopper (Grasshopper.DataTree<T>, the plain-value tree), written from the project's calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Data;

namespace Grasshopper
{
    /// <summary>The untyped view of a DataTree that IGH_DataAccess.SetDataTree reads.</summary>
    public interface IGH_DataTree
    {
        IList<GH_Path> Paths { get; }
        IList Branch(GH_Path path);
    }

    /// <summary>A tree of plain values: branches of T kept in path order.</summary>
    public class DataTree<T> : IGH_DataTree
    {
        private readonly SortedList<GH_Path, List<T>> _branches = new SortedList<GH_Path, List<T>>();

        public DataTree() { }

        public IList<GH_Path> Paths => _branches.Keys;
        public int BranchCount => _branches.Count;
        public bool PathExists(GH_Path path) => _branches.ContainsKey(path);
        public int DataCount => _branches.Values.Sum(b => b.Count);

        private List<T> EnsurePath(GH_Path path)
        {
            if (!_branches.TryGetValue(path, out var branch))
            {
                branch = new List<T>();
                _branches.Add(path, branch);
            }
            return branch;
        }

        /// <summary>Adds to the branch {0}.</summary>
        public void Add(T data) => Add(data, new GH_Path(0));

        public void Add(T data, GH_Path path) => EnsurePath(path).Add(data);

        public void AddRange(IEnumerable<T> data, GH_Path path) => EnsurePath(path).AddRange(data);

        public void Clear() => _branches.Clear();

        /// <summary>The branch at an index.</summary>
        public List<T> Branch(int index) => _branches.Values[index];

        /// <summary>The branch at a path, or null when there is none.</summary>
        public List<T> Branch(GH_Path path) => _branches.TryGetValue(path, out var b) ? b : null;

        public List<T> Branch(params int[] path) => Branch(new GH_Path(path));

        IList IGH_DataTree.Branch(GH_Path path) => Branch(path);

        public T this[GH_Path path, int index]
        {
            get => _branches[path][index];
            set => _branches[path][index] = value;
        }

        public override string ToString() => $"Tree (Branches={BranchCount} Items={DataCount})";
    }
}
