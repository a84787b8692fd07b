// Stand-in for Grasshopper (Grasshopper.Kernel.IGH_DataAccess: reading inputs and writing outputs during a solve, with the item/list iteration), written from the project's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// A component's solve reads its inputs and writes its outputs through this interface.
    /// GH_DataAccess steps through every branch, and every item within each branch, by
    /// NextIteration. Each Get or Set call works on the current combination, so NextIteration must
    /// run once before the first read. Grasshopper's IGH_DataAccess also offers GetDataTree and an
    /// Iteration counter, but this stub only reads items and lists and only writes items, lists and
    /// trees.
    /// </summary>
    public interface IGH_DataAccess
    {
        bool GetData<T>(int index, ref T destination);
        bool GetData<T>(string name, ref T destination);
        bool GetDataList<T>(int index, List<T> list);
        bool GetDataList<T>(string name, List<T> list);
        bool SetData(int paramIndex, object data);
        bool SetDataList(int paramIndex, IEnumerable data);
        bool SetDataTree(int paramIndex, IGH_DataTree tree);
        bool SetDataTree(int paramIndex, IGH_Structure tree);
    }

    /// <summary>
    /// One solve's view of a component's data. Branches of the inputs are matched by index and items within a
    /// branch by index, the shorter lists repeating their last element (Grasshopper's longest-list matching).
    /// </summary>
    internal sealed class GH_DataAccess : IGH_DataAccess
    {
        private readonly GH_Component _owner;
        private readonly int _branchCount;
        private int _branch = 0;
        private int _item = -1;
        private int _itemCount = 0;
        private bool _started;

        internal GH_DataAccess(GH_Component owner)
        {
            _owner = owner;
            var iterating = owner.Params.Input.Where(p => p.Access != GH_ParamAccess.tree).ToList();
            _branchCount = Math.Max(1, iterating.Count == 0 ? 1 : iterating.Max(p => p.VolatileData.PathCount));
        }

        /// <summary>Moves to the next item combination; false when all have been solved.</summary>
        internal bool NextIteration()
        {
            if (!_started)
            {
                _started = true;
                _branch = 0;
                _item = 0;
                _itemCount = ItemCount(_branch);
            }
            else if (++_item >= _itemCount)
            {
                if (++_branch >= _branchCount) return false;
                _item = 0;
                _itemCount = ItemCount(_branch);
            }
            return true;
        }

        private int ItemCount(int branch)
        {
            var items = _owner.Params.Input.Where(p => p.Access == GH_ParamAccess.item).Select(p => Branch(p, branch)?.Count ?? 0).ToList();
            return Math.Max(1, items.Count == 0 ? 1 : items.Max());
        }

        private static IList Branch(IGH_Param p, int branch)
        {
            var data = p.VolatileData;
            if (data.PathCount == 0) return null;
            return data.get_Branch(Math.Min(branch, data.PathCount - 1));
        }

        private int Index(string name)
        {
            var inputs = _owner.Params.Input;
            int i = inputs.FindIndex(p => p.Name == name);
            return i >= 0 ? i : inputs.FindIndex(p => p.NickName == name);
        }

        /// <summary>The goo the current iteration gives for an input, or null.</summary>
        private IGH_Goo Item(IGH_Param p)
        {
            var branch = Branch(p, _branch);
            if (branch == null || branch.Count == 0) return null;
            int i = p.Access == GH_ParamAccess.item ? Math.Min(_item, branch.Count - 1) : 0;
            return branch[i] as IGH_Goo;
        }

        private bool Convert<T>(IGH_Goo goo, out T value)
        {
            if (GooConversion.CastTo(goo, out value)) return true;
            _owner.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Invalid cast: {goo.TypeName} » {typeof(T).Name}");
            return false;
        }

        public bool GetData<T>(int index, ref T destination)
        {
            if (index < 0 || index >= _owner.Params.Input.Count) return false;
            var goo = Item(_owner.Params.Input[index]);
            if (goo == null || !Convert(goo, out T value)) return false;
            destination = value;
            return true;
        }

        public bool GetData<T>(string name, ref T destination) => GetData(Index(name), ref destination);

        public bool GetDataList<T>(int index, List<T> list)
        {
            if (index < 0 || index >= _owner.Params.Input.Count) return false;
            var p = _owner.Params.Input[index];
            if (p.Access == GH_ParamAccess.item)
            {
                T one = default(T);
                if (!GetData(index, ref one)) return false;
                list.Add(one);
                return true;
            }
            var branch = Branch(p, _branch);
            if (branch == null || branch.Count == 0) return false;
            bool any = false;
            foreach (IGH_Goo goo in branch)
            {
                if (goo != null && Convert(goo, out T value))
                {
                    list.Add(value);
                    any = true;
                }
            }
            return any;
        }

        public bool GetDataList<T>(string name, List<T> list) => GetDataList(Index(name), list);

        /// <summary>Where this iteration's output goes: the path of the current branch, plus the item index when items iterate and the output is not an item.</summary>
        private GH_Path OutputPath(IGH_Param output)
        {
            var master = _owner.Params.Input.Where(p => p.Access != GH_ParamAccess.tree)
                .FirstOrDefault(p => p.VolatileData.PathCount == _branchCount);
            var path = master != null && master.VolatileData.PathCount > 0 ? master.VolatileData.Paths[_branch] : new GH_Path(0);
            if (output.Access != GH_ParamAccess.item && _itemCount > 1) path = path.AppendElement(_item);
            return path;
        }

        private IGH_Param Output(int index) =>
            index >= 0 && index < _owner.Params.Output.Count ? _owner.Params.Output[index] : null;

        public bool SetData(int paramIndex, object data)
        {
            var p = Output(paramIndex);
            if (p == null) return false;
            p.AddVolatileData(OutputPath(p), -1, data);
            return true;
        }

        public bool SetDataList(int paramIndex, IEnumerable data)
        {
            var p = Output(paramIndex);
            if (p == null) return false;
            p.AddVolatileDataList(OutputPath(p), data);
            return true;
        }

        private bool SetTree(int paramIndex, IList<GH_Path> paths, Func<GH_Path, IList> branch)
        {
            var p = Output(paramIndex);
            if (p == null) return false;
            bool single = _branchCount == 1 && _itemCount == 1;
            var prefix = OutputPath(p);
            foreach (var path in paths)
                p.AddVolatileDataList(single ? path : prefix.Append(path), branch(path));
            return true;
        }

        public bool SetDataTree(int paramIndex, IGH_DataTree tree) => SetTree(paramIndex, tree.Paths, tree.Branch);

        public bool SetDataTree(int paramIndex, IGH_Structure tree) => SetTree(paramIndex, tree.Paths, tree.get_Branch);
    }
}
