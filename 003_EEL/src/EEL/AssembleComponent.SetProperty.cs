using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;

namespace EEL
{
    public sealed partial class AssembleComponent : GH_Component
    {
        /// <summary>
        /// Update Load information (POINT LOADS): PointNumber becomes the 1-based number of the node
        /// at the load point. A point on no node keeps its PointNumber.
        /// </summary>
        public void SetPointLoadNumber()
        {
            for (int i = 0; i < Pload.Count; i++)
            {
                int k = FindNode(data.nodes, Pload[i].Points);
                if (k != -1)
                {
                    Pload[i].PointNumber = k + 1;
                }
            }
            data.Pload = Pload;
        }

        /// <summary>
        /// Update Load information (PRESSURE LOADS): MeshNumber becomes the 1-based element number
        /// (No + 1) of the mesh element whose corner nodes are the corners of the load's mesh.
        /// </summary>
        public void SetPressureLoadNumber()
        {
            foreach (var load in Presload)
            {
                var f = load.mesh.Faces[0];
                var corners = (f.IsQuad ? new[] { f.A, f.B, f.C, f.D } : new[] { f.A, f.B, f.C })
                    .Select(v => FindNode(data.nodes, (Point3d)load.mesh.Vertices[v])).ToList();
                if (corners.Contains(-1)) continue;
                foreach (var me in data.meshelements)
                {
                    var ids = me.indexD == -1 ? new[] { me.indexA, me.indexB, me.indexC } : new[] { me.indexA, me.indexB, me.indexC, me.indexD };
                    if (ids.Length == corners.Count && ids.All(corners.Contains))
                    {
                        load.MeshNumber = me.No + 1;
                        break;
                    }
                }
            }
            data.Presload = Presload;
        }

        //特性値の追加とデータの反映
        public void SetProperty()
        {
            for (int i = 0; i < data.elements.Count; i++)
            {
                GH_Path Member_path = new GH_Path(i);
                int member_type = 0;
                string member_mat = "";
                string member_sec = "";
                if (data.elements[i].sec_no != -1)
                {
                    member_type = SectionList[data.elements[i].sec_no - 1].elementType;
                    member_mat = SectionList[data.elements[i].sec_no - 1].materialType;
                    member_sec = SectionList[data.elements[i].sec_no - 1].profile;
                }
                int start_node = data.elements[i].I + 1;
                int end_node = data.elements[i].J + 1;

                // The same twelve fields in the same order as ModelViewComponent.SetProperty.
                String member_info = String.Format("{0};{1};{2};{3};{4};{5};{6};{7};{8};{9};{10};{11}", data.elements[i].Sec,
                    member_mat, member_sec, member_type, data.elements[i].group, data.elements[i].floorNo, data.elements[i].position, data.elements[i].RotateAxis, data.elements[i].userText,
                    data.elements[i].Mat, start_node, end_node);

                Member_property.Add(member_info, Member_path);
                Member_color.Add(linesColor[i], Member_path);
                Member_line.Add(data.elements[i].ln, Member_path);
            }

            data.Member_color = Member_color;
        }

        /// <summary>
        /// Sorts SectionList into the column, beam and brace lists that the STB export writes, by
        /// the element type each of its StbColumns/Posts, Girders/Beams and Braces blocks reads.
        /// stb_no is the section's 0-based position in its list. Other types are in no list.
        /// </summary>
        public void SetSectionListSTB()
        {
            SectionColumnListSTB.Clear();
            SectionBeamListSTB.Clear();
            SectionBraceListSTB.Clear();
            foreach (var section in SectionList)
            {
                int t = section.elementType;
                List<Section> list =
                    t == (int)DATA.ElementType.柱 || t == (int)DATA.ElementType.間柱 || t == (int)DATA.ElementType.方杖 ? SectionColumnListSTB :
                    t == (int)DATA.ElementType.大梁 || t == (int)DATA.ElementType.小梁 || t == (int)DATA.ElementType.母屋 ? SectionBeamListSTB :
                    t == (int)DATA.ElementType.筋交 || t == (int)DATA.ElementType.トラス ? SectionBraceListSTB : null;
                if (list == null) continue;
                section.stb_no = list.Count;
                list.Add(section);
            }
            data.SectionColumnListSTB = SectionColumnListSTB;
            data.SectionBeamListSTB = SectionBeamListSTB;
            data.SectionBraceListSTB = SectionBraceListSTB;
        }

        /// <summary>
        /// Turns each element's end offsets, given on the member axes (x along the member, then y
        /// and z), into global X, Y and Z offsets for STB. The end offset along x points back
        /// toward the start, as in Render. T must already hold the member axes (DrawCordinate).
        /// </summary>
        public void SetoffsetSTB()
        {
            for (int k = 0; k < data.elements.Count; k++)
            {
                var element = data.elements[k];
                element.offsetStartSTB = ToGlobal(T[k], element.offsetStart[0], element.offsetStart[1], element.offsetStart[2]);
                element.offsetEndSTB = ToGlobal(T[k], -element.offsetEnd[0], element.offsetEnd[1], element.offsetEnd[2]);
            }
        }

        /// <summary>
        /// The rows of t are the member axes, so its transpose takes member components to global.
        /// </summary>
        private static double[] ToGlobal(MATRIX.Matrix t, double x, double y, double z)
        {
            var local = new MATRIX.Matrix(3, 1);
            local[0, 0] = x;
            local[1, 0] = y;
            local[2, 0] = z;
            var global = t.Trans() * local;
            return new double[] { global[0, 0], global[1, 0], global[2, 0] };
        }
    }
}
