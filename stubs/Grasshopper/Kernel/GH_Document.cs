// Stand-in for Grasshopper (Grasshopper.Kernel.GH_Document: the objects of a definition and their solution), written from the project's calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Grasshopper.Kernel
{
    public delegate void GH_ScheduleDelegate(GH_Document doc);

    /// <summary>A Grasshopper definition: its objects, and solutions that solve every expired object (upstream first).</summary>
    public class GH_Document
    {
        private readonly List<IGH_DocumentObject> _objects = new List<IGH_DocumentObject>();
        private readonly List<GH_ScheduleDelegate> _scheduled = new List<GH_ScheduleDelegate>();
        private bool _solving;

        public IList<IGH_DocumentObject> Objects => _objects.AsReadOnly();

        /// <summary>Adds an object at an index (past the end: last). With update the object is expired.</summary>
        public bool AddObject(IGH_DocumentObject obj, bool update, int index = -1)
        {
            if (obj == null || _objects.Contains(obj)) return false;
            if (index < 0 || index >= _objects.Count) _objects.Add(obj);
            else _objects.Insert(index, obj);
            if (obj is GH_DocumentObject d) d.Document = this;
            if (obj.Attributes == null) obj.CreateAttributes();
            if (update && obj is IGH_ActiveObject active) ExpireDownstream(active);
            return true;
        }

        /// <summary>Removes an object and its wires; with update a new solution runs.</summary>
        public bool RemoveObject(IGH_DocumentObject obj, bool update)
        {
            if (!_objects.Remove(obj)) return false;
            foreach (var p in ParamsOf(obj))
            {
                foreach (var r in p.Recipients.ToList())
                {
                    r.RemoveSource(p);
                    ExpireDownstream(TopLevel(r));
                }
                p.RemoveAllSources();
            }
            if (obj is GH_DocumentObject d) d.Document = null;
            if (update) NewSolution(false);
            return true;
        }

        /// <summary>
        /// Runs callback and a new solution once the current solution is over (at once when none is running).
        /// The stand-in has no timer; the delay only orders it after the running solution.
        /// </summary>
        public void ScheduleSolution(int delay, GH_ScheduleDelegate callback)
        {
            if (callback != null) _scheduled.Add(callback);
            if (!_solving) RunScheduled();
        }

        /// <summary>Solves every expired object; with expireAllObjects every object is solved again.</summary>
        public void NewSolution(bool expireAllObjects)
        {
            if (_solving) return;
            _solving = true;
            try
            {
                if (expireAllObjects)
                    foreach (var a in _objects.OfType<IGH_ActiveObject>()) a.ClearData();
                // Objects added while solving (e.g. value lists) are solved too.
                for (int i = 0; i < _objects.Count; i++)
                    if (_objects[i] is IGH_ActiveObject a && a.Phase == GH_SolutionPhase.Blank) a.ComputeData();
            }
            finally
            {
                _solving = false;
            }
            RunScheduled();
        }

        private void RunScheduled()
        {
            if (_scheduled.Count == 0) return;
            var callbacks = _scheduled.ToList();
            _scheduled.Clear();
            foreach (var c in callbacks) c(this);
            NewSolution(false);
        }

        /// <summary>Clears an object and everything downstream of it so that the next solution solves them again.</summary>
        internal void ExpireDownstream(IGH_ActiveObject obj)
        {
            var top = obj is IGH_Param p ? TopLevel(p) : obj;
            var visited = new HashSet<IGH_ActiveObject>();
            var queue = new Queue<IGH_ActiveObject>();
            queue.Enqueue(top);
            while (queue.Count > 0)
            {
                var o = queue.Dequeue();
                if (!visited.Add(o)) continue;
                o.ClearData();
                foreach (var param in ParamsOf(o).Where(x => !(o is IGH_Component c) || c.Params.Output.Contains(x)))
                    foreach (var r in param.Recipients) queue.Enqueue(TopLevel(r));
            }
        }

        /// <summary>The parameters of an object: a component's inputs and outputs, or the object itself when it is a parameter.</summary>
        internal static IEnumerable<IGH_Param> ParamsOf(IGH_DocumentObject obj)
        {
            if (obj is IGH_Component c) return c.Params.Input.Concat(c.Params.Output).ToList();
            if (obj is IGH_Param p) return new[] { p };
            return Enumerable.Empty<IGH_Param>();
        }

        /// <summary>The object that solves a parameter: its component, or the parameter itself when it stands alone.</summary>
        internal static IGH_ActiveObject TopLevel(IGH_Param param) =>
            param.Attributes?.Parent?.DocObject as IGH_ActiveObject ?? param;
    }
}
