/*
 * Splits curves at their mutual intersections for two or more curve-setting inputs. Each input is
 * reparameterized, then every initial curve of every input is intersected with all initial curves
 * of all inputs, its own included. The resulting parameters are merged within a tolerance, the
 * curve is trimmed between consecutive parameters, and the pieces are optionally straightened into
 * lines. Pieces are grouped per input with one path per source curve, stored on that input's
 * setting as DividedGHCurves and sent to the output of the same index. IntersectedCurves and
 * IntersectionPoints hold the last completed result for the viewport preview.
 */
using EEL.Properties;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace EEL.Utility
{
    public class IntersectCurvesComponent : GH_Component,
        IGH_VariableParameterComponent
    {
        /// <summary>
        /// Chooses straight-line or trimmed-curve output; it starts true and is flipped only by the
        /// menu handler.
        /// </summary>
        private bool _IsExportAsLine = true;
        /// <summary>
        /// Every piece produced by the last completed solve, across all inputs, drawn in black by
        /// DrawViewportWires.
        /// </summary>
        public List<Curve> IntersectedCurves { get; private set; }
          = new List<Curve>();
        /// <summary>
        /// Start and end points of every piece, original curve ends included, drawn as red X marks.
        /// </summary>
        public List<Point3d> IntersectionPoints { get; private set; }
          = new List<Point3d>();

        /// <summary>
        /// Initializes a new instance of the IntersectCurvesComponent class.
        /// </summary>
        public IntersectCurvesComponent()
          : base("EEL Intersect Curves", "Intersect Curves",
              "Curve Settingコンポーネントで設定した情報を元に線分の交差計算を行うコンポーネント\nインプットおよびアウトプットの数は変更することができます。\nコンポーネントを右クリックして表示されるメニューのExport As Lineをクリックすると線分出力と曲線出力を切り替えることができます。",
              "EEL", "Utility")
        {
            // The message under the component shows the current mode and starts in line mode to
            // match _IsExportAsLine.
            Message = "Export As Line";
        }

        /// <summary>
        /// コンポーネント右クリック時のMenu作成
        /// </summary>
        public override bool AppendMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            base.AppendMenuItems(menu);
            Menu_AppendSeparator(menu);
            // The checked state mirrors _IsExportAsLine, and clicking runs ExportTypeChangeEvent.
            Menu_AppendItem(menu, "Export As Line", ExportTypeChangeEvent,
                true, _IsExportAsLine);
            return true;
        }

        /// <summary>
        /// Export as Line.
        /// </summary>
        public void ExportTypeChangeEvent(object sender, EventArgs e)
        {
            if (_IsExportAsLine)
            {
                _IsExportAsLine = false;
                Message = "Export As Curve";
            }
            else
            {
                _IsExportAsLine = true;
                Message = "Export As Line";
            }

            // Expiring with recompute re-runs SolveInstance, so the outputs and preview switch to
            // the new mode at once.
            ExpireSolution(true);
        }


        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("CurveSetting1", "CS1",
                "CurveSettingコンポーネントを接続してください。",
                GH_ParamAccess.item);
            pManager.AddGenericParameter("CurveSetting2", "CS2",
                "CurveSettingコンポーネントを接続してください。",
                GH_ParamAccess.item);

            // Flattened inputs lose their branch structure, so settings are matched item by item
            // across inputs.
            pManager[0].DataMapping = GH_DataMapping.Flatten;
            pManager[1].DataMapping = GH_DataMapping.Flatten;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("CurveSetting1", "CS1",
                "Deconstruct Curve Settingコンポーネントに接続してください。",
                GH_ParamAccess.item);
            pManager.AddGenericParameter("CurveSetting2", "CS2",
                "Deconstruct Curve Settingコンポーネントに接続してください。",
                GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // input
            List<CurveSetting> curveSettings = new List<CurveSetting>();
            // Reads every input, including those added through the variable-parameter menu. A
            // single missing input ends the solve with no output, and the preview lists keep what
            // the last completed solve stored.
            int inputAmount = Params.Input.Count;

            for (int i = 0; i < inputAmount; i++)
            {
                CurveSetting curveSetting = new CurveSetting();
                if (!DA.GetData(i, ref curveSetting)) { return; }
                curveSetting.Reparameterize();
                curveSettings.Add(curveSetting);
            }


            // calculation
            var outputGHCurves = new List<GH_Structure<GH_Curve>>();
            // outputGHParams[i] branch j collects the split parameters of curve j of input i. The
            // loop over k appends one set per input to that same branch, so with two inputs the
            // branch holds 0.0 and 1.0 twice.
            var outputGHParams = new List<GH_Structure<GH_Number>>();  // intersection params
            for (int i = 0; i < curveSettings.Count; i++)
            {
                outputGHCurves.Add(new GH_Structure<GH_Curve>());
                outputGHParams.Add(new GH_Structure<GH_Number>());
            }
            for (int i = 0; i < curveSettings.Count; i++)
            {
                var initialCurves = curveSettings[i].InitialCurves;
                for (int j = 0; j < initialCurves.Count; j++)
                {
                    for (int k = 0; k < curveSettings.Count; k++)
                    {
                        // Curves from the curve's own input, itself included, are tested as well,
                        // so curves of one setting also split each other.
                        var param = GetIntersectionParameters(initialCurves[j],
                            curveSettings[k].InitialCurves);
                        outputGHParams[i].AppendRange(ToGHNumbers(param),
                            new GH_Path(j));
                    }
                }
            }

            // output
            List<Curve> allCurves = new List<Curve>();
            List<Point3d> allPoints = new List<Point3d>();
            for (int i = 0; i < curveSettings.Count; i++)
            {
                var initialCurves = curveSettings[i].InitialCurves;
                for (int j = 0; j < initialCurves.Count; j++)
                {
                    // Distinct removes exact repeats, such as the 0.0 and 1.0 that each k added;
                    // the tolerance pass then sorts and merges near-equal values.
                    var doubles = ToDoubles(outputGHParams[i].get_DataList(j))
                        .Distinct()
                        .ToList();
                    doubles = RemoveDuplicatesWithTolerance(doubles,
                        Constants.ToleranceToRemoveDuplicateParameter);
                    // A curve with no interior parameter left comes back whole as a single piece.
                    var curves = TrimByMultipleParameter(initialCurves[j], doubles);
                    var outputCurves = new List<GH_Curve>();
                    if (_IsExportAsLine)
                    {
                        // The line pieces, not the trimmed curves, go to both the output and the
                        // preview.
                        var lines = ToLines(curves);
                        outputCurves = ToGHCurves(lines);
                        allCurves.AddRange(lines);
                    }
                    else
                    {
                        outputCurves = ToGHCurves(curves);
                        allCurves.AddRange(curves);
                    }
                    // Path j matches the index of the source curve in its input, so the pieces of
                    // one curve stay in one branch.
                    outputGHCurves[i].AppendRange(outputCurves, new GH_Path(j));
                    for (int k = 0; k < curves.Count; k++)
                    {
                        // Endpoints come from the trimmed pieces, and the straight lines share
                        // them, so the points are the same in both modes.
                        allPoints.Add(curves[k].PointAtStart);
                        allPoints.Add(curves[k].PointAtEnd);
                    }
                }
            }

            IntersectedCurves = allCurves;
            IntersectionPoints = allPoints;
            
            // curveSettings holds exactly inputAmount entries here, since any failed read returned
            // earlier, and output i carries the pieces of input i.
            for(int i=0; i<inputAmount; i++)
            {
                curveSettings[i].DividedGHCurves = outputGHCurves[i];
                DA.SetData(i, curveSettings[i]);
            }
        }


        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            // Preview is skipped when the component is locked, or when it is hidden and not
            // selected.
            if ((Hidden && !Attributes.Selected) || Locked)
            {
                return;
            }

            var ics = IntersectedCurves;
            foreach (var curve in ics)
            {
                args.Display.DrawCurve(curve, Color.Black);
            }

            args.Display.DrawPoints(IntersectionPoints, PointStyle.X, 5, Color.Red);
        }

        private List<GH_Curve> ToGHCurves(IEnumerable<Curve> crvs)
        {
            var ghCurves = new List<GH_Curve>();
            foreach (var crv in crvs)
            {
                ghCurves.Add(new GH_Curve(crv));
            }

            return ghCurves;
        }

        private List<GH_Number> ToGHNumbers(IEnumerable<double> nums)
        {
            var ghNums = new List<GH_Number>();
            foreach (var num in nums)
            {
                ghNums.Add(new GH_Number(num));
            }

            return ghNums;
        }

        private List<double> ToDoubles(IEnumerable<GH_Number> ghNums)
        {
            var nums = new List<double>();
            foreach (var ghNum in ghNums)
            {
                nums.Add(ghNum.Value);
            }

            return nums;
        }

        private List<Curve> ToLines(IEnumerable<Curve> curves)
        {
            var lines = new List<Curve>();
            foreach (var curve in curves)
            {
                // Each piece is replaced by the segment between its ends. When the ends coincide,
                // as on a closed piece, the line is invalid and the piece is kept as a curve.
                var line = new Line(curve.PointAtStart, curve.PointAtEnd);
                if (!line.IsValid)
                {
                    lines.Add(curve);
                    continue;
                }
                lines.Add(line.ToNurbsCurve());
            }

            return lines;
        }


        /// <summary>
        /// 交点位置のパラメータを計算し、曲線A取得のためにリストを作成。配列の数はインプットついている線分の数に対応。
        /// </summary>
        private HashSet<double> GetIntersectionParameters(Curve crvA, IReadOnlyList<Curve> crvsB)
        {
            var parameters = new HashSet<double>();
            // 0.0 and 1.0 are always included as the outer split bounds; they match the curve ends
            // only when its domain runs from 0 to 1.
            parameters.Add(0.0);
            parameters.Add(1.0);
            for (int i = 0; i < crvsB.Count; i++)
            {
                // The two 0.001 values are the intersection and overlap tolerances in model units.
                var result = Rhino.Geometry.Intersect.Intersection.CurveCurve(crvA,
                    crvsB[i], 0.001,
                    0.001);

                foreach (var evt in result)
                {
                    // Only ParameterA, the position on crvA, is kept; the other curve gets its own
                    // parameters in its own pass.
                    parameters.Add(evt.ParameterA);
                }
            }

            return parameters;
        }

        private List<Curve> TrimByMultipleParameter(Curve curve, IReadOnlyList<double> parameters)
        {
            // Two values left means only the outer bounds remain, so the same curve object is
            // returned without trimming.
            if (parameters.Count == 2)
            {
                return new List<Curve>(1) { curve };
            }

            var curvesA = new List<Curve>();

            for (int i = 1; i < parameters.Count; i++)
            {
                double parA = parameters[i - 1];
                double parB = parameters[i];
                // Consecutive sorted parameters bound each piece. A null trim result is dropped,
                // so the piece count can be lower than the parameter count minus one.
                var buf = (Curve)curve.Trim(parA, parB);
                if (buf != null)
                {
                    curvesA.Add(buf);
                }
            }

            return curvesA;
        }

        private static List<double> RemoveDuplicatesWithTolerance(List<double> numbers, double tolerance)
        {
            // Null or empty input gives a new empty list.
            if (numbers == null || numbers.Count == 0)
            {
                return new List<double>();
            }

            // Sorts the caller's list in place, because near-equal values must be adjacent for the
            // single pass below.
            numbers.Sort();
            List<double> result = new List<double>();
            double lastNumber = numbers[0];
            result.Add(lastNumber);

            for (int i = 1; i < numbers.Count; i++)
            {
                // A value is kept only when it differs from the last kept value by more than the
                // tolerance, so a cluster collapses onto its smallest member. With tolerance
                // 0.001, the values 0.5, 0.5004 and 0.5008 leave 0.5, and 0.9995 with 1.0 leaves
                // 0.9995.
                if (Math.Abs(numbers[i] - lastNumber) > tolerance)
                {
                    lastNumber = numbers[i];
                    result.Add(lastNumber);
                }
            }

            return result;
        }

        #region IGH_VariableParameterComponent Member

        public bool CanInsertParameter(GH_ParameterSide side, int index)
        {
            if (side == GH_ParameterSide.Output)
            {
                return false;
            }

            // New inputs can only be appended after the last one, and outputs are never inserted
            // by the user.
            if (index < Params.Input.Count)
            {
                return false;
            }

            return true;
        }

        public bool CanRemoveParameter(GH_ParameterSide side, int index)
        {
            if (side == GH_ParameterSide.Output)
            {
                return false;
            }

            // At least two inputs always remain, and only the last one may be removed.
            if (Params.Input.Count <= 2)
            {
                return false;
            }

            if (index < Params.Input.Count - 1)
            {
                return false;
            }

            return true;
        }

        public IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            int inputCount = Params.Input.Count;
            // The new input's number is the count after insertion, which equals its position
            // because inserts happen only at the end.
            inputCount++;
            var input = new Param_GenericObject()
            {
                Name = $"CurveSetting{inputCount}",
                NickName = $"CS{inputCount}",
                Description = "CurveSettingコンポーネントを接続してください。",
                Access = GH_ParamAccess.item,
                DataMapping = GH_DataMapping.Flatten
            };
            var output = new Param_GenericObject()
            {
                Name = $"CurveSetting{inputCount}",
                NickName = $"CS{inputCount}",
                Description = "Deconstruct Curve Settingコンポーネントに接続してください。",
                Access = GH_ParamAccess.item
            };
            // The matching output is created here as a side effect, keeping inputs and outputs
            // paired by index.
            Params.Output.Add(output);
            return input;
        }

        public bool DestroyParameter(GH_ParameterSide side, int index)
        {
            // Always drops the last output, which pairs with the removed input because only the
            // last input can be removed.
            Params.Output.RemoveAt(Params.Output.Count - 1);
            return true;
        }

        public void VariableParameterMaintenance()
        {
            // Nothing is renumbered; end-only insertion and removal keep the names sequential.
            return;
        }

        #endregion


        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override Bitmap Icon
        {
            get
            {
                return Resources.IntersectCurves;
            }
        }
        public override Guid ComponentGuid => new Guid("75BBA0F7-76DD-4530-8D8B-459174DD47F2");
    }
}
