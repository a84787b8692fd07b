using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;

// The components share Grasshopper's one active document (their value lists go there).
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace EEL.Tests
{
    /// <summary>Does Grasshopper's part for a test: one new document (the active canvas's), objects on it, wires, a solution.</summary>
    internal sealed class Host
    {
        public GH_Document Doc { get; } = Instances.ActiveCanvas.Document = new GH_Document();

        public T Add<T>(T obj) where T : IGH_DocumentObject
        {
            Doc.AddObject(obj, false);
            return obj;
        }

        public T Add<T>() where T : IGH_DocumentObject, new() => Add(new T());

        /// <summary>Gives input i these values through a parameter of its own kind wired to it (so no value list replaces them).</summary>
        public IGH_Param Give(GH_Component c, int i, params object[] values)
        {
            var source = Add((IGH_Param)Activator.CreateInstance(c.Params.Input[i].GetType()));
            if (!((IGH_PersistentParam)source).SetPersistentData(values)) throw new ArgumentException("input " + i + " takes no " + values[0]);
            c.Params.Input[i].AddSource(source);
            return source;
        }

        /// <summary>Wires output o of one component to input i of another.</summary>
        public void Wire(GH_Component from, int o, GH_Component to, int i) => to.Params.Input[i].AddSource(from.Params.Output[o]);

        public void Solve() => Doc.NewSolution(false);

        /// <summary>Everything in an output, unwrapped.</summary>
        public static List<object> Values(GH_Component c, int o) =>
            c.Params.Output[o].VolatileData.AllData(true).Select(g => g.ScriptVariable()).ToList();

        /// <summary>The only item of an output, unwrapped.</summary>
        public static T One<T>(GH_Component c, int o) => (T)Values(c, o).Single();

        /// <summary>The warnings and errors of a component.</summary>
        public static List<string> Problems(GH_Component c) =>
            c.RuntimeMessages(GH_RuntimeMessageLevel.Warning).Concat(c.RuntimeMessages(GH_RuntimeMessageLevel.Error)).ToList();
    }
}
