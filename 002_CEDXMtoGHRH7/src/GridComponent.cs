/*
 * Reads the grid and story levels from a Domain and outputs them as three flat lists of
 * coordinates divided by 1000, in line with the [m] unit in the output descriptions. X and Y
 * values come straight from the grid lines. Z values are the Z of every story after the first.
 */
using CEDXMImporter;
using CEDXMImporter.Member;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CEDXMtoGH_RH7
{
    public class GridComponent : GH_Component
    {
        public GridComponent()
          : base("CEDXM Grid", "Grid", "通り芯情報を出力するコンポーネント", "EEL", "CEDXM Import")
        {
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.grid;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("bab83977-d1a7-41f1-84ed-680bfcb78faa"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager) 
        {
            pManager.AddGenericParameter("CEDXM", "CEDXM", "CEDXM情報\nImportコンポーネントのCEDXMアウトプットを接続してください。", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("XGrid", "XGrid", "X通りの座標値 [m]\nEELに接続する場合はEEL AssembleコンポーネントのGridXListインプットに接続してください。", GH_ParamAccess.list);
            pManager.AddNumberParameter("YGrid", "YGrid", "Y通りの座標値 [m]\nEELに接続する場合はEEL AssembleコンポーネントのGridYListインプットに接続してください。", GH_ParamAccess.list);
            pManager.AddNumberParameter("ZGrid", "ZGrid", "Z通りの座標値 [m]\nEELに接続する場合はEEL AssembleコンポーネントのFloorListインプットに接続してください。", GH_ParamAccess.list);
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

            // Dividing by 1000 converts the values to metres. For example, 3640 becomes 3.64 and
            // 2800 becomes 2.8.
            int factor = 1000;

            var structuralFloors = new List<double>();
            // The loop starts at 1, so Stories[0] never contributes. With three stories at Z 0,
            // 2800 and 5600, ZGrid becomes [2.8, 5.6]. With one story or none, ZGrid is empty.
            for(int i = 1; i < doman.Stories.Count; i++) 
            {
                structuralFloors.Add(doman.Stories[i].Z);
            }

            // XGrid and YGrid keep the order and count they have in the grid, with no sorting or
            // removal of duplicates.
            DA.SetDataList(0, doman.Grid.XGrid.Select(x=> x / factor).ToList());
            DA.SetDataList(1, doman.Grid.YGrid.Select(x=> x / factor).ToList());
            // structuralFloors holds doubles, so dividing by the int factor gives fractional
            // metres rather than truncating.
            DA.SetDataList(2, structuralFloors.Select(x=> x / factor).ToList());
        }
    }
}
