// Stand-in for RhinoCommon's Rhino.RhinoDoc and Rhino.DocObjects (tables, layers, materials, object attributes),
// written from the project's calls. The document keeps in memory the layers, materials and objects added to it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;

namespace Rhino
{
    public class RhinoDoc
    {
        private static RhinoDoc active;

        internal RhinoDoc()
        {
            Layers = new LayerTable(this);
            Materials = new MaterialTable(this);
            Objects = new ObjectTable(this);
            Views = new ViewTable(this);
        }

        /// <summary>The document the host has open (one in-memory document here).</summary>
        public static RhinoDoc ActiveDoc => active ??= new RhinoDoc();

        public LayerTable Layers { get; }
        public MaterialTable Materials { get; }
        public ObjectTable Objects { get; }
        public ViewTable Views { get; }
    }
}

namespace Rhino.DocObjects
{
    public enum ObjectColorSource { ColorFromLayer = 0, ColorFromObject = 1 }
    public enum ObjectMaterialSource { MaterialFromLayer = 0, MaterialFromObject = 1 }
    public enum TextHorizontalAlignment { Left = 0, Center = 1 }
    public enum TextVerticalAlignment { Middle = 3, Bottom = 5 }

    public class Layer
    {
        public string Name { get; internal set; }
        public Color Color { get; internal set; } = Color.Black;
        public Guid Id { get; } = Guid.NewGuid();
        public Guid ParentLayerId { get; set; } = Guid.Empty;
        internal int Index { get; set; } = -1;
        internal RhinoDoc Document { get; set; }

        /// <summary>Names from the root layer down, joined by "::".</summary>
        public string FullPath
        {
            get
            {
                var parent = Document?.Layers.FindId(ParentLayerId);
                return parent == null || parent == this ? Name : parent.FullPath + "::" + Name;
            }
        }

        public override string ToString() => FullPath;
    }

    /// <summary>A render material. A material read from a document's table is a copy: its changes reach the
    /// document on CommitChanges().</summary>
    public class Material
    {
        public string Name { get; set; } = string.Empty;
        public Color DiffuseColor { get; set; } = Color.White;
        public Color SpecularColor { get; set; } = Color.White;
        public Color TransparentColor { get; set; } = Color.White;
        /// <summary>0 = opaque, 1 = fully transparent.</summary>
        public double Transparency { get; set; }
        public bool AlphaTransparency { get; set; }
        internal int Index { get; set; } = -1;
        internal RhinoDoc Document { get; set; }

        internal Material Copy() => (Material)MemberwiseClone();

        public bool CommitChanges()
        {
            if (Document == null || Index < 0) return false;
            Document.Materials.Store(this);
            return true;
        }
    }

    /// <summary>Stands in for the namespace's physically based material; the project only names it in a using static.</summary>
    public class PhysicallyBasedMaterial
    {
    }

    public class ObjectAttributes
    {
        private Dictionary<string, string> userStrings = new Dictionary<string, string>();

        public int LayerIndex { get; set; }
        public int MaterialIndex { get; set; } = -1;
        public ObjectColorSource ColorSource { get; set; } = ObjectColorSource.ColorFromLayer;
        public ObjectMaterialSource MaterialSource { get; set; } = ObjectMaterialSource.MaterialFromLayer;
        public Color ObjectColor { get; set; } = Color.Black;

        /// <summary>Sets a key/value text; a null value removes the key.</summary>
        public bool SetUserString(string key, string value)
        {
            if (string.IsNullOrEmpty(key)) return false;
            if (value == null) userStrings.Remove(key); else userStrings[key] = value;
            return true;
        }

        public ObjectAttributes Duplicate()
        {
            var a = (ObjectAttributes)MemberwiseClone();
            a.userStrings = new Dictionary<string, string>(userStrings);
            return a;
        }
    }

    /// <summary>An object added to a document: its id.</summary>
    public class RhinoObject
    {
        internal RhinoObject() { }
        public Guid Id { get; } = Guid.NewGuid();
    }

}

namespace Rhino.DocObjects.Tables
{
    public class LayerTable : IEnumerable<Layer>
    {
        private readonly RhinoDoc doc;
        private readonly List<Layer> layers = new List<Layer>();
        internal LayerTable(RhinoDoc doc) { this.doc = doc; }

        public Layer this[int index] => layers[index];
        internal Layer FindId(Guid id) => id == Guid.Empty ? null : layers.FirstOrDefault(l => l.Id == id);

        /// <summary>Index of the layer with that full path ("Parent::Child"), or -1.</summary>
        public int FindByFullPath(string layerPath, bool ignoreDeletedLayers)
        {
            var l = layers.FirstOrDefault(x => string.Equals(x.FullPath, layerPath, StringComparison.OrdinalIgnoreCase));
            return l?.Index ?? -1;
        }

        /// <summary>Adds a root layer; -1 when the name is empty or a root layer already has it.</summary>
        public int Add(string layerName, Color layerColor)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            if (layers.Any(x => x.ParentLayerId == Guid.Empty && string.Equals(x.Name, layerName, StringComparison.OrdinalIgnoreCase))) return -1;
            var layer = new Layer { Name = layerName, Color = layerColor, Index = layers.Count, Document = doc };
            layers.Add(layer);
            return layer.Index;
        }

        public IEnumerator<Layer> GetEnumerator() => layers.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class MaterialTable : IEnumerable<Material>
    {
        private readonly RhinoDoc doc;
        private readonly List<Material> materials = new List<Material>();
        internal MaterialTable(RhinoDoc doc) { this.doc = doc; }

        /// <summary>A copy of the material at index; its changes are kept after Material.CommitChanges().</summary>
        public Material this[int index] => materials[index].Copy();

        /// <summary>Adds a default material and returns its index.</summary>
        public int Add()
        {
            var m = new Material { Index = materials.Count, Document = doc };
            materials.Add(m);
            return m.Index;
        }

        /// <summary>Index of the material with that name, or -1.</summary>
        public int Find(string materialName, bool ignoreDeletedMaterials) =>
            materials.FindIndex(m => string.Equals(m.Name, materialName, StringComparison.OrdinalIgnoreCase));

        internal void Store(Material m) => materials[m.Index] = m.Copy();

        public IEnumerator<Material> GetEnumerator() => materials.Select(m => m.Copy()).GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ObjectTable : IEnumerable<RhinoObject>
    {
        private readonly RhinoDoc doc;
        private readonly List<RhinoObject> objects = new List<RhinoObject>();
        internal ObjectTable(RhinoDoc doc) { this.doc = doc; }

        private Guid Add(GeometryBase geometry, ObjectAttributes attributes)
        {
            if (geometry == null || !geometry.IsValid) return Guid.Empty;
            var o = new RhinoObject();
            objects.Add(o);
            return o.Id;
        }

        public Guid AddBrep(Brep brep, ObjectAttributes attributes) => Add(brep, attributes);
        public Guid AddMesh(Mesh mesh, ObjectAttributes attributes) => Add(mesh, attributes);
        /// <summary>Adds the line as a line curve.</summary>
        public Guid AddLine(Line line, ObjectAttributes attributes) => line.IsValid ? Add(new LineCurve(line), attributes) : Guid.Empty;

        public IEnumerator<RhinoObject> GetEnumerator() => objects.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ViewTable
    {
        private readonly RhinoDoc doc;
        internal ViewTable(RhinoDoc doc) { this.doc = doc; }

        /// <summary>How many times the views were asked to redraw.</summary>
        public int RedrawCount { get; private set; }
        public void Redraw() => RedrawCount++;
    }
}
