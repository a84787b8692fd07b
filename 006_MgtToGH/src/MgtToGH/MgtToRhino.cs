/*
 * Converts importer model data into Rhino geometry and text: a node becomes a point, a frame
 * element becomes a line between its two end nodes, and each frame element can be summarised as
 * one semicolon-joined record. Lookups scan the node, section and material lists for a matching No
 * and take the first hit.
 */
using MgtImporter.Element;
using MgtImporter.Material;
using MgtImporter.Model;
using MgtImporter.Section;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MgtToGH
{
    static class MgtToRhino
    {
        public static Point3d ToPoint3d(Node node)
        {
            return new Point3d(node.X, node.Y, node.Z);
        }

        /// <summary>
        /// Returns Line.Unset instead of throwing when either end node number has no match, so
        /// callers must check the result before using it.
        /// </summary>
        public static Line ToLine(IFrameElement fEle, IReadOnlyList<Node> nodes)
        {
            var node1 = nodes.Where(x => x.No == fEle.NodeNo1).FirstOrDefault();
            var node2 = nodes.Where(x => x.No == fEle.NodeNo2).FirstOrDefault();

            if (node1 is not null && node2 is not null)
            {
                Point3d pt1 = ToPoint3d(node1);
                Point3d pt2 = ToPoint3d(node2);

                return new Line(pt1, pt2);
            }
            else
            {
                return Line.Unset;
            }
        }

        /// <summary>
        /// Each record reads section;material;type;angle;no, with type as the enum's integer value,
        /// e.g. "S1;M1;0;0;12". Elements whose section or material number matches nothing are
        /// skipped, so positions in the result need not line up with frameEs.
        /// </summary>
        public static List<String> GetFrameElementProperty(IReadOnlyList<IFrameElement> frameEs, IReadOnlyList<ISection> sections, IReadOnlyList<IMaterial> materials)
        {
            var output = new List<String>();

            for (int i = 0; i < frameEs.Count; i++)
            {
                IEnumerable<ISection> section = sections.Where(x => x.No == frameEs[i].ProNo);
                IEnumerable<IMaterial> material = materials.Where(x => x.No == frameEs[i].MatNo);

                if (section != null && section.Count() != 0 && material != null && material.Count() != 0)
                {
                    String str1 = section.First().NameRegistered + ";"
                                + material.First().NameRegistered + ";"
                                + ((int)frameEs[i].Type) + ";"
                                + frameEs[i].Angle + ";"
                                + frameEs[i].No;

                    output.Add(str1);
                }
            }

            return output;
        }
    }
}
