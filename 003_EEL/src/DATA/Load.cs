/*
 * Groups three integer fields and seventeen double fields, all private and with no accessors,
 * which the constructor sets to zero.
 */
namespace DATA
{
    /// <summary>
    /// With no access modifier the class is internal, so it is visible only within its own
    /// assembly.
    /// </summary>
    class Load
    {
        private int Floor;

        private int Xaxis;

        private int Yaxis;

        private double FloorLoadLL;

        private double FloorLoadDL;

        /// <summary>
        /// Inside this class the name BeamLoad refers to this double field, not to the
        /// DATA.BeamLoad class.
        /// </summary>
        private double BeamLoad;

        private double WallLoad;

        private double ColumnLoad;

        private double ParticularLoadLL;

        private double ParticularLoadDL;

        private double CorrectionLoad;

        private double FrameLoad;

        private double FoundationLoad;

        private double LoadLL;

        private double LoadDL;

        private double LoadSeismic;

        private double AxialForceLL;

        private double AxialForceDL;

        private double AxialForceTL;

        private double AxialForceSeismic;

        public Load()
        {
            this.Floor = 0;
            this.Xaxis = 0;
            this.Yaxis = 0;
            this.FloorLoadLL = 0.0;
            this.FloorLoadDL = 0.0;
            this.BeamLoad = 0.0;
            this.WallLoad = 0.0;
            this.ColumnLoad = 0.0;
            this.ParticularLoadLL = 0.0;
            this.ParticularLoadDL = 0.0;
            this.CorrectionLoad = 0.0;
            this.FrameLoad = 0.0;
            this.FoundationLoad = 0.0;
            this.LoadLL = 0.0;
            this.LoadDL = 0.0;
            this.LoadSeismic = 0.0;
            this.AxialForceLL = 0.0;
            this.AxialForceDL = 0.0;
            this.AxialForceTL = 0.0;
            this.AxialForceSeismic = 0.0;
        }

    }
}
