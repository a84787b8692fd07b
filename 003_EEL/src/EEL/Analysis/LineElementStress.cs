/*
 * Turns uniform member loads into end shears, end moments and a midspan moment (CMQ), folds these
 * into the analysed end forces of each line element, fits a quadratic along the member for every
 * stress component, and builds colored Rhino diagrams from the fits. BeamStress and TrussStress
 * add a list of CMQ to the end values first. Each LineElementStressDistribution then runs
 * DistributionCalculation, which has to come last because it adds the end average into CValue and
 * fixes the coefficients. LineElementStressPostProcessing hands one component of every element to
 * a LineElementStressDiagram, which samples the fits into a mesh, lines and labels that
 * DrawStressDiagram renders in a Grasshopper preview.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EEL.Analysis
{
    /// <summary>
    /// Per-member load results: N and Q are the end forces at i and j, C the end moments about
    /// local y and z, and My and Mz the moments at the middle. Every value defaults to 0, so an
    /// unloaded direction adds nothing when a list of these is summed into a stress.
    /// </summary>
    public class CMQ
    {
        public double Ni { get; set; }

        public double Nj { get; set; }

        public double Qyi { get; set; }

        public double Qyj { get; set; }

        public double Czi { get; set; }

        public double Czj { get; set; }

        public double Mz { get; set; }

        public double Qzi { get; set; }

        public double Qzj { get; set; }

        public double Cyi { get; set; }

        public double Cyj { get; set; }

        public double My { get; set; }

        public CMQ()
        {

        }

        /// <summary>
        /// CMQの局所座標系の変換を行います。戻り値はiNodeCMQとjNodeCMQです。
        /// </summary>
        /// <param name="TT"></param>
        /// <returns></returns>
        public List<double[]> TransformToGlobal(MATRIX.Matrix TT)
        {
            // Force vectors hold (N, Qy, Qz) for each end. Moment vectors leave index 0 at zero,
            // so no torsion is carried, and put Cy and Cz in the y and z slots.
            MATRIX.Matrix iN = new MATRIX.Matrix(3, 1), jN = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix iC = new MATRIX.Matrix(3, 1), jC = new MATRIX.Matrix(3, 1);
            iN[0, 0] = Ni;
            iN[1, 0] = Qyi;
            iN[2, 0] = Qzi;
            jN[0, 0] = Nj;
            jN[1, 0] = Qyj;
            jN[2, 0] = Qzj;
            iC[1, 0] = Cyi;
            iC[2, 0] = Czi;
            jC[1, 0] = Cyj;
            jC[2, 0] = Czj;
            MATRIX.Matrix iNL = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix jNL = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix iCL = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix jCL = new MATRIX.Matrix(3, 1);
            // Each 3-vector is multiplied by TT, so the results are in whatever frame TT maps
            // into. The middle moments My and Mz are not part of the output.
            iNL = TT * iN;
            jNL = TT * jN;
            iCL = TT * iC;
            jCL = TT * jC;
            // Each end comes out as [Fx, Fy, Fz, Mx, My, Mz], and the returned list is always the
            // i end first, then the j end.
            double[] iNodeCMQ = new double[] { iNL[0, 0], iNL[1, 0], iNL[2, 0], iCL[0, 0], iCL[1, 0], iCL[2, 0] };
            double[] jNodeCMQ = new double[] { jNL[0, 0], jNL[1, 0], jNL[2, 0], jCL[0, 0], jCL[1, 0], jCL[2, 0] };
            return new List<double[]> { iNodeCMQ, jNodeCMQ };
        }
    }

    public class CMQforUniformLoad : CMQ
    {
        /// <summary>
        /// loadVector holds the per-length load along local x, y and z. The y load bends about z,
        /// so it uses the z joint codes, kiz, kjz and EIz; the z load uses the y set. A zero
        /// component skips its block and leaves those properties at 0.
        /// </summary>
        public CMQforUniformLoad(double[] loadVector,
                double jointIy, double jointJy, double jointIz, double jointJz,
                double kiy, double kjy, double kiz, double kjz, double EIy, double EIz, double length)
        {
            if (Math.Abs(loadVector[0]) > 0)
            {
                // The axial load is split evenly between the ends: w = 4 over length 5 gives Ni =
                // Nj = 10.
                double N = loadVector[0] * length / 2;
                Ni = N;
                Nj = N;
            }
            if (Math.Abs(loadVector[1]) > 0)
            {
                double[] CMQ_y_value = CMQCalculationforUniformLoad(loadVector[1], jointIz, jointJz, kiz, kjz, EIz, length);
                Qyi = CMQ_y_value[3];
                Qyj = CMQ_y_value[4];
                // Moments from the y load are stored negated, while those from the z load below
                // keep the sign CMQCalculationforUniformLoad returns. BeamStress depends on this
                // when it adds Czi but subtracts Cyi.
                Czi = -CMQ_y_value[0];
                Czj = -CMQ_y_value[1];
                Mz = -CMQ_y_value[2];
            }
            if (Math.Abs(loadVector[2]) > 0)
            {
                double[] CMQ_z_value = CMQCalculationforUniformLoad(loadVector[2], jointIy, jointJy, kiy, kjy, EIy, length);
                Qzi = CMQ_z_value[3];
                Qzj = CMQ_z_value[4];
                Cyi = CMQ_z_value[0];
                Cyj = CMQ_z_value[1];
                My = CMQ_z_value[2];
            }
        }

        /// <summary>
        /// Returns [Ci, Cj, M0, Qi, Qj] for a uniform load w. Joint code 0 gives zero end moment, 1
        /// gives the fully fixed values, and any other code uses ki or kj as a rotational spring.
        /// M0 is w·L²/8 in every branch.
        /// </summary>
        public double[] CMQCalculationforUniformLoad(double w, double jointI, double jointJ, double ki, double kj, double EI, double length)
        {
            double Cyi = 0, Cyj = 0, My = 0, Qyi = 0, Qyj = 0;
            double jointPin = 0, pinStiffness = 0, fixityN = 0, fixityM = 0, A = 0, B = 0;
            double kiNew = 0, kjNew = 0;
            double kii = 0, kij = 0, kji = 0, kjj = 0;
            // With both ends at code 0, w = 10 and L = 6 give Qi = Qj = 30 and M0 = 45, with no
            // end moments.
            if (jointI == 0 && jointJ == 0)
            {
                Cyi = 0;
                Cyj = 0;
                Qyi = w * length / 2;
                Qyj = w * length / 2;
                My = w * length * length / 8;
            }
            else if (jointI == 1 && jointJ == 1)
            {
                // With both ends at code 1, w = 10 and L = 6 give Ci = Cj = -30.
                Cyi = -w * length * length / 12;
                Cyj = -w * length * length / 12;
                Qyi = w * length / 2;
                Qyj = w * length / 2;
                My = w * length * length / 8;
            }
            else if (jointI == 0 && jointJ == 1)
            {
                // With the free end at i, the other end takes -w·L²/8 and the larger 5/8 share of
                // the shear. For w = 10 and L = 6 this gives Cj = -45, Qi = 22.5 and Qj = 37.5.
                Cyi = 0;
                Cyj = -w * length * length / 8;
                Qyi = 3 * w * length / 8;
                Qyj = 5 * w * length / 8;
                My = w * length * length / 8;
            }
            else if (jointI == 1 && jointJ == 0)
            {
                // Mirror of the previous case, with the moment-carrying end at i.
                Cyi = -w * length * length / 8;
                Cyj = 0;
                Qyi = 5 * w * length / 8;
                Qyj = 3 * w * length / 8;
                My = w * length * length / 8;
            }
            else if (jointI == 0 && jointJ != 0)
            {
                // This branch is reached only when jointJ is neither 0 nor 1. fixityM + fixityN/2
                // adds up to -w·L²/8, which the spring factor then scales down. As kj grows, the
                // factor tends to 1 and Cyj tends to the code-1 value of the previous branches.
                fixityN = -w * length * length / 12;
                fixityM = -w * length * length / 12;
                jointPin = w * length / 2;
                pinStiffness = w * length / 2;
                Cyi = 0;
                // Spring at j only; kj of zero divides by zero.
                Cyj = (fixityM + 0.5 * fixityN) / (1 + 3 * EI / (kj * length));
                // The shears are corrected by end-moment equilibrium. With Cyi = 0, Cyj = -45 and
                // L = 6, Qi = 30 - 7.5 = 22.5 and Qj = 37.5, the same as the pin-fixed case.
                Qyi = jointPin - (Cyi - Cyj) / length;
                Qyj = pinStiffness + (Cyi - Cyj) / length;
                My = w * length * length / 8;
            }
            else if (jointI != 0 && jointJ == 0)
            {
                fixityN = -w * length * length / 12;
                fixityM = -w * length * length / 12;
                jointPin = w * length / 2;
                pinStiffness = w * length / 2;
                // Mirror of the spring-at-j case. With EI positive, a ki of zero makes the ratio
                // infinite in double arithmetic, so Cyi comes out 0, the code-0 result.
                Cyi = (fixityN + 0.5 * fixityM) / (1 + 3 * EI / (ki * length));
                Cyj = 0;
                Qyi = jointPin - (Cyi - Cyj) / length;
                Qyj = pinStiffness + (Cyi - Cyj) / length;
                My = w * length * length / 8;
            }
            else
            {
                // Both codes are non-zero and not both 1, so at least one end is a spring. An end
                // with code 1 gets a flexibility term of 0, and a spring end gets 2·EI/(k·L).
                if (jointI == 1)
                {
                    kiNew = 0;
                }
                else
                {
                    kiNew = 2 * EI / (ki * length);
                }
                if (jointJ == 1)
                {
                    kjNew = 0;
                }
                else
                {
                    kjNew = 2 * EI / (kj * length);
                }
                // With both flexibility terms 0, the two solutions below reduce to -w·L²/12 at
                // each end, which is the code-1 value.
                kii = 2 * kiNew + 1;
                kjj = 2 * kjNew + 1;
                fixityN = w * length * length / 12;
                fixityM = w * length * length / 12;
                jointPin = w * length / 2;
                pinStiffness = w * length / 2;
                Cyi = -(kjj * fixityN - kjNew * fixityM) / (kjj * kii - kjNew * kiNew);
                Cyj = -(kii * fixityM - kiNew * fixityN) / (kjj * kii - kjNew * kiNew);
                // Signs here match the one-spring branches because Cyi and Cyj are negated from
                // the positive fixityN and fixityM in this branch.
                Qyi = jointPin - (Cyi - Cyj) / length;
                Qyj = pinStiffness + (Cyi - Cyj) / length;
                My = w * length * length / 8;
            }
            return new double[] { Cyi, Cyj, My, Qyi, Qyj };
        }
    }

    /// <summary>
    /// Holds ready-to-draw geometry for one stress component over many elements. All five outputs
    /// stay empty when the constructor receives no elements, and DrawStressDiagram treats that as
    /// nothing to draw.
    /// </summary>
    public class LineElementStressDiagram
    {
        public List<Rhino.Geometry.Line> StressDiagramLines = new List<Rhino.Geometry.Line>();

        public List<System.Drawing.Color> StressDiagramLineColors = new List<System.Drawing.Color>();

        public Rhino.Geometry.Mesh StressDiagramMesh = new Rhino.Geometry.Mesh();

        public List<string> StressValueTexts = new List<string>();

        public List<Rhino.Geometry.Point3d> StressValueTextPositions = new List<Rhino.Geometry.Point3d>();

        /// <summary>
        /// stress[i], line[i] and TT[i] must line up per element, with TT[i] turning a local offset
        /// into a model vector for line[i]. diagramDirectionYZ picks the local axis index (1 or 2)
        /// for the offset, diagramDirectionPM its sign, and dimension divides the label values.
        /// </summary>
        public LineElementStressDiagram(List<LineElementStressDistribution> stress, List<Rhino.Geometry.Line> line, List<double> length, List<MATRIX.Matrix> TT, double displayFactor, int digitsNumber, int diagramDirectionYZ, int diagramDirectionPM, double dimension)
        {
            if (stress.Count == 0)
            {
                return;
            }
            // Each element is sampled at 16 evenly spaced points, x = j/15, so both ends are
            // included at j = 0 and j = 15.
            int division = 16;
            //各要素の応力値の最大値・最小値を取得
            double[] stressRange = stress[0].Range;
            for (int i = 1; i < stress.Count; i++)
            {
                // The loop widens the first element's range to the lowest minimum and highest
                // maximum over all elements. This global range drives both the color scale and
                // stressMax.
                double[] cmpRange = stress[i].Range;
                if (stressRange[0] > cmpRange[0])
                {
                    stressRange[0] = cmpRange[0];
                }
                if (stressRange[1] < cmpRange[1])
                {
                    stressRange[1] = cmpRange[1];
                }
            }
            // stressMax is the largest magnitude in the whole set, so the biggest ordinate of any
            // element is drawn exactly displayFactor long. For example, the range [-80, 50] gives
            // 80.
            var stressMax = stressRange.Select(x => Math.Abs(x)).Max();  //応力値範囲内での絶対値の最大値
            //division個の点に分割した時の応力値を算出
            List<double[]> stressValue = new List<double[]>();
            for (int i = 0; i < stress.Count; i++)
            {
                double[] stressi = new double[division];
                for (int j = 0; j < division; j++)
                {
                    double xxi = 1.0 / (division - 1) * j;
                    stressi[j] = stress[i].StressValueforArbitraryLocation(xxi);
                }
                stressValue.Add(stressi);
            }
            //各点の応力値がどの程度大きさを持つか = colorの比(0~220の間で)
            Rhino.Geometry.Mesh renderM = new Rhino.Geometry.Mesh();
            //埋めのcolor
            double[] fillcolorRange = Math.Abs(stressRange[0]) > stressRange[1] ? new double[] { 0, 220 } : new double[] { 220, 0 };   //Qyはi端: 正, j端: 負・Qzはi端: 負, j端: 正・Nはi端: 負, j端: 正も確認済み
            // fillcolorRange maps the extreme with the larger magnitude to hue 0 (red) and the
            // other extreme to hue 220. The range [-80, 50] gives {0, 220}, so -80 is red; [-20,
            // 50] gives {220, 0}, so 50 is red.
            for (int i = 0; i < stress.Count; i++)
            {
                // Vertices are added in pairs, base then offset, so sample j of element i sits at
                // indices i·32 + 2j and i·32 + 2j + 1. The face, line and label loops below all
                // depend on this layout.
                for (int j = 0; j < division; j++)
                {
                    // sectionI stays a zero vector, so the first vertex of each pair lies on the
                    // member line itself.
                    MATRIX.Matrix sectionI = new MATRIX.Matrix(3, 1);  //応力図原点
                    sectionI = TT[i] * sectionI;
                    renderM.Vertices.Add(new Rhino.Geometry.Point3d(sectionI[0, 0], sectionI[1, 0], sectionI[2, 0]) + line[i].PointAt((double)1 / (division - 1) * j));
                    MATRIX.Matrix sectionJ = new MATRIX.Matrix(3, 1);  //応力値分だけ動いた応力図座標
                    if (stressMax != 0)
                    {
                        // A value of -40 with stressMax 80, displayFactor 2 and sign -1 gives a
                        // local offset of +1.0 along the chosen axis.
                        sectionJ[diagramDirectionYZ, 0] = diagramDirectionPM * stressValue[i][j] / stressMax * displayFactor;  // ( 0, stress/stressMax, 0 ) or ( 0, 0, stress/stressMax )
                    }
                    sectionJ = TT[i] * sectionJ;
                    renderM.Vertices.Add(new Rhino.Geometry.Point3d(sectionJ[0, 0], sectionJ[1, 0], sectionJ[2, 0]) + line[i].PointAt((double)1 / (division - 1) * j));
                    //color stressRangeがすべて0の時は、fillcolorRange[0]が使われてしまう
                    double color1 = 0;  //stressRangeに含まれる全数に対して、その数値が正負どちらか大きい方の絶対値に対して、何パーセントか
                    if (stressRange[0] != 0 || stressRange[1] != 0)  //全てが0の場合は例外
                    {
                        // color1 is the sample's place in the global range, 0 at the minimum and 1
                        // at the maximum. With the range [-80, 50], a value of -15 gives 0.5,
                        // which is hue 110.
                        color1 = (stressValue[i][j] - stressRange[0]) / (stressRange[1] - stressRange[0]);
                    }
                    System.Drawing.Color color = GetColorFromHSV(Math.Round(fillcolorRange[0] + (fillcolorRange[1] - fillcolorRange[0]) * color1, MidpointRounding.AwayFromZero), 255, 255);
                    // Both vertices of a pair get the same color, so the fill changes color only
                    // along the member.
                    renderM.VertexColors.Add(color);
                    renderM.VertexColors.Add(color);
                }
            }
            //lineと色の設定・3角面
            List<Rhino.Geometry.Line> lineR = new List<Rhino.Geometry.Line>();
            List<System.Drawing.Color> lineColor = new List<System.Drawing.Color>();
            List<Rhino.Geometry.Point3d> textP = new List<Rhino.Geometry.Point3d>();
            for (int i = 0; i < stress.Count; i++)
            {
                for (int j = 0; j < division; j++)
                {
                    // One line per sample joins the base vertex to the offset vertex, drawing the
                    // diagram's ordinates.
                    int v1 = i * (division * 2) + j * 2;
                    int v2 = i * (division * 2) + j * 2 + 1;
                    lineR.Add(new Rhino.Geometry.Line(renderM.Vertices[v1], renderM.Vertices[v2]));
                    lineColor.Add(renderM.VertexColors[v2]);
                }
                // Each quad runs base j, offset j, offset j+1, base j+1. Each long edge is drawn
                // as two half lines that meet at its midpoint, and each half is colored by its own
                // end vertex, so line colors step along the member like the fill.
                for (int j = 0; j < division - 1; j++)
                {
                    int v1 = i * (division * 2) + j * 2;
                    int v2 = i * (division * 2) + j * 2 + 1;
                    int v3 = i * (division * 2) + (j + 1) * 2 + 1;
                    int v4 = i * (division * 2) + (j + 1) * 2;
                    renderM.Faces.AddFace(v1, v2, v3, v4);
                    Rhino.Geometry.Point3d ml = ((Rhino.Geometry.Point3d)renderM.Vertices[v1] + (Rhino.Geometry.Point3d)renderM.Vertices[v4]) / 2;
                    Rhino.Geometry.Point3d mr = ((Rhino.Geometry.Point3d)renderM.Vertices[v2] + (Rhino.Geometry.Point3d)renderM.Vertices[v3]) / 2;
                    lineR.Add(new Rhino.Geometry.Line(renderM.Vertices[v1], ml));
                    lineR.Add(new Rhino.Geometry.Line(renderM.Vertices[v4], ml));
                    lineR.Add(new Rhino.Geometry.Line(renderM.Vertices[v2], mr));
                    lineR.Add(new Rhino.Geometry.Line(renderM.Vertices[v3], mr));
                    lineColor.Add(renderM.VertexColors[v1]);
                    lineColor.Add(renderM.VertexColors[v4]);
                    lineColor.Add(renderM.VertexColors[v2]);
                    lineColor.Add(renderM.VertexColors[v3]);
                }
                // Labels sit at the offset vertex of the second and second-to-last samples
                // (positions 3 and 29 of the element's 32), just inside the ends, while the texts
                // show the end values.
                textP.Add((Rhino.Geometry.Point3d)renderM.Vertices[i * (division * 2) + 3]);
                textP.Add((Rhino.Geometry.Point3d)renderM.Vertices[(i + 1) * (division * 2) - 3]);
            }
            //Displayに飛ぶ数値
            List<string> texts = new List<string>();   //配列の始点は,stress1i, stress1j, ...
            for (int i = 0; i < stress.Count; i++)
            {
                // Texts alternate i end then j end for each element, matching textP. For example,
                // 12346 with dimension 1000 and 2 digits reads 12.35.
                texts.Add((Math.Round(stressValue[i][0] / dimension, digitsNumber)).ToString());
                texts.Add((Math.Round(stressValue[i][division - 1] / dimension, digitsNumber)).ToString());
            }

            // The fields are replaced only here, so the early return for an empty list keeps the
            // empty defaults.
            StressDiagramLines = lineR;
            StressDiagramLineColors = lineColor;
            StressDiagramMesh = renderM;
            StressValueTextPositions = textP;
            StressValueTexts = texts;
        }

        /// <summary>
        /// h is a hue in degrees, and s and v run from 0 to 255. The hue picks one of six 60-degree
        /// sectors, and ss is the position inside that sector. For example, h = 220 and s = v = 255
        /// give sector 3, ss ≈ 0.667 and q = 85, so the color is (0, 85, 255).
        /// </summary>
        public System.Drawing.Color GetColorFromHSV(double h, double s, double v)
        {
            double r, g, b;
            // An s of 0 gives a gray of level v.
            if (s == 0)
            {
                r = (int)v;
                g = (int)v;
                b = (int)v;
            }
            else
            {
                double d = Math.Floor(h / 60);
                double ss = h / 60 - d;
                double p = v * (1 - s / 255);
                double q = v * (1 - s / 255 * ss);
                double t = v * (1 - s / 255 * (1 - ss));
                if (d == 0)
                {
                    r = v;
                    g = t;
                    b = p;
                }
                else if (d == 1)
                {
                    r = q;
                    g = v;
                    b = p;
                }
                else if (d == 2)
                {
                    r = p;
                    g = v;
                    b = t;
                }
                else if (d == 3)
                {
                    r = p;
                    g = q;
                    b = v;
                }
                else if (d == 4)
                {
                    r = t;
                    g = p;
                    b = v;
                }
                else if (d == 5)
                {
                    r = v;
                    g = p;
                    b = q;
                }
                else
                {
                    // A hue of 360 or more, or below 0, falls through to here and also gives a
                    // gray of level v.
                    r = v;
                    g = v;
                    b = v;
                }
            }
            return System.Drawing.Color.FromArgb((int)Math.Round(r, MidpointRounding.AwayFromZero), (int)Math.Round(g, MidpointRounding.AwayFromZero), (int)Math.Round(b, MidpointRounding.AwayFromZero));
        }

        /// <summary>
        /// value turns on the end labels and fill turns on the colored mesh. The lines are drawn
        /// whenever any exist.
        /// </summary>
        public void DrawStressDiagram(Grasshopper.Kernel.IGH_PreviewArgs args, bool value, bool fill, double fontSize)
        {
            if (StressDiagramLines.Count == 0)
            {
                return;
            }
            //line
            for (int i = 0; i < StressDiagramLines.Count; i++)
            {
                // The line and color lists were filled together, so index i matches in both.
                args.Display.DrawLine(StressDiagramLines[i], StressDiagramLineColors[i]);
            }
            //value
            if (value)
            {
                Rhino.Geometry.Plane p;
                // The far frustum plane supplies an orientation facing the viewer. Only its origin
                // is moved to each label point.
                args.Viewport.GetFrustumFarPlane(out p);
                for (int i = 0; i < StressValueTextPositions.Count; i++)
                {
                    string text = StressValueTexts[i];
                    double fSize = fontSize;
                    Rhino.Geometry.Point3d tp = StressValueTextPositions[i];
                    p.Origin = tp;
                    double tScreen;
                    // fontSize is in screen pixels. Dividing by the world-to-screen scale at the
                    // label point turns it into a world height, so labels keep the same on-screen
                    // size at any depth.
                    args.Viewport.GetWorldToScreenScale(tp, out tScreen);
                    fSize /= tScreen;
                    Rhino.Display.Text3d _Text = new Rhino.Display.Text3d(text, p, fSize);
                    args.Display.Draw3dText(_Text, System.Drawing.Color.Black);
                    _Text.Dispose();
                }
            }
            //fill
            if (fill)
            {
                // False-color drawing uses the per-vertex colors set in the constructor.
                args.Display.DrawMeshFalseColors(StressDiagramMesh);
            }
        }
    }

    public class LineElementStressPostProcessing
    {
        public LineElementStressDiagram N { get; set; }
        public LineElementStressDiagram Qy { get; set; }
        public LineElementStressDiagram Qz { get; set; }
        public LineElementStressDiagram Mx { get; set; }
        public LineElementStressDiagram My { get; set; }
        public LineElementStressDiagram Mz { get; set; }

        /// <summary>
        /// The parameterless constructor leaves all six diagrams null.
        /// </summary>
        public LineElementStressPostProcessing()
        {
        }

        public LineElementStressPostProcessing(List<LineElementStress> stress, List<Rhino.Geometry.Line> line, List<double> length, List<MATRIX.Matrix> TT, double displayRatio, int digitsNumber, double dimension)
        {
            var diagramDirectionY = 1;
            var diagramDirectionZ = 2;
            var p = 1;
            var m = -1;
            var dimensionM = dimension;
            var dimensionM2 = dimension * dimension;

            // N, Qz, Mx and My are offset along local z, and Qy and Mz along local y, with My and
            // Mz flipped. Force labels are divided by dimension and moment labels by its square,
            // so with dimension 1000 a moment of 5000000 reads 5.
            N = new LineElementStressDiagram(stress.Select(s => s.N).ToList(), line, length, TT, displayRatio, digitsNumber, diagramDirectionZ, p, dimensionM);
            Qy = new LineElementStressDiagram(stress.Select(s => s.Qy).ToList(), line, length, TT, displayRatio, digitsNumber, diagramDirectionY, p, dimensionM);
            Qz = new LineElementStressDiagram(stress.Select(s => s.Qz).ToList(), line, length, TT, displayRatio, digitsNumber, diagramDirectionZ, p, dimensionM);
            Mx = new LineElementStressDiagram(stress.Select(s => s.Mx).ToList(), line, length, TT, displayRatio, digitsNumber, diagramDirectionZ, p, dimensionM2);
            My = new LineElementStressDiagram(stress.Select(s => s.My).ToList(), line, length, TT, displayRatio, digitsNumber, diagramDirectionZ, m, dimensionM2);
            Mz = new LineElementStressDiagram(stress.Select(s => s.Mz).ToList(), line, length, TT, displayRatio, digitsNumber, diagramDirectionY, m, dimensionM2);
        }
    }

    public class BeamStress : LineElementStress
    {
        /// <summary>
        /// stress holds twelve end values: indices 0 to 5 are N, Qy, Qz, Mx, My, Mz at i, and 6 to
        /// 11 are the same at j. My is passed negated, and together with the i-end negation in
        /// LineElementStressDistribution this gives My an IValue of stress[4] and a JValue of
        /// -stress[10].
        /// </summary>
        public BeamStress(double[] stress, List<CMQ> CMQ)
        {
            N = new LineElementStressDistribution(stress[0], stress[6]);
            Qy = new LineElementStressDistribution(stress[1], stress[7]);
            Qz = new LineElementStressDistribution(stress[2], stress[8]);
            Mx = new LineElementStressDistribution(stress[3], stress[9]);
            My = new LineElementStressDistribution(-stress[4], -stress[10]);
            Mz = new LineElementStressDistribution(stress[5], stress[11]);
            // The corrections must run before DistributionCalculation, because that call reads the
            // end values and the collected CValue only once.
            StressCorrectionforCMQ(CMQ);
            N.DistributionCalculation();
            Qy.DistributionCalculation();
            Qz.DistributionCalculation();
            Mx.DistributionCalculation();
            My.DistributionCalculation();
            Mz.DistributionCalculation();
        }

        /// <summary>
        /// CMQによる外力分を応力に加算します(端部の応力のみCMQ分を加算します。)
        /// </summary>
        /// <param name="CMQ"></param>
        public void StressCorrectionforCMQ(List<CMQ> CMQ)
        {
            // Every CMQ in the list is superposed, and an empty list changes nothing. i-end forces
            // are added and j-end forces subtracted.
            for (int i = 0; i < CMQ.Count; i++)
            {
                N.IValue += CMQ[i].Ni;               //端部の応力をCMQ分減らす[N]
                Qy.IValue += CMQ[i].Qyi;             //端部の応力をCMQ分減らす[Q]
                Qz.IValue += CMQ[i].Qzi;
                My.IValue += -CMQ[i].Cyi;   //CMQの中でのN端部モーメントの正負が逆なので、ここで直します。[C]
                Mz.IValue += CMQ[i].Czi;

                N.JValue += -CMQ[i].Nj;              //端部の応力をCMQ分減らす
                Qy.JValue += -CMQ[i].Qyj;
                Qz.JValue += -CMQ[i].Qzj;
                My.JValue += -CMQ[i].Cyj;   //CMQの中でのN端部モーメントの正負が逆なので、ここで直します。
                Mz.JValue += CMQ[i].Czj;

                // CValue starts at 0, so here it collects only the CMQ middle moments;
                // DistributionCalculation adds the end average later. For example, a code-1 y load
                // with w = 10 and L = 6 and zero analysed moments gives Mz ends of 30 and a middle
                // of -45 + 30 = -15.
                My.CValue += -CMQ[i].My;
                Mz.CValue += CMQ[i].Mz;
            }
        }
    }

    /// <summary>
    /// 線要素の応力を格納するクラス
    /// </summary>
    public class LineElementStress
    {
        /// <summary>
        /// 軸方向応力
        /// </summary>
        public LineElementStressDistribution N { get; set; }

        /// <summary>
        /// y方向せん断応力
        /// </summary>
        public LineElementStressDistribution Qy { get; set; }

        /// <summary>
        /// z方向せん断応力
        /// </summary>
        public LineElementStressDistribution Qz { get; set; }

        /// <summary>
        /// ねじりモーメント
        /// </summary>
        public LineElementStressDistribution Mx { get; set; }

        /// <summary>
        /// y軸まわりのモーメント
        /// </summary>
        public LineElementStressDistribution My { get; set; }

        /// <summary>
        /// z軸まわりのモーメント
        /// </summary>
        public LineElementStressDistribution Mz { get; set; }
    }

    /// <summary>
    /// ある要素のある応力を格納し、応力の2次関数分布を計算するクラス
    /// </summary>
    public class LineElementStressDistribution
    {
        /// <summary>
        /// i端の値
        /// </summary>
        public double IValue { get; set; }

        /// <summary>
        /// j端の値
        /// </summary>
        public double JValue { get; set; }

        /// <summary>
        /// C点の値一応C値もCMQで必要である。
        /// </summary>
        public double CValue { get; set; }

        /// <summary>
        /// 2次関数分布式の係数
        /// </summary>
        public double[] Coefficients { get; set; }

        /// <summary>
        /// ある要素のある応力の取りうる値の範囲
        /// </summary>
        public double[] Range { get; set; }

        /// <summary>
        /// IValueとJValueの絶対値のうち大きい方の値を格納。応力図の作成に使う。
        /// </summary>
        public double ABSMax { get; set; }

        /// <summary>
        /// LineElementStressDistributionクラスのコンストラクタ
        /// </summary>
        /// <param name="ivalue">i端の応力</param>
        /// <param name="jvalue">j端の応力</param>
        public LineElementStressDistribution(double ivalue, double jvalue)
        {
            // The i-end value is stored negated, and the j-end value is stored as given.
            IValue = -ivalue;
            JValue = jvalue;
        }

        /// <summary>
        /// IValueとJValueから2次関数分布の係数を算出する。
        /// </summary>
        public void DistributionCalculation()
        {
            // CValue becomes the end average plus whatever was added before, so calling this twice
            // would add the average again. The quadratic c·x² + b·x + a passes through IValue at x
            // = 0, CValue at x = 0.5 and JValue at x = 1.
            CValue += (IValue + JValue) / 2;
            double a = IValue;
            double b = 4 * CValue - JValue - 3 * IValue;
            double c = JValue - b - a;
            // Coefficients under 0.001 in magnitude are dropped. This is an absolute cutoff that
            // does not depend on the units of the values.
            if (Math.Abs(c) < 0.001)
            {
                c = 0;
            }
            if (Math.Abs(b) < 0.001)
            {
                b = 0;
            }
            // Coefficients are stored highest power first. With I = J = 30 and C = -15, a = 30, b
            // = -180 and c = 180.
            Coefficients = new double[] { c, b, a };
            if (Coefficients[0] != 0)
            {
                double AntipodeLocation = AntipodeCalculation();
                // A vertex inside the member widens Range beyond the end values. In the example
                // above the vertex is at 0.5 with value -15, so Range is [-15, 30] and ABSMax is
                // 30.
                if (0 <= AntipodeLocation && AntipodeLocation <= 1)
                {
                    double AntipodeValue = StressValueforArbitraryLocation(AntipodeLocation);
                    double[] minmax = new double[] { IValue, JValue, AntipodeValue };
                    Range = new double[] { minmax.Min(), minmax.Max() };
                }
                else
                {
                    Range = IValue > JValue ? new double[] { JValue, IValue } : new double[] { IValue, JValue };
                }
            }
            else
            {
                Range = IValue > JValue ? new double[] { JValue, IValue } : new double[] { IValue, JValue };
            }
            ABSMax = new double[] { Math.Abs(Range[0]), Math.Abs(Range[1]) }.Max();
        }

        /// <summary>
        /// 任意の位置における応力値を出力する。
        /// </summary>
        /// <param name="x">何分点の情報が欲しいか(0~1)</param>
        /// <returns></returns>
        public double StressValueforArbitraryLocation(double x)
        {
            // Coefficients is null until DistributionCalculation runs. x runs from 0 at i to 1 at
            // j, and each branch equals the full polynomial with its zero terms left out.
            double stress = 0;
            if (Coefficients[0] != 0)
            {
                stress = Coefficients[0] * x * x + Coefficients[1] * x + Coefficients[2];
            }
            else if (Coefficients[1] != 0)
            {
                stress = Coefficients[1] * x + Coefficients[2];
            }
            else
            {
                stress = Coefficients[2];
            }
            return stress;
        }

        /// <summary>
        /// xの極値を計算する
        /// 0 < AntipodeLocation < 1 の範囲内に入っていない時は、極値がi端からj端までの範囲に存在しない事で、一応分けておく。
        /// </summary>
        /// <returns></returns>
        public double AntipodeCalculation()
        {
            // This is called only when c is non-zero, so the division is defined. It returns the x
            // of the quadratic's vertex.
            return -Coefficients[1] / (2.0 * Coefficients[0]);
        }
    }

    /// <summary>
    /// バネ要素の応力を記憶する
    /// </summary>
    public class SpringStress : LineElementStress
    {
        /// <summary>
        /// Uses the same index layout and signs as BeamStress, without CMQ corrections.
        /// </summary>
        public SpringStress(double[] stress)
        {
            N = new LineElementStressDistribution(stress[0], stress[6]);
            Qy = new LineElementStressDistribution(stress[1], stress[7]);
            Qz = new LineElementStressDistribution(stress[2], stress[8]);
            Mx = new LineElementStressDistribution(stress[3], stress[9]);
            My = new LineElementStressDistribution(-stress[4], -stress[10]);
            Mz = new LineElementStressDistribution(stress[5], stress[11]);
            N.DistributionCalculation();
            Qy.DistributionCalculation();
            Qz.DistributionCalculation();
            Mx.DistributionCalculation();
            My.DistributionCalculation();
            Mz.DistributionCalculation();
        }
    }
    public class TrussStress : LineElementStress
    {
        public TrussStress(double[] stress, List<CMQ> CMQ)
        {
            // stress holds only the two axial end values. The other five components are zero, so
            // their Range is [0, 0].
            N = new LineElementStressDistribution(stress[0], stress[1]);
            Qy = new LineElementStressDistribution(0, 0);
            Qz = new LineElementStressDistribution(0, 0);
            Mx = new LineElementStressDistribution(0, 0);
            My = new LineElementStressDistribution(0, 0);
            Mz = new LineElementStressDistribution(0, 0);
            StressCorrectionforCMQ(CMQ);
            N.DistributionCalculation();
            Qy.DistributionCalculation();
            Qz.DistributionCalculation();
            Mx.DistributionCalculation();
            My.DistributionCalculation();
            Mz.DistributionCalculation();
        }

        /// <summary>
        /// CMQによる外力分を応力に加算します(端部の応力のみCMQ分を加算します。)
        /// </summary>
        /// <param name="CMQ"></param>
        public void StressCorrectionforCMQ(List<CMQ> CMQ)
        {
            // Only the axial CMQ terms apply here; the shear and moment values in each CMQ are
            // ignored.
            for (int i = 0; i < CMQ.Count; i++)
            {
                N.IValue += CMQ[i].Ni;               //端部の応力をCMQ分減らす[N]
                N.JValue += -CMQ[i].Nj;              //端部の応力をCMQ分減らす
            }
        }
    }
}
