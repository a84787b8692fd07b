// Stand-in for Grasshopper (the conversions its goo types and data access apply between values), written from the project's calls.
using System;
using System.Drawing;
using System.Globalization;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    internal static class GooConversion
    {
        /// <summary>The plain value behind goo and wrappers.</summary>
        internal static object Raw(object source)
        {
            while (source is IGH_Goo goo)
            {
                var inner = goo.ScriptVariable();
                if (ReferenceEquals(inner, source)) break;
                source = inner;
            }
            return source;
        }

        /// <summary>Goo for a plain value, as Grasshopper wraps data set into a parameter that takes any type.</summary>
        internal static IGH_Goo ToGoo(object data)
        {
            switch (data)
            {
                case null: return null;
                case IGH_Goo goo: return goo;
                case double d: return new GH_Number(d);
                case float f: return new GH_Number(f);
                case int i: return new GH_Integer(i);
                case string s: return new GH_String(s);
                case bool b: return new GH_Boolean(b);
                case Point3d p: return new GH_Point(p);
                case Vector3d v: return new GH_Vector(v);
                case Line l: return new GH_Line(l);
                case Curve c: return new GH_Curve(c);
                case Surface s: return new GH_Surface(s);
                case Brep b: return new GH_Brep(b);
                case Mesh m: return new GH_Mesh(m);
                case Color c: return new GH_Colour(c);
                case Interval iv: return new GH_Interval(iv);
                // Planes, boxes, circles, arcs and other types without a case here end up in a
                // GH_ObjectWrapper. Grasshopper's own conversion gives many of them dedicated goo,
                // such as GH_Plane or GH_Circle.
                default: return new GH_ObjectWrapper(data);
            }
        }

        /// <summary>The goo type that converts into a plain type, or null.</summary>
        internal static IGH_Goo GooFor(Type type)
        {
            if (typeof(IGH_Goo).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface) return (IGH_Goo)Activator.CreateInstance(type);
            if (type == typeof(double) || type == typeof(float)) return new GH_Number();
            if (type == typeof(int) || type == typeof(long)) return new GH_Integer();
            if (type == typeof(string)) return new GH_String();
            if (type == typeof(bool)) return new GH_Boolean();
            if (type == typeof(Point3d)) return new GH_Point();
            if (type == typeof(Vector3d)) return new GH_Vector();
            if (type == typeof(Line)) return new GH_Line();
            if (typeof(Curve).IsAssignableFrom(type)) return new GH_Curve();
            if (typeof(Surface).IsAssignableFrom(type)) return new GH_Surface();
            if (type == typeof(Brep)) return new GH_Brep();
            if (type == typeof(Mesh)) return new GH_Mesh();
            if (type == typeof(Color)) return new GH_Colour();
            if (type == typeof(Interval)) return new GH_Interval();
            // This returns null for types such as Plane or Box, so CastTo cannot convert into
            // them. Grasshopper has goo types that do convert into these types.
            return null;
        }

        /// <summary>Gives goo as Q: itself, the value inside, or the value converted through Q's goo type.</summary>
        internal static bool CastTo<Q>(IGH_Goo goo, out Q target)
        {
            target = default(Q);
            if (goo == null) return false;
            if (goo is Q same)
            {
                target = same;
                return true;
            }
            var raw = Raw(goo);
            if (raw is Q value)
            {
                target = value;
                return true;
            }
            var through = GooFor(typeof(Q));
            if (through == null || !through.CastFrom(goo)) return false;
            object converted = typeof(IGH_Goo).IsAssignableFrom(typeof(Q)) ? through : through.ScriptVariable();
            if (converted is Q result)
            {
                target = result;
                return true;
            }
            if (converted is int i && typeof(Q) == typeof(long)) { target = (Q)(object)(long)i; return true; }
            if (converted is double d && typeof(Q) == typeof(float)) { target = (Q)(object)(float)d; return true; }
            return false;
        }

        internal static bool TryParseDouble(string s, out double value) =>
            double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value);

        /// <summary>Reads "x,y,z" (optionally in braces) as three numbers.</summary>
        internal static bool TryParseTriple(string s, out double x, out double y, out double z)
        {
            x = y = z = 0;
            var parts = s.Trim().TrimStart('{', '(').TrimEnd('}', ')').Split(',');
            return parts.Length == 3 && TryParseDouble(parts[0], out x) && TryParseDouble(parts[1], out y) && TryParseDouble(parts[2], out z);
        }

        internal static string Num(double value) => value.ToString(CultureInfo.InvariantCulture);

        internal static string Format(Point3d p) => "{" + Num(p.X) + ", " + Num(p.Y) + ", " + Num(p.Z) + "}";
    }
}
