// Stand-in for Grasshopper (Grasshopper.Kernel.Types: the goo wrappers and their conversions), written from the project's calls.
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    /// <summary>What every piece of data in a Grasshopper parameter is.</summary>
    public interface IGH_Goo
    {
        /// <summary>
        /// Grasshopper's IGH_Goo also declares IsValid, TypeDescription, Duplicate and CastTo,
        /// among other members; this stub declares only these three.
        /// </summary>
        string TypeName { get; }
        /// <summary>Takes the value of another goo or a plain value, converting as Grasshopper does.</summary>
        bool CastFrom(object source);
        /// <summary>The plain value inside.</summary>
        object ScriptVariable();
    }

    /// <summary>Goo holding one value of type T.</summary>
    public abstract class GH_Goo<T> : IGH_Goo
    {
        protected T m_value;

        protected GH_Goo() { }
        protected GH_Goo(T value) { m_value = value; }

        /// <summary>
        /// This property is get-only here, while Grasshopper's GH_Goo&lt;T&gt;.Value can also be
        /// set.
        /// </summary>
        public virtual T Value => m_value;

        /// <summary>
        /// The name is built from the class name, so GH_String reports "String". In Grasshopper,
        /// each goo type supplies its own name, which need not match the class name minus "GH_".
        /// </summary>
        public virtual string TypeName => GetType().Name.Replace("GH_", "");

        public virtual object ScriptVariable() => m_value;

        /// <summary>
        /// This accepts any source whose plain value is already a T. Grasshopper's base
        /// GH_Goo&lt;T&gt;.CastFrom returns false and leaves every conversion to the derived type's
        /// override.
        /// </summary>
        public virtual bool CastFrom(object source)
        {
            if (GooConversion.Raw(source) is T value)
            {
                m_value = value;
                return true;
            }
            return false;
        }

        public override string ToString() => m_value == null ? "<null>" : Convert.ToString(m_value, CultureInfo.InvariantCulture);
    }

    public class GH_Number : GH_Goo<double>
    {
        public GH_Number() { }
        public GH_Number(double value) : base(value) { }

        public override bool CastFrom(object source)
        {
            switch (GooConversion.Raw(source))
            {
                case double d: m_value = d; return true;
                case int i: m_value = i; return true;
                case float f: m_value = f; return true;
                case long l: m_value = l; return true;
                case bool b: m_value = b ? 1 : 0; return true;
                case string s when GooConversion.TryParseDouble(s, out var p): m_value = p; return true;
                default: return false;
            }
        }

        public override string ToString() => m_value.ToString(CultureInfo.InvariantCulture);
    }

    public class GH_Integer : GH_Goo<int>
    {
        public GH_Integer() { }
        public GH_Integer(int value) : base(value) { }

        public override bool CastFrom(object source)
        {
            switch (GooConversion.Raw(source))
            {
                case int i: m_value = i; return true;
                case long l: m_value = (int)l; return true;
                case double d when !double.IsNaN(d) && !double.IsInfinity(d): m_value = (int)Math.Round(d, MidpointRounding.AwayFromZero); return true;
                case bool b: m_value = b ? 1 : 0; return true;
                case string s when int.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var n): m_value = n; return true;
                case string s when GooConversion.TryParseDouble(s, out var p): m_value = (int)Math.Round(p, MidpointRounding.AwayFromZero); return true;
                default: return false;
            }
        }

        public override string ToString() => m_value.ToString(CultureInfo.InvariantCulture);
    }

    public class GH_String : GH_Goo<string>
    {
        public GH_String() { }
        public GH_String(string value) : base(value) { }

        public override bool CastFrom(object source)
        {
            if (source is GH_ObjectWrapper w) source = w.Value;
            switch (source)
            {
                case null: return false;
                case string s: m_value = s; return true;
                case IGH_Goo goo: m_value = goo.ToString(); return true;
                case double d: m_value = d.ToString(CultureInfo.InvariantCulture); return true;
                default: m_value = Convert.ToString(source, CultureInfo.InvariantCulture); return true;
            }
        }

        public override string ToString() => m_value ?? "";
    }

    public class GH_Boolean : GH_Goo<bool>
    {
        public GH_Boolean() { }
        public GH_Boolean(bool value) : base(value) { }

        public override bool CastFrom(object source)
        {
            switch (GooConversion.Raw(source))
            {
                case bool b: m_value = b; return true;
                case int i: m_value = i != 0; return true;
                case double d: m_value = d != 0; return true;
                case string s:
                    switch (s.Trim().ToLowerInvariant())
                    {
                        case "true": case "yes": case "1": m_value = true; return true;
                        case "false": case "no": case "0": m_value = false; return true;
                    }
                    return false;
                default: return false;
            }
        }

        public override string ToString() => m_value ? "True" : "False";
    }

    public class GH_Point : GH_Goo<Point3d>
    {
        public GH_Point() { }
        public GH_Point(Point3d value) : base(value) { }

        public override bool CastFrom(object source)
        {
            switch (GooConversion.Raw(source))
            {
                case Point3d p: m_value = p; return true;
                case Point3f f: m_value = f; return true;
                case Vector3d v: m_value = new Point3d(v.X, v.Y, v.Z); return true;
                case string s when GooConversion.TryParseTriple(s, out var x, out var y, out var z): m_value = new Point3d(x, y, z); return true;
                default: return false;
            }
        }

        public override string ToString() => GooConversion.Format(m_value);
    }

    public class GH_Vector : GH_Goo<Vector3d>
    {
        public GH_Vector() { }
        public GH_Vector(Vector3d value) : base(value) { }

        public override bool CastFrom(object source)
        {
            switch (GooConversion.Raw(source))
            {
                case Vector3d v: m_value = v; return true;
                case Point3d p: m_value = new Vector3d(p); return true;
                case string s when GooConversion.TryParseTriple(s, out var x, out var y, out var z): m_value = new Vector3d(x, y, z); return true;
                default: return false;
            }
        }

        public override string ToString() => "{" + GooConversion.Num(m_value.X) + ", " + GooConversion.Num(m_value.Y) + ", " + GooConversion.Num(m_value.Z) + "}";
    }

    public class GH_Line : GH_Goo<Line>
    {
        public GH_Line() { }
        public GH_Line(Line value) : base(value) { }

        public override bool CastFrom(object source)
        {
            switch (GooConversion.Raw(source))
            {
                case Line l: m_value = l; return true;
                case LineCurve c: m_value = new Line(c.PointAtStart, c.PointAtEnd); return true;
                default: return false;
            }
        }

        public override string ToString() => "Line " + GooConversion.Format(m_value.From) + " -> " + GooConversion.Format(m_value.To);
    }

    public class GH_Curve : GH_Goo<Curve>
    {
        public GH_Curve() { }
        public GH_Curve(Curve value) : base(value) { }

        public override bool CastFrom(object source)
        {
            switch (GooConversion.Raw(source))
            {
                case Curve c: m_value = c; return true;
                case Line l: m_value = new LineCurve(l); return true;
                default: return false;
            }
        }

        public override string ToString() => m_value == null ? "<null>" : m_value.GetType().Name;
    }

    public class GH_Surface : GH_Goo<Surface>
    {
        public GH_Surface() { }
        public GH_Surface(Surface value) : base(value) { }

        /// <summary>
        /// With no CastFrom override, this stub takes only a value that is already a Surface.
        /// Grasshopper's GH_Surface also takes a Brep with a single face.
        /// </summary>
        public override string ToString() => m_value == null ? "<null>" : "Surface (" + m_value.GetType().Name + ")";
    }

    public class GH_Brep : GH_Goo<Brep>
    {
        public GH_Brep() { }
        public GH_Brep(Brep value) : base(value) { }

        public override bool CastFrom(object source)
        {
            switch (GooConversion.Raw(source))
            {
                case Brep b: m_value = b; return true;
                case Surface s: m_value = s.ToBrep(); return true;
                default: return false;
            }
        }

        public override string ToString() => m_value == null ? "<null>" : "Brep";
    }

    public class GH_Mesh : GH_Goo<Mesh>
    {
        public GH_Mesh() { }
        public GH_Mesh(Mesh value) : base(value) { }

        /// <summary>
        /// With no CastFrom override, this stub takes only a Mesh. Grasshopper's GH_Mesh also
        /// converts a Brep into a mesh.
        /// </summary>
        public override string ToString() => m_value == null ? "<null>" : "Mesh";
    }

    public class GH_Colour : GH_Goo<Color>
    {
        public GH_Colour() { }
        public GH_Colour(Color value) : base(value) { }

        /// <summary>Takes a colour, or text: "r,g,b", "a,r,g,b" or a colour name.</summary>
        public override bool CastFrom(object source)
        {
            switch (GooConversion.Raw(source))
            {
                case Color c: m_value = c; return true;
                case string s:
                    var parts = s.Split(',');
                    if ((parts.Length == 3 || parts.Length == 4) && parts.All(x => int.TryParse(x.Trim(), out var n) && n >= 0 && n <= 255))
                    {
                        var n = parts.Select(x => int.Parse(x.Trim())).ToArray();
                        m_value = n.Length == 3 ? Color.FromArgb(n[0], n[1], n[2]) : Color.FromArgb(n[0], n[1], n[2], n[3]);
                        return true;
                    }
                    var named = Color.FromName(s.Trim());
                    if (!named.IsKnownColor) return false;
                    m_value = named;
                    return true;
                default: return false;
            }
        }

        public override string ToString() => $"{m_value.R},{m_value.G},{m_value.B}";
    }

    public class GH_Interval : GH_Goo<Interval>
    {
        public GH_Interval() { }
        public GH_Interval(Interval value) : base(value) { }

        /// <summary>
        /// With no CastFrom override, this stub takes only an Interval. Grasshopper's GH_Interval
        /// also takes a number, as the interval from 0 to that number.
        /// </summary>
        public override string ToString() => GooConversion.Num(m_value[0]) + " To " + GooConversion.Num(m_value[1]);
    }

    /// <summary>Goo around any other object: user classes, or other goo handed over as they are.</summary>
    public class GH_ObjectWrapper : GH_Goo<object>
    {
        public GH_ObjectWrapper() { }
        public GH_ObjectWrapper(object value) : base(value) { }

        public override bool CastFrom(object source)
        {
            m_value = source is GH_ObjectWrapper w ? w.Value : source;
            return true;
        }

        public override string ToString() => m_value == null ? "<null>" : m_value.ToString();
    }
}
