using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using System.Windows.Forms;
using Rhino.Commands;
using Rhino.Geometry.Collections;
using Rhino.Collections;
using SectionProperty;
using Rhino.Display;
using nt = Rhino.Geometry.NurbsCurve;
using EEL;
using System.Data.Common;
using System.Reflection.Emit;
using System.Runtime.ConstrainedExecution;

namespace EEL
{
    /// <summary>
    /// Holds either a fixed preview scale or the base value used for automatic scaling.
    /// </summary>
    public class LoadPreviewState
    {

        // Load scaling value.
        double _scalingFactor = 1.0;

        // A preview value.
        double _autoScalingBaseValue = 1.0;

        /// <summary>
        /// Whether it is always automatic scaling the preview size.
        /// </summary>
        public bool IsAutoScaling { get; } = true;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="factor"></param>
        /// <param name="baseValue"></param>
        /// <param name="isAutoScaling"></param>
        public LoadPreviewState(double factor, double baseValue, bool isAutoScaling)
        {
            this._scalingFactor = factor;
            this._autoScalingBaseValue = baseValue;
            // The property is get-only, but a constructor may still assign it. This overrides its
            // initial true.
            this.IsAutoScaling = isAutoScaling;
        }

        /// <summary>
        /// Gets the scaling factor of the preview size.
        /// </summary>
        /// <returns></returns>
        public double GetScalingFactor()
        {
            return _scalingFactor;
        }

        /// <summary>
        /// Gets the scaling factor of the preview size.
        /// </summary>
        /// <param name="maximumLoadValue">an maximum value of the loads</param>
        /// <returns></returns>
        public double GetScalingFactor(double maximumLoadValue)
        {
            // With auto scaling off, the maximum load value is ignored.
            if (this.IsAutoScaling is false) return this._scalingFactor;
            // For example, a base of 2 and a maximum of 10 give 0.2. A maximum of 0 gives infinity
            // or NaN, because this is double division and does not throw. A negative maximum flips
            // the sign.
            return this._autoScalingBaseValue / maximumLoadValue;
        }
    }
}
