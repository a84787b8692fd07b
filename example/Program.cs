// The start of the plug-ins: this program does Grasshopper's part and no more. It loads the built plug-in
// assemblies by path, lists each GH_AssemblyInfo and its components, and solves definition files, printing
// every output and runtime message.
//
// usage: mono Example.exe [plugin.dll ...] definition.def ...
//   Without plug-in paths it loads the plug-ins found in their build output (<folder>/bin/Debug/<name>.dll).
//
// A definition has one component a line (blank lines and lines starting with # are skipped):
//   id | Component Name | Input=value | Input <- otherId.Output
// An input is given a value (text, kept by the input and converted as Grasshopper does; {dir} stands for the
// definition's folder; where the component adds a value list to that input, the item with that name or value
// is picked in the list) or wired from another component's output. An input named twice gets both.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;

namespace Example
{
    internal static class Program
    {
        private static readonly string[][] DefaultPlugins =
        {
            new[] { "011_StbToGH", "StbToGH" },
            new[] { "002_CEDXMtoGHRH7", "CEDXMtoGHRH7" },
            new[] { "006_MgtToGH", "MgtToGH7" },
            new[] { "003_EEL", "EEL" },
        };

        private static int Main(string[] args)
        {
            var pluginPaths = args.Where(a => a.EndsWith(".dll", StringComparison.OrdinalIgnoreCase)).ToList();
            var definitions = args.Except(pluginPaths).ToList();
            if (pluginPaths.Count == 0) pluginPaths = FindBuiltPlugins();

            var components = new Dictionary<string, Type>();
            foreach (var path in pluginPaths) LoadPlugin(path, components);

            foreach (var definition in definitions) Solve(definition, components);
            return 0;
        }

        private static List<string> FindBuiltPlugins()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "EEL.slnx"))) dir = dir.Parent;
            if (dir == null) return new List<string>();
            return DefaultPlugins.Select(p => Path.Combine(dir.FullName, p[0], "bin", "Debug", p[1] + ".dll")).Where(File.Exists).ToList();
        }

        /// <summary>Loads a plug-in: its GH_AssemblyInfo and every public component with a parameterless constructor.</summary>
        private static void LoadPlugin(string path, Dictionary<string, Type> components)
        {
            Assembly assembly;
            Type[] types;
            try
            {
                assembly = Assembly.LoadFrom(Path.GetFullPath(path));
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(t => t != null).ToArray(); }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Plug-in {path} could not be loaded: {ex.Message}");
                return;
            }

            var info = types.Where(t => typeof(GH_AssemblyInfo).IsAssignableFrom(t) && !t.IsAbstract)
                .Select(t => (GH_AssemblyInfo)Activator.CreateInstance(t)).FirstOrDefault();
            Console.WriteLine(info == null
                ? $"Plug-in {assembly.GetName().Name} ({path}): no GH_AssemblyInfo"
                : $"Plug-in {info.Name} ({Path.GetFileName(path)}) id {info.Id} version {info.Version}" +
                  (info.Description.Length > 0 ? $": {info.Description}" : ""));

            foreach (var type in types.Where(t => t.IsPublic && !t.IsAbstract && typeof(GH_Component).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                                      .OrderBy(t => t.FullName))
            {
                try
                {
                    var component = (GH_Component)Activator.CreateInstance(type);
                    Console.WriteLine($"  {component.Name} ({component.NickName})  [{component.Category} / {component.SubCategory}]");
                    if (!components.ContainsKey(component.Name)) components[component.Name] = type;
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"  {type.FullName}: could not be created: {(ex.InnerException ?? ex).Message}");
                }
            }
        }

        private static Rhino.Geometry.Point3d Point(string xyz)
        {
            var c = xyz.Split(',').Select(v => double.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            return new Rhino.Geometry.Point3d(c[0], c[1], c[2]);
        }

        private static IGH_Param FindParam(List<IGH_Param> side, string name) =>
            side.FirstOrDefault(p => p.Name == name) ?? side.FirstOrDefault(p => p.NickName == name);

        /// <summary>Builds a definition on the active canvas's document, solves it, and prints what each component gives.</summary>
        private static void Solve(string file, Dictionary<string, Type> componentTypes)
        {
            Console.WriteLine();
            Console.WriteLine($"== Definition {file}");
            var dir = Path.GetDirectoryName(Path.GetFullPath(file));
            var document = new GH_Document();
            Instances.ActiveCanvas.Document = document;
            var byId = new Dictionary<string, GH_Component>();
            var wires = new List<(IGH_Param input, string source, string output, string id)>();
            var given = new List<(IGH_Param input, List<string> values)>();

            foreach (var raw in File.ReadAllLines(file))
            {
                var line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                var fields = line.Split('|').Select(f => f.Trim()).ToList();
                if (fields.Count < 2 || !componentTypes.TryGetValue(fields[1], out var type))
                {
                    Console.WriteLine($"  skipped (no such component): {line}");
                    continue;
                }
                var component = (GH_Component)Activator.CreateInstance(type);
                byId[fields[0]] = component;
                document.AddObject(component, false);

                var values = new Dictionary<IGH_Param, List<object>>();
                foreach (var field in fields.Skip(2))
                {
                    int wire = field.IndexOf("<-", StringComparison.Ordinal);
                    int eq = field.IndexOf('=');
                    var name = (wire >= 0 ? field.Substring(0, wire) : eq >= 0 ? field.Substring(0, eq) : field).Trim();
                    var input = FindParam(component.Params.Input, name);
                    if (input == null)
                    {
                        Console.WriteLine($"  [{fields[0]}] has no input {name}");
                        continue;
                    }
                    if (wire >= 0)
                    {
                        var from = field.Substring(wire + 2).Trim();
                        int dot = from.IndexOf('.');
                        wires.Add((input, dot < 0 ? from : from.Substring(0, dot), dot < 0 ? "" : from.Substring(dot + 1), fields[0]));
                    }
                    else if (eq >= 0)
                    {
                        if (!values.ContainsKey(input)) values[input] = new List<object>();
                        var text = field.Substring(eq + 1).Trim().Replace("{dir}", dir);
                        // A line drawn in Rhino and set in a Line input: its two end points, "x,y,z;x,y,z".
                        var ends = text.Split(';');
                        values[input].Add(input is Grasshopper.Kernel.Parameters.Param_Line && ends.Length == 2
                            ? (object)new Rhino.Geometry.Line(Point(ends[0]), Point(ends[1])) : text);
                    }
                }
                // A given value is kept by the input itself (converted as the input does).
                foreach (var v in values)
                {
                    if (!((IGH_PersistentParam)v.Key).SetPersistentData(v.Value.ToArray()))
                        Console.WriteLine($"  [{fields[0]}] input {v.Key.Name} does not take {string.Join(", ", v.Value)}");
                    given.Add((v.Key, v.Value.Select(x => x.ToString()).ToList()));
                }
            }

            foreach (var (input, source, output, id) in wires)
            {
                var from = byId.TryGetValue(source, out var c) ? FindParam(c.Params.Output, output) : null;
                if (from == null) Console.WriteLine($"  [{id}] wire from {source}.{output}: no such output");
                else input.AddSource(from);
            }

            document.NewSolution(false);

            // Where a component added a value list to an input given a value, the value is picked in the list
            // (by item name or value) and the definition solved again, as a user picks it on the canvas.
            bool picked = false;
            foreach (var (input, wanted) in given)
            {
                var list = input.Sources.OfType<GH_ValueList>().FirstOrDefault();
                if (list == null) continue;
                var matches = list.ListItems.Where(i => wanted.Contains(i.Name) || wanted.Contains(i.Value?.ToString())).ToList();
                if (matches.Count == 0)
                {
                    Console.WriteLine($"  value list \"{list.NickName}\" has no item {string.Join(", ", wanted)}");
                    continue;
                }
                if (list.ListMode == GH_ValueListMode.CheckList)
                    foreach (var item in list.ListItems) item.Selected = matches.Contains(item);
                else
                    list.SelectItem(list.ListItems.IndexOf(matches[0]));
                list.ExpireSolution(false);
                picked = true;
            }
            if (picked) document.NewSolution(false);

            foreach (var entry in byId)
            {
                var component = entry.Value;
                Console.WriteLine($"[{entry.Key}] {component.Name}");
                if (!string.IsNullOrEmpty(component.Message)) Console.WriteLine($"  message: {component.Message.Replace("\n", " / ")}");
                foreach (var level in new[] { GH_RuntimeMessageLevel.Error, GH_RuntimeMessageLevel.Warning, GH_RuntimeMessageLevel.Remark, GH_RuntimeMessageLevel.Blank })
                    foreach (var message in component.RuntimeMessages(level))
                        Console.WriteLine($"  {level}: {message}");
                foreach (var input in component.Params.Input)
                    foreach (var list in input.Sources.OfType<GH_ValueList>())
                        Console.WriteLine($"  {input.Name} <- value list \"{list.NickName}\" added by the component: " +
                            (list.VolatileData.DataCount == 0 ? "nothing selected" : string.Join(", ", list.VolatileData.AllData(false).Select(g => g?.ToString() ?? "<null>"))));
                foreach (var output in component.Params.Output)
                    Print(output);
            }
        }

        private static void Print(IGH_Param output)
        {
            var data = output.VolatileData;
            if (data.DataCount == 0)
            {
                Console.WriteLine($"  {output.Name}: (no data)");
                return;
            }
            Console.WriteLine($"  {output.Name}:");
            for (int i = 0; i < data.PathCount; i++)
            {
                var items = data.get_Branch(i).Cast<object>().Select(g => g?.ToString() ?? "<null>");
                Console.WriteLine($"    {data.Paths[i]} ({data.get_Branch(i).Count}): {string.Join("; ", items)}");
            }
        }
    }
}
