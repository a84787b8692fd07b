/*
 * Builds display geometry for each floor load in Fload and, for floors without beams, converts the
 * floor's pressure into uniform line loads on its edges. For each floor it first matches the
 * corner points to model nodes. It then splits the outline into tributary regions with the
 * GetFloorDivideLine helpers and builds a mesh for each region. Where loads are produced, each
 * load value times the region's area is divided by the bordering edge's length and added to
 * UloadFload. The display lists are cleared at the start and handed to data at the end, and the
 * derived loads are appended to Uload.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Rhino;
using Rhino.Geometry;
using Grasshopper;
using Grasshopper.Kernel;
using System.Xml.Linq;

namespace EEL
{
  public sealed partial class AssembleComponent : GH_Component
  {
    /// <summary>
    /// Rebuilds the floor display lists and floor-derived line loads from Fload, data.nodes and
    /// data.LoadList; a four-corner floor takes the beam or no-beam path, and a three-corner floor
    /// only loads its edges in one configuration.
    /// </summary>
    public void DrawFload()
    {
      // The display lists, UloadFload and the label lists are emptied first so the output reflects
      // only the current Fload; Uload itself is not cleared here.
      FloadDisplay.Clear();
      FloadMeshDisplay.Clear();
      FloadBeamDisplay.Clear();
      FloadDivideDisplay.Clear();
      UloadFload.Clear();
      Fload_text.Clear();
      Fload_point.Clear();
      Brep brep;
      double i,j;
      Line line1, line2, line3, line4;
      List<Point3d> beamFrontPoints = new List<Point3d>();
      List<Point3d> beamBackPoints = new List<Point3d>();
      Line line;
      List<Line> lines = new List<Line>();
      // Per-axis tolerance for matching a scaled floor point to a node, in the same units as
      // data.nodes.
      double floorPointsError = 0.001;
      // Rotation angle for the region meshes; this starting value is overwritten for every floor
      // before use.
      double temp2 = Math.PI / 2d;
      for (int b = 0; b < Fload.Count; b++)
      {
        for (int i3 = 0; i3 < Fload[b].FloorPoints.Count; i3++)
        {
          // Linear scan over all nodes. A point matches when each of its coordinates, scaled by
          // dimension, is within floorPointsError of the node's. The break keeps the first match,
          // and PointNumber gets the 1-based node index. With no match, the entry keeps its
          // previous value, and PointNumber must have at least as many entries as FloorPoints.
          for (int i4 = 0; i4 < data.nNode; i4++)
          {
            if (Math.Abs(Fload[b].FloorPoints[i3].X * dimension - data.nodes[i4].X) < floorPointsError)
            {
              if (Math.Abs(Fload[b].FloorPoints[i3].Y * dimension - data.nodes[i4].Y) < floorPointsError)
              {
                if (Math.Abs(Fload[b].FloorPoints[i3].Z * dimension - data.nodes[i4].Z) < floorPointsError)
                {
                  Fload[b].PointNumber[i3] = i4 + 1;
                  break;
                }
              }
            }
          }
        }

        // Every floor's brep is displayed, whatever its point count or settings.
        brep = Fload[b].brep;
        FloadDisplay.Add(brep);
        temp2 = 0;
        // The angle is -π/2 for BeamDirection 0 and π/2 otherwise, then negated unless FloorType
        // is 0 or 2; for example, BeamDirection 1 with FloorType 1 gives -π/2.
        if (Fload[b].BeamDirection == 0)
          temp2 = -Math.PI / 2d;
        else
          temp2 = Math.PI / 2d;
        if (Fload[b].FloorType == 0 || Fload[b].FloorType == 2)
          temp2 *= 1;
        else
          temp2 *= -1;
        // For a four-corner floor, line1 and line2 are opposite edges running the same way, so
        // equal parameters on them face each other. They are P0→P3 and P1→P2 when dir is 2 and
        // BeamDirection is 0, otherwise P0→P1 and P3→P2.
        if (Fload[b].FloorPoints.Count == 4)
        {
          if (Fload[b].dir == 2 && Fload[b].BeamDirection == 0)
          {
            line1 = new Line(Fload[b].FloorPoints[0], Fload[b].FloorPoints[3]);
            line2 = new Line(Fload[b].FloorPoints[1], Fload[b].FloorPoints[2]);
            line3 = new Line(Fload[b].FloorPoints[0], Fload[b].FloorPoints[1]);
            line4 = new Line(Fload[b].FloorPoints[3], Fload[b].FloorPoints[2]);
          }
          else
          {
            line1 = new Line(Fload[b].FloorPoints[0], Fload[b].FloorPoints[1]);
            line2 = new Line(Fload[b].FloorPoints[3], Fload[b].FloorPoints[2]);
            line3 = new Line(Fload[b].FloorPoints[0], Fload[b].FloorPoints[3]);
            line4 = new Line(Fload[b].FloorPoints[1], Fload[b].FloorPoints[2]);
          }
          List<Point3d> p = new List<Point3d>();
          // Without beams, the whole quad is one panel; p lists its corners in order around the
          // outline, and this is the only four-corner path that creates loads.
          if (Fload[b].BeamCount == 0)
          {
            p.Add(line1.From);
            p.Add(line1.To);
            p.Add(line2.To);
            p.Add(line2.From);

            Mesh mesh1;
            Vector3d center1;
            Mesh mesh2;
            Vector3d center2;
            double temp1;
            double temp3 = 0;
            double temp4 = 0;
            double temp5 = 0;
            // line_w joins the far ends of line1 and line2, line_w2 the near ends; in dir 1 these
            // are the two edges whose lengths spread the region loads.
            Line line_w = new Line(line1.To, line2.To);
            Line line_w2 = new Line(line1.From, line2.From);
            // inputP holds the far-edge endpoints and NO two zeros; the same pair is passed with
            // every load made for this floor.
            List<Point3d> inputP = new List<Point3d>();
            inputP.Add(new Point3d(line_w.From));
            inputP.Add(new Point3d(line_w.To));
            List<int> NO = new List<int>();
            NO.Add(0);
            NO.Add(0);
            // LoadList entries hold flat groups of three strings. LNUM is the number of whole
            // groups, and any trailing one or two strings are ignored. In group n, the string at
            // 3n is passed to Assemble_ULoad and the one at 3n+1 is parsed as the load value.
            int LNUM = data.LoadList[Fload[b].LoadIndex].p.Count / 3;

            
            switch (Fload[b].dir)
            {
              // dir 1 uses the single divide line from GetFloorDivideLine2, which splits the quad
              // into one region beside p1–p2 and one beside p3–p0.
              case 1:
                lines = GetFloorDivideLine2(p);
                FloadDivideDisplay.AddRange(lines);
                center1 = new Vector3d(p[1] - p[2]);
                mesh1 = CreateMeshFromPoints(p[1], lines[0].From, lines[0].To, p[2]);
                // The rotation turns the mesh about its own edge, which changes only its
                // placement, so the computed area is the same as before rotating.
                mesh1.Transform(Transform.Rotation(temp2, center1, p[1]));
                temp1 = AreaMassProperties.Compute(mesh1).Area;
                for (int n = 0; n < LNUM; n++)
                {
                  // double.Parse reads with the current culture and throws on a string that is not
                  // a number.
                  temp3 = double.Parse(data.LoadList[Fload[b].LoadIndex].p[3 * n + 1]);
                  // Spreads the region's total load evenly along the edge: value times area over
                  // edge length. A value of 5 on an area of 6 beside an edge 4 long gives 7.5 per
                  // unit length; a zero-length edge divides by zero.
                  temp4 = temp3 * temp1 / line_w.Length;
                  // One load is created per load group, so a floor with two groups gets two loads
                  // on this edge.
                  UloadFload.Add(new Assemble_ULoad(line_w, inputP, NO, 0, temp4, data.LoadList[Fload[b].LoadIndex].p[3 * n], Fload[b].fdir, true));
                }
                // The second region borders p3–p0, and its load is spread over line_w2's length.
                center2 = new Vector3d(p[3] - p[0]);
                mesh2 = CreateMeshFromPoints(p[3], lines[0].To, lines[0].From, p[0]);
                mesh2.Transform(Transform.Rotation(temp2, center2, p[3]));
                temp5 = AreaMassProperties.Compute(mesh2).Area;
                for (int n = 0; n < LNUM; n++)
                {
                  temp3 = double.Parse(data.LoadList[Fload[b].LoadIndex].p[3 * n + 1]);
                  temp4 = temp3 * temp5 / line_w2.Length;
                  UloadFload.Add(new Assemble_ULoad(line_w2, inputP, NO, 0, temp4, data.LoadList[Fload[b].LoadIndex].p[3 * n], Fload[b].fdir, true));
                }
                break;
              // dir 2 takes four lines from GetFloorDivideLine. Consecutive lines bound four
              // regions, alternating quadrilateral, triangle, quadrilateral, triangle. Each region
              // is loaded along the edge joining the start points of its two bounding lines.
              case 2:
                lines = GetFloorDivideLine(p);
                FloadDivideDisplay.AddRange(lines);
                center1 = new Vector3d(lines[0].From - lines[1].From);
                mesh1 = CreateMeshFromPoints(
                  lines[0].From, lines[0].To, lines[1].To, lines[1].From);
                mesh1.Transform(Transform.Rotation(temp2, center1, lines[0].From));
                line = new Line(lines[0].From, lines[1].From);
                temp1 = AreaMassProperties.Compute(mesh1).Area;
                for (int n = 0; n < LNUM; n++)
                {
                  temp3 = double.Parse(data.LoadList[Fload[b].LoadIndex].p[3 * n + 1]);
                  temp4 = temp3 * temp1 / line.Length;
                  UloadFload.Add(new Assemble_ULoad(line, inputP, NO, 0, temp4, data.LoadList[Fload[b].LoadIndex].p[3 * n], Fload[b].fdir, true));
                }
                // The triangle between lines[1] and lines[2] uses only lines[1].To as its inner
                // point.
                center1 = new Vector3d(lines[1].From - lines[2].From);
                mesh2 = CreateMeshFrom3Points(
                  lines[1].From, lines[1].To, lines[2].From);
                mesh2.Transform(Transform.Rotation(temp2, center1, lines[1].From));
                line = new Line(lines[1].From, lines[2].From);
                temp1 = AreaMassProperties.Compute(mesh2).Area;
                for (int n = 0; n < LNUM; n++)
                {
                  temp3 = double.Parse(data.LoadList[Fload[b].LoadIndex].p[3 * n + 1]);
                  temp4 = temp3 * temp1 / line.Length;
                  UloadFload.Add(new Assemble_ULoad(line, inputP, NO, 0, temp4, data.LoadList[Fload[b].LoadIndex].p[3 * n], Fload[b].fdir, true));
                }
                // Second quadrilateral, bounded by lines[2] and lines[3].
                center2 = new Vector3d(lines[2].From - lines[3].From);
                mesh2 = CreateMeshFromPoints(
                  lines[2].From, lines[2].To, lines[3].To, lines[3].From);
                mesh2.Transform(Transform.Rotation(temp2, center2, lines[2].From));
                line = new Line(lines[2].From, lines[3].From);
                temp1 = AreaMassProperties.Compute(mesh2).Area;
                for (int n = 0; n < LNUM; n++)
                {
                  temp3 = double.Parse(data.LoadList[Fload[b].LoadIndex].p[3 * n + 1]);
                  temp4 = temp3 * temp1 / line.Length;
                  UloadFload.Add(new Assemble_ULoad(line, inputP, NO, 0, temp4, data.LoadList[Fload[b].LoadIndex].p[3 * n], Fload[b].fdir, true));
                }
                // The closing triangle wraps from lines[3] back to lines[0]'s start, completing
                // the outline.
                center1 = new Vector3d(lines[3].From - lines[0].From);
                mesh1 = CreateMeshFrom3Points(
                  lines[3].From, lines[3].To, lines[0].From);
                mesh1.Transform(Transform.Rotation(temp2, center1, lines[3].From));
                line = new Line(lines[3].From, lines[0].From);
                temp1 = AreaMassProperties.Compute(mesh1).Area;
                for (int n = 0; n < LNUM; n++)
                {
                  temp3 = double.Parse(data.LoadList[Fload[b].LoadIndex].p[3 * n + 1]);
                  temp4 = temp3 * temp1 / line.Length;
                  UloadFload.Add(new Assemble_ULoad(line, inputP, NO, 0, temp4, data.LoadList[Fload[b].LoadIndex].p[3 * n], Fload[b].fdir, true));
                }
                break;
              // Any other dir value gives no divide lines and no loads for this floor.
              default:
                break;
            }
          }
          else
          {
            // With beams, BeamCount beams split the floor into BeamCount+1 panels. Each panel is
            // divided and meshed as above, and the meshes go to FloadMeshDisplay, but this branch
            // creates no Assemble_ULoad. The beam point lists are reset for each floor.
            beamFrontPoints.Clear(); beamBackPoints.Clear();
            Mesh mesh2,mesh3,mesh4,mesh5;
            Vector3d center2,center3,center4,center5;
            for (int n = 0; n < Fload[b].BeamCount; n++)
            {
              // p is cleared every iteration, because the middle-beam case appends to it without
              // clearing.
              p.Clear();
              i = 1d / (Fload[b].BeamCount + 1);//等分大小
              // Beam n sits at fraction (n+1)/(BeamCount+1) along both edges. With BeamCount 2, i
              // is 1/3 and the beams fall at 1/3 and 2/3.
              j = (n + 1) * i;
              beamFrontPoints.Add(line1.PointAt(j));
              beamBackPoints.Add(line2.PointAt(j));

              // The beam itself is drawn as a straight line between its points on line1 and line2.
              line = new Line(beamFrontPoints[n], beamBackPoints[n]);
              FloadBeamDisplay.Add(line);

              // The first beam closes the panel that starts at the start edge, parameter 0 on both
              // line1 and line2.
              if (n == 0)
              {
                p.Add(line1.PointAt(0.0));
                p.Add(beamFrontPoints[n]);
                p.Add(beamBackPoints[n]);
                p.Add(line2.PointAt(0.0));

                switch (Fload[b].dir)
                {
                  case 1:
                    lines = GetFloorDivideLine2(p);
                    FloadDivideDisplay.AddRange(lines);
                    center2 = new Vector3d(p[1] - p[2]);
                    mesh2 = CreateMeshFromPoints(p[1], lines[0].From, lines[0].To, p[2]);
                    mesh2.Transform(Transform.Rotation(temp2, center2, p[1]));
                    FloadMeshDisplay.Add(mesh2);
                    center5 = new Vector3d(p[3] - p[0]);
                    mesh5 = CreateMeshFromPoints(p[3], lines[0].To, lines[0].From, p[0]);
                    mesh5.Transform(Transform.Rotation(temp2, center5, p[3]));
                    FloadMeshDisplay.Add(mesh5);
                    break;
                  case 2:
                    lines = GetFloorDivideLine(p);
                    FloadDivideDisplay.AddRange(lines);
                    center2 = new Vector3d(lines[0].From - lines[1].From);
                    mesh2 = CreateMeshFromPoints(lines[0].From, lines[0].To, lines[1].To, lines[1].From);
                    mesh2.Transform(Transform.Rotation(temp2, center2, lines[0].From));
                    FloadMeshDisplay.Add(mesh2);
                    center3 = new Vector3d(lines[1].From - lines[2].From);
                    mesh3 = CreateMeshFrom3Points(lines[1].From, lines[1].To, lines[2].From);
                    mesh3.Transform(Transform.Rotation(temp2, center3, lines[1].From));
                    FloadMeshDisplay.Add(mesh3);
                    center4 = new Vector3d(lines[2].From - lines[3].From);
                    mesh4 = CreateMeshFromPoints(lines[2].From, lines[2].To, lines[3].To, lines[3].From);
                    mesh4.Transform(Transform.Rotation(temp2, center4, lines[2].From));
                    FloadMeshDisplay.Add(mesh4);
                    center5 = new Vector3d(lines[3].From - lines[0].From);
                    mesh5 = CreateMeshFrom3Points(lines[3].From, lines[3].To, lines[0].From);
                    mesh5.Transform(Transform.Rotation(temp2, center5, lines[3].From));
                    FloadMeshDisplay.Add(mesh5);
                    break;
                }

                // A single beam is also the last one, and the else branch below is never reached
                // for n 0, so the panel from the beam to the end edge is built here.
                if (Fload[b].BeamCount == 1)
                {
                  p.Clear();
                  p.Add(beamFrontPoints[n]);
                  p.Add(line1.PointAt(1.0));
                  p.Add(line2.PointAt(1.0));
                  p.Add(beamBackPoints[n]);

                  switch (Fload[b].dir)
                  {
                    case 1:
                      lines = GetFloorDivideLine2(p);
                      FloadDivideDisplay.AddRange(lines);
                      center2 = new Vector3d(p[1] - p[2]);
                      mesh2 = CreateMeshFromPoints(p[1], lines[0].From, lines[0].To, p[2]);
                      mesh2.Transform(Transform.Rotation(temp2, center2, p[1]));
                      FloadMeshDisplay.Add(mesh2);
                      center5 = new Vector3d(p[3] - p[0]);
                      mesh5 = CreateMeshFromPoints(p[3], lines[0].To, lines[0].From, p[0]);
                      mesh5.Transform(Transform.Rotation(temp2, center5, p[3]));
                      FloadMeshDisplay.Add(mesh5);
                      break;
                    case 2:
                      lines = GetFloorDivideLine(p);
                      FloadDivideDisplay.AddRange(lines);
                      center2 = new Vector3d(lines[0].From - lines[1].From);
                      mesh2 = CreateMeshFromPoints(lines[0].From, lines[0].To, lines[1].To, lines[1].From);
                      mesh2.Transform(Transform.Rotation(temp2, center2, lines[0].From));
                      FloadMeshDisplay.Add(mesh2);
                      center3 = new Vector3d(lines[1].From - lines[2].From);
                      mesh3 = CreateMeshFrom3Points(lines[1].From, lines[1].To, lines[2].From);
                      mesh3.Transform(Transform.Rotation(temp2, center3, lines[1].From));
                      FloadMeshDisplay.Add(mesh3);
                      center4 = new Vector3d(lines[2].From - lines[3].From);
                      mesh4 = CreateMeshFromPoints(lines[2].From, lines[2].To, lines[3].To, lines[3].From);
                      mesh4.Transform(Transform.Rotation(temp2, center4, lines[2].From));
                      FloadMeshDisplay.Add(mesh4);
                      center5 = new Vector3d(lines[3].From - lines[0].From);
                      mesh5 = CreateMeshFrom3Points(lines[3].From, lines[3].To, lines[0].From);
                      mesh5.Transform(Transform.Rotation(temp2, center5, lines[3].From));
                      FloadMeshDisplay.Add(mesh5);
                      break;
                  }
                }
              }
              else
              {
                // On the last of several beams, two panels are built: the one between the previous
                // beam and this one, then the closing panel out to parameter 1.
                if (n == Fload[b].BeamCount - 1)
                {
                  p.Clear();
                  p.Add(beamFrontPoints[n - 1]);
                  p.Add(beamFrontPoints[n]);
                  p.Add(beamBackPoints[n]);
                  p.Add(beamBackPoints[n - 1]);

                  switch (Fload[b].dir)
                  {
                    case 1:
                      lines = GetFloorDivideLine2(p);
                      FloadDivideDisplay.AddRange(lines);
                      center2 = new Vector3d(p[1] - p[2]);
                      mesh2 = CreateMeshFromPoints(p[1], lines[0].From, lines[0].To, p[2]);
                      mesh2.Transform(Transform.Rotation(temp2, center2, p[1]));
                      FloadMeshDisplay.Add(mesh2);
                      center5 = new Vector3d(p[3] - p[0]);
                      mesh5 = CreateMeshFromPoints(p[3], lines[0].To, lines[0].From, p[0]);
                      mesh5.Transform(Transform.Rotation(temp2, center5, p[3]));
                      FloadMeshDisplay.Add(mesh5);
                      break;
                    case 2:
                      lines = GetFloorDivideLine(p);
                      FloadDivideDisplay.AddRange(lines);
                      center2 = new Vector3d(lines[0].From - lines[1].From);
                      mesh2 = CreateMeshFromPoints(lines[0].From, lines[0].To, lines[1].To, lines[1].From);
                      mesh2.Transform(Transform.Rotation(temp2, center2, lines[0].From));
                      FloadMeshDisplay.Add(mesh2);
                      center3 = new Vector3d(lines[1].From - lines[2].From);
                      mesh3 = CreateMeshFrom3Points(lines[1].From, lines[1].To, lines[2].From);
                      mesh3.Transform(Transform.Rotation(temp2, center3, lines[1].From));
                      FloadMeshDisplay.Add(mesh3);
                      center4 = new Vector3d(lines[2].From - lines[3].From);
                      mesh4 = CreateMeshFromPoints(lines[2].From, lines[2].To, lines[3].To, lines[3].From);
                      mesh4.Transform(Transform.Rotation(temp2, center4, lines[2].From));
                      FloadMeshDisplay.Add(mesh4);
                      center5 = new Vector3d(lines[3].From - lines[0].From);
                      mesh5 = CreateMeshFrom3Points(lines[3].From, lines[3].To, lines[0].From);
                      mesh5.Transform(Transform.Rotation(temp2, center5, lines[3].From));
                      FloadMeshDisplay.Add(mesh5);
                      break;
                  }

                  // Closing panel from the last beam to the end edge.
                  p.Clear();
                  p.Add(beamFrontPoints[n]);
                  p.Add(line1.PointAt(1.0));
                  p.Add(line2.PointAt(1.0));
                  p.Add(beamBackPoints[n]);

                  switch (Fload[b].dir)
                  {
                    case 1:
                      lines = GetFloorDivideLine2(p);
                      FloadDivideDisplay.AddRange(lines);
                      center2 = new Vector3d(p[1] - p[2]);
                      mesh2 = CreateMeshFromPoints(p[1], lines[0].From, lines[0].To, p[2]);
                      mesh2.Transform(Transform.Rotation(temp2, center2, p[1]));
                      FloadMeshDisplay.Add(mesh2);
                      center5 = new Vector3d(p[3] - p[0]);
                      mesh5 = CreateMeshFromPoints(p[3], lines[0].To, lines[0].From, p[0]);
                      mesh5.Transform(Transform.Rotation(temp2, center5, p[3]));
                      FloadMeshDisplay.Add(mesh5);
                      break;
                    case 2:
                      lines = GetFloorDivideLine(p);
                      FloadDivideDisplay.AddRange(lines);
                      center2 = new Vector3d(lines[0].From - lines[1].From);
                      mesh2 = CreateMeshFromPoints(lines[0].From, lines[0].To, lines[1].To, lines[1].From);
                      mesh2.Transform(Transform.Rotation(temp2, center2, lines[0].From));
                      FloadMeshDisplay.Add(mesh2);
                      center3 = new Vector3d(lines[1].From - lines[2].From);
                      mesh3 = CreateMeshFrom3Points(lines[1].From, lines[1].To, lines[2].From);
                      mesh3.Transform(Transform.Rotation(temp2, center3, lines[1].From));
                      FloadMeshDisplay.Add(mesh3);
                      center4 = new Vector3d(lines[2].From - lines[3].From);
                      mesh4 = CreateMeshFromPoints(lines[2].From, lines[2].To, lines[3].To, lines[3].From);
                      mesh4.Transform(Transform.Rotation(temp2, center4, lines[2].From));
                      FloadMeshDisplay.Add(mesh4);
                      center5 = new Vector3d(lines[3].From - lines[0].From);
                      mesh5 = CreateMeshFrom3Points(lines[3].From, lines[3].To, lines[0].From);
                      mesh5.Transform(Transform.Rotation(temp2, center5, lines[3].From));
                      FloadMeshDisplay.Add(mesh5);
                      break;
                  }
                }
                else
                {
                  // A middle beam only adds the panel behind it; the end panels come from the
                  // first and last iterations, and p is empty here from the clear at the loop top.
                  p.Add(beamFrontPoints[n - 1]);
                  p.Add(beamFrontPoints[n]);
                  p.Add(beamBackPoints[n]);
                  p.Add(beamBackPoints[n - 1]);

                  switch (Fload[b].dir)
                  {
                    case 1:
                      lines = GetFloorDivideLine2(p);
                      FloadDivideDisplay.AddRange(lines);
                      center2 = new Vector3d(p[1] - p[2]);
                      mesh2 = CreateMeshFromPoints(p[1], lines[0].From, lines[0].To, p[2]);
                      mesh2.Transform(Transform.Rotation(temp2, center2, p[1]));
                      FloadMeshDisplay.Add(mesh2);
                      center5 = new Vector3d(p[3] - p[0]);
                      mesh5 = CreateMeshFromPoints(p[3], lines[0].To, lines[0].From, p[0]);
                      mesh5.Transform(Transform.Rotation(temp2, center5, p[3]));
                      FloadMeshDisplay.Add(mesh5);
                      break;
                    case 2:
                      lines = GetFloorDivideLine(p);
                      FloadDivideDisplay.AddRange(lines);
                      center2 = new Vector3d(lines[0].From - lines[1].From);
                      mesh2 = CreateMeshFromPoints(lines[0].From, lines[0].To, lines[1].To, lines[1].From);
                      mesh2.Transform(Transform.Rotation(temp2, center2, lines[0].From));
                      FloadMeshDisplay.Add(mesh2);
                      center3 = new Vector3d(lines[1].From - lines[2].From);
                      mesh3 = CreateMeshFrom3Points(lines[1].From, lines[1].To, lines[2].From);
                      mesh3.Transform(Transform.Rotation(temp2, center3, lines[1].From));
                      FloadMeshDisplay.Add(mesh3);
                      center4 = new Vector3d(lines[2].From - lines[3].From);
                      mesh4 = CreateMeshFromPoints(lines[2].From, lines[2].To, lines[3].To, lines[3].From);
                      mesh4.Transform(Transform.Rotation(temp2, center4, lines[2].From));
                      FloadMeshDisplay.Add(mesh4);
                      center5 = new Vector3d(lines[3].From - lines[0].From);
                      mesh5 = CreateMeshFrom3Points(
                        lines[3].From, lines[3].To, lines[0].From);
                      mesh5.Transform(Transform.Rotation(temp2, center5, lines[3].From));
                      FloadMeshDisplay.Add(mesh5);
                      break;
                  }
                }
              }
            }
          }
        }
        else if (Fload[b].FloorPoints.Count == 3)
        {
          // A three-corner floor makes loads only when dir is 2, BeamDirection is 0 and there are
          // no beams. Any other three-corner setting adds just the brep and the label.
          if (Fload[b].dir == 2 && Fload[b].BeamDirection == 0 && Fload[b].BeamCount == 0)
          {
            List<Point3d> p1 = new List<Point3d>();
            p1.Add(Fload[b].FloorPoints[0]);
            p1.Add(Fload[b].FloorPoints[1]);
            p1.Add(Fload[b].FloorPoints[2]);
            Mesh mesh1, mesh2, mesh3;
            double temp1 = 0.0;
            double temp3 = 0.0;
            double temp4 = 0.0;
            List<Point3d> inputP = new List<Point3d>();
            inputP.Add(new Point3d(Fload[b].FloorPoints[0]));
            inputP.Add(new Point3d(Fload[b].FloorPoints[1]));
            List<int> N0 = new List<int>();
            N0.Add(0);
            N0.Add(0);
            // Each edge Pk→Pk+1 forms a triangle with lines[k].To from GetFloorDivideLineTriangle.
            // That triangle's area over the edge length gives the edge load.
            lines = GetFloorDivideLineTriangle(p1);
            FloadDivideDisplay.AddRange(lines);
            mesh1 = CreateMeshFrom3Points(
              p1[0], p1[1], lines[0].To);
            line = new Line(p1[0], p1[1]);
            temp1 = AreaMassProperties.Compute(mesh1).Area;
            // Only the first load group is used: p[1] is parsed once as the value, and p[0] is
            // passed for all three edges, unlike the quad path, which loops over every group.
            temp3 = double.Parse(data.LoadList[Fload[b].LoadIndex].p[1]);
            temp4 = temp3 * temp1 / line.Length; 
            UloadFload.Add(new Assemble_ULoad(line,inputP,N0, 0, temp4, data.LoadList[Fload[b].LoadIndex].p[0], Fload[b].fdir, true));
            mesh2 = CreateMeshFrom3Points(
              p1[1], p1[2], lines[1].To);
            line = new Line(p1[1], p1[2]);
            temp1 = AreaMassProperties.Compute(mesh2).Area;
            temp4 = temp3 * temp1 / line.Length;
            UloadFload.Add(new Assemble_ULoad(line, inputP, N0, 0, temp4, data.LoadList[Fload[b].LoadIndex].p[0], Fload[b].fdir, true));
            mesh3 = CreateMeshFrom3Points(
              p1[2], p1[0], lines[2].To);
            line = new Line(p1[2], p1[0]);
            temp1 = AreaMassProperties.Compute(mesh3).Area;
            temp4 = temp3 * temp1 / line.Length;
            UloadFload.Add(new Assemble_ULoad(line, inputP, N0, 0, temp4, data.LoadList[Fload[b].LoadIndex].p[0], Fload[b].fdir, true));
          }
          
        }

        // The label sits at the midpoint of P0→P2: the diagonal's midpoint for a quad, an edge
        // midpoint for a triangle. It needs at least three floor points, and fewer would throw
        // here. Fload_text and Fload_point get one entry per floor and stay parallel.
        line = new Line(Fload[b].FloorPoints[0], Fload[b].FloorPoints[2]);
        Fload_text.Add(Fload[b].LoadName);
        Fload_point.Add(new Point3d(line.PointAt(0.5)));
      }
      // Floor-derived loads are appended to whatever Uload already holds.
      Uload.AddRange(UloadFload);

      // These assign the same list objects, not copies, so the Clear calls at the start of the
      // next DrawFload also empty what data refers to.
      data.FloadDisplay = FloadDisplay;
      data.FloadBeamDisplay = FloadBeamDisplay;
      data.FloadDivideDisplay = FloadDivideDisplay;
      data.FloadMeshDisplay = FloadMeshDisplay;

    }
  }
}
