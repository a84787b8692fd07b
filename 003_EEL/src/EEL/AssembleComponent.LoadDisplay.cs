/*
 * Builds the viewport preview geometry for three kinds of loads, and shows only loads whose load
 * case is in data.RenderLoadCaseNames. DrawPload turns point loads into force arrows along the
 * global axes and moment arrows on planes at the loaded point, and replaces data.ForceArrows and
 * data.MomentArrows with the new lists. DrawPressureLoad copies each shown pressure load's mesh
 * and value into two lists that stay aligned by index. DrawUload draws each line load as a
 * four-corner surface next to its member, scaled so the largest absolute load sets the arrow size.
 * DrawPolygonCurve approximates a circle with a closed polyline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;

namespace EEL
{
    public sealed partial class AssembleComponent : GH_Component
    {
        #region 扱う変数及び構造体の修正・追加
        public void DrawPload()
        {
            // All nine buffers are emptied first, so calling this again rebuilds the preview
            // rather than adding to the old one.
            XPload.Clear();
            YPload.Clear();
            ZPload.Clear();
            XPload_text.Clear();
            YPload_text.Clear();
            ZPload_text.Clear();
            XPload_point.Clear();
            YPload_point.Clear();
            ZPload_point.Clear();

            //節点荷重の描画
            int i, j;
            int size = 2;
            Point3d p_XPload_Start = new Point3d();
            Point3d p_XPload_End = new Point3d();
            Point3d p_ZPload_Start = new Point3d();
            Point3d p_ZPload_End = new Point3d();
            Line l_XPload = new Line();
            Line l_YPload = new Line();
            Line l_ZPload = new Line();

            // The previous arrows are cleared, and data receives fresh lists at the end of the
            // method.
            data.ForceArrows.Clear();
            var forceArrows = new List<PreviewForceArrow>();
            data.MomentArrows.Clear();
            var momentArrows = new List<PreviewMomentArrow>();

            for (i = 0; i < Pload.Count; i++)
            {
                // PointNumber is 1-based: zero is skipped, and n maps to points[n - 1]. For
                // example, PointNumber 3 draws at points[2].
                if (data.RenderLoadCaseNames.Contains(Pload[i].LoadCase) && Pload[i].PointNumber != 0)
                {
                    p_XPload_Start = points[Pload[i].PointNumber - 1];
                    // Each nonzero component gets its own arrow at the same node, so a load with X
                    // = 5 and Z = -2 yields two arrows and no Y arrow.
                    if (Pload[i].X != 0)
                        forceArrows.Add(new PreviewForceArrow(p_XPload_Start, Vector3d.XAxis, Pload[i].X));

                    if (Pload[i].Y != 0)
                        forceArrows.Add(new PreviewForceArrow(p_XPload_Start, Vector3d.YAxis, Pload[i].Y));

                    if (Pload[i].Z != 0)
                        forceArrows.Add(new PreviewForceArrow(p_XPload_Start, Vector3d.ZAxis, Pload[i].Z));

                    if (Pload[i].MX != 0)
                    {
                        var moment = Pload[i].MX;
                        // The origin is moved onto the node after the world plane is copied, so
                        // the axes stay fixed and only the position changes. The normal of WorldYZ
                        // points along +X, matching the axis of MX.
                        var moment_plane = Plane.WorldYZ;
                        moment_plane.Origin = p_XPload_Start;
                        momentArrows.Add(new PreviewMomentArrow(moment_plane, moment));
                    }

                    if (Pload[i].MY != 0)
                    {
                        var moment = Pload[i].MY;
                        // The X axis is -X and the Y axis is +Z, so the normal, (-X) × Z, is +Y,
                        // matching the axis of MY.
                        var moment_plane = new Plane(Plane.WorldZX.Origin, -Vector3d.XAxis, Vector3d.ZAxis);
                        moment_plane.Origin = p_XPload_Start;
                        momentArrows.Add(new PreviewMomentArrow(moment_plane, moment));
                    }

                    if (Pload[i].MZ != 0)
                    {
                        var moment = Pload[i].MZ;
                        // The normal of WorldXY is +Z, which is the axis of MZ.
                        var moment_plane = Plane.WorldXY;
                        moment_plane.Origin = p_XPload_Start;
                        momentArrows.Add(new PreviewMomentArrow(moment_plane, moment));
                    }
                }
            }

            data.XPload = XPload;
            data.YPload = YPload;
            data.ZPload = ZPload;

            data.ForceArrows = forceArrows;
            data.MomentArrows = momentArrows;
        }

        Curve DrawPolygonCurve(int vertexNumber, double radius, Plane plane)
        {
            Curve circle = new ArcCurve(new Circle(plane, radius));
            Point3d[] points;
            // When includeEnds is true, dividing a closed curve returns vertexNumber points, with
            // no repeated end point.
            double[] parameters = circle.DivideByCount(vertexNumber, true, out points);
            // The array grows by one slot and the first point is copied into it so the polyline
            // closes. For example, vertexNumber 4 gives 5 points, which trace a closed square
            // inscribed in the circle.
            Array.Resize<Point3d>(ref points, points.Length + 1);
            points[points.Length-1] = points[0];
            Curve polygon = new PolylineCurve(points);
            return polygon;
        }



        #region ここから分布荷重部分
        public void DrawPressureLoad()
        {
            PressureLoadDisplay.Clear();
            PressureLoad_text.Clear();

            foreach (var item in Presload)
            {
                if (!data.RenderLoadCaseNames.Contains(item.LoadCase))
                    continue;

                // The mesh list and the text list grow together, so index k of PressureLoad_text
                // labels mesh k.
                PressureLoadDisplay.Add(item.mesh);
                PressureLoad_text.Add(item.Value.ToString());
            }
        }

        public void DrawUload()
        {
            UloadDisplay.Clear();
            Uload_point.Clear();
            Uload_text.Clear();
            // Max throws on an empty sequence, so the method returns before it, once the lists
            // are emptied.
            if (Uload.Count == 0)
                return;
            Surface UloadSurface;

            //分布荷重を描画するサーフェス
            int count1, count2, count3;
            // The absolute value is used so that large negative loads also govern the scale. For
            // example, loads of 3 and -8 give a maximum of 8.
            double maxUloadValue = Uload.Max(x => Math.Abs(x.Value));
            var scalingFactor = LoadPreviewState.GetScalingFactor(maxUloadValue);

            MATRIX.Matrix zeroPointVec = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix vectorP = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix pointI = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix pointJ = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix vectorPrime = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix vectorJPrime = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix localT = new MATRIX.Matrix(3, 3);

            Point3d p_Uload_Strat = new Point3d();
            Point3d p_Uload_End = new Point3d();

            for (count3 = 0; count3 < Uload.Count; count3++)
            {
                if (data.RenderLoadCaseNames.Contains(Uload[count3].LoadCase) &&
                    Uload[count3].LineNumber != 0)
                {
                    count1 = data.elements[Uload[count3].LineNumber - 1].I;
                    count2 = data.elements[Uload[count3].LineNumber - 1].J;

                    pointI[0, 0] = data.nodes[count1].X;
                    pointI[1, 0] = data.nodes[count1].Y;
                    pointI[2, 0] = data.nodes[count1].Z;

                    pointJ[0, 0] = data.nodes[count2].X;
                    pointJ[1, 0] = data.nodes[count2].Y;
                    pointJ[2, 0] = data.nodes[count2].Z;

                    // The end coordinates are rotated into the member's local frame by T, so that
                    // directions 0 to 2 can offset along the local axes.
                    vectorP = T[Uload[count3].LineNumber - 1] * pointI;
                    vectorJPrime = T[Uload[count3].LineNumber - 1] * pointJ;

                    if (Uload[count3].dir == 0 || Uload[count3].dir == 1 || Uload[count3].dir == 2)
                    {
                        if (Uload[count3].dir == 0)
                        {
                            // The offset is minus Value times scalingFactor, so a positive load
                            // draws on the negative side of the axis. For example, Value 10 with a
                            // scale of 0.1 shifts both ends by -1.
                            vectorP[0, 0] -= Uload[count3].Value * scalingFactor;
                            vectorJPrime[0, 0] -= Uload[count3].Value * scalingFactor;
                        }
                        else if (Uload[count3].dir == 1)
                        {
                            vectorP[1, 0] -= Uload[count3].Value * scalingFactor;
                            vectorJPrime[1, 0] -= Uload[count3].Value * scalingFactor;
                        }
                        else if (Uload[count3].dir == 2)
                        {
                            vectorP[2, 0] -= Uload[count3].Value * scalingFactor;
                            vectorJPrime[2, 0] -= Uload[count3].Value * scalingFactor;
                        }

                        localT = T[Uload[count3].LineNumber - 1];

                        // Multiplying by the transpose of T rotates the offset points back from
                        // the member frame into world coordinates.
                        vectorPrime = localT.Trans() * vectorP;
                        vectorJPrime = localT.Trans() * vectorJPrime;
                        p_Uload_Strat.X = vectorPrime[0, 0];
                        p_Uload_Strat.Y = vectorPrime[1, 0];
                        p_Uload_Strat.Z = vectorPrime[2, 0];

                        p_Uload_End.X = vectorJPrime[0, 0];
                        p_Uload_End.Y = vectorJPrime[1, 0];
                        p_Uload_End.Z = vectorJPrime[2, 0];
                    }

                    else if (Uload[count3].dir == 3 || Uload[count3].dir == 4 || Uload[count3].dir == 5)
                    {
                        if (Uload[count3].dir == 3)
                        {
                            p_Uload_Strat.X = pointI[0, 0] - Uload[count3].Value * scalingFactor;
                            p_Uload_Strat.Y = pointI[1, 0];
                            p_Uload_Strat.Z = pointI[2, 0];

                            p_Uload_End.X = pointJ[0, 0] - Uload[count3].Value * scalingFactor;
                            p_Uload_End.Y = pointJ[1, 0];
                            p_Uload_End.Z = pointJ[2, 0];
                        }
                        else if (Uload[count3].dir == 4)
                        {
                            p_Uload_Strat.X = pointI[0, 0];
                            p_Uload_Strat.Y = pointI[1, 0] - Uload[count3].Value * scalingFactor;
                            p_Uload_Strat.Z = pointI[2, 0];

                            p_Uload_End.X = pointJ[0, 0];
                            p_Uload_End.Y = pointJ[1, 0] - Uload[count3].Value * scalingFactor;
                            p_Uload_End.Z = pointJ[2, 0];
                        }
                        else if (Uload[count3].dir == 5)
                        {
                            p_Uload_Strat.X = pointI[0, 0];
                            p_Uload_Strat.Y = pointI[1, 0];
                            p_Uload_Strat.Z = pointI[2, 0] - Uload[count3].Value * scalingFactor;

                            p_Uload_End.X = pointJ[0, 0];
                            p_Uload_End.Y = pointJ[1, 0];
                            p_Uload_End.Z = pointJ[2, 0] - Uload[count3].Value * scalingFactor;
                        }
                    }

                    // The corners run node I, offset I, offset J, node J, so the surface is a band
                    // between the member and its offset copy.
                    UloadSurface = NurbsSurface.CreateFromCorners(points[count1], p_Uload_Strat, p_Uload_End, points[count2]);
                    UloadDisplay.Add(UloadSurface);
                    // The label is rounded to 3 decimals and placed at the midpoint of the offset
                    // edge. Uload_text and Uload_point stay aligned by index with UloadDisplay.
                    Uload_text.Add(Math.Round(Uload[count3].Value, 3).ToString());
                    Uload_point.Add((p_Uload_Strat + p_Uload_End) / 2);
                }
            }

            data.UloadDisplay = UloadDisplay;
        }
        #endregion
        #endregion
    }
}
