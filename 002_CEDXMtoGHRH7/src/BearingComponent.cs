/*
 * Builds one vertical surface per bearing wall in a Domain by extruding the wall's base line
 * straight up by the wall's height. Coordinates and height are scaled by 0.001 into metres. Each
 * surface sits in its own branch {i}, where i is the wall's index in Members.Bearings.
 */
using CEDXMImporter;
using CEDXMImporter.Member;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Display;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace CEDXMtoGH_RH7
{
    public class BearingComponent : GH_Component
    {
        public BearingComponent()
          : base("CEDXM Bearing", "Bearing", "耐力壁の情報を出力するコンポーネント", "EEL", "CEDXM Import")
        {
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.cedxmBearing;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("55c05143-bc02-4333-900d-0fa70fb12565"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager) 
        {
            pManager.AddGenericParameter("CEDXM", "CEDXM", "CEDXM情報\nImportコンポーネントのCEDXMアウトプットを接続してください。", GH_ParamAccess.item);
        }


        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddSurfaceParameter("Surface", "Surface", "耐力壁形状を表すサーフェス [m]", GH_ParamAccess.tree);
        }


        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Domain doman = null;
            if (!DA.GetData(0, ref doman)) return;

            IReadOnlyList<BearingWallMember> bearings = doman.Members.Bearings;
            // A missing collection ends the solve before SetDataTree runs, so the output stays
            // empty.
            if (bearings == null) return;

            // Scales millimetre-like input to metres. For example, a 2730 height becomes a 2.73
            // extrusion.
            double factor = 0.001;

            var surfaces = new GH_Structure<GH_Surface>();

            for (int i = 0; i < bearings.Count; i++)
            {
                // One branch per wall keeps each surface addressable by the wall's index.
                GH_Path path = new GH_Path(i);
                var bearing = bearings[i];
                var baseLine = bearing.BaseLine;
                double height = bearing.Height;

                var from = new Point3d(baseLine.From.X * factor, baseLine.From.Y * factor, baseLine.From.Z * factor);
                var to = new Point3d(baseLine.To.X * factor, baseLine.To.Y * factor, baseLine.To.Z * factor);
                var line = new Line(from, to);
                // The direction has only a Z component, so walls are always extruded vertically,
                // whatever the slope of their base line. A height of 0 yields a zero-length
                // direction vector.
                var surface = Surface.CreateExtrusion(line.ToNurbsCurve(), new Vector3d(0, 0, height * factor));
                surfaces.Append(new GH_Surface(surface), path);
            }
            DA.SetDataTree(0, surfaces);
        }
    }
}
