/*
 * Holds one structural node's id, coordinates and placement kind. Extract reads every StbNode
 * child of an StbNodes container, parses its attributes and passes them to the constructor, which
 * maps the kind text through GetNodeKind. GUID and IdMember are never assigned by the shown code,
 * so they stay null and zero.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace StbImporter.Model
{
    class Node
    {
        public int ID { get; private set; }
        public string GUID { get; private set; }

        public double X { get; private set; }
        public double Y { get; private set; }
        public double Z { get; private set; }

        public NodeKind Kind { get; private set; }

        public int IdMember { get; private set; }

        public Node(int id, double x, double y, double z, string kind)
        {
            this.ID = id;

            this.X = x;
            this.Y = y;
            this.Z = z;

            this.Kind = this.GetNodeKind(kind);
        }

        /// <summary>
        /// The comparisons are exact and case-sensitive, so "on_beam" or an empty string maps to
        /// Other.
        /// </summary>
        NodeKind GetNodeKind(string kind)
        {
            if (kind == "ON_GIRDER") return NodeKind.Girder;
            else if (kind == "ON_BEAM") return NodeKind.Beam;
            else if (kind == "ON_COLUMN") return NodeKind.Column;
            else if (kind == "ON_POST") return NodeKind.Post;
            else if (kind == "ON_GRID") return NodeKind.Grid;
            else if (kind == "ON_CANTI") return NodeKind.Canti;
            else if (kind == "ON_SLAB") return NodeKind.Slab;
            else return NodeKind.Other;
        }

        public static List<Node> Extract(XElement xStbNodes)
        {
            // A null container gives null rather than an empty list, so callers must check for it.
            if (xStbNodes == null) return null;

            // Only direct children named StbNode in the STB namespace are read, and other elements
            // are ignored.
            var xNodes = xStbNodes.Elements(XmlUtil.STBNameSpace + "StbNode").ToList();

            var nodes = new List<Node>();

            for(var i = 0; i < xNodes.Count; i++)
            {
                var id = int.Parse(xNodes[i].Attribute("id").Value);
                // Parsed with the invariant culture, independent of system settings.
                var x = double.Parse(xNodes[i].Attribute("X").Value, CultureInfo.InvariantCulture);
                var y = double.Parse(xNodes[i].Attribute("Y").Value, CultureInfo.InvariantCulture);
                var z = double.Parse(xNodes[i].Attribute("Z").Value, CultureInfo.InvariantCulture);
                // The kind attribute is required like the coordinates, so a missing one makes
                // .Value throw.
                var kind = xNodes[i].Attribute("kind").Value;

                nodes.Add(new Node(id, x, y, z, kind));
            }

            // The nodes keep document order, and duplicate ids are not detected.
            return nodes;
        }
    }
}
