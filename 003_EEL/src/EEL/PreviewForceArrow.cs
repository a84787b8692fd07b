/*
 * Computes the shaft of a force arrow for preview. The axis is flipped for a negative force. The
 * shaft ends at the start point and its length is the axis length times the scaling factor times
 * the absolute force.
 */
using Rhino.Geometry;
using System;

namespace EEL
{
    public class PreviewForceArrow
    {
        private double _tipLengthFactor = 0.5;
        private double _previewScalingFactor = 1;
        private Point3d _start = Point3d.Unset;
        private Vector3d _direction = Vector3d.Unset;
        private double _force;

        #region Property

        public double TipLengthRatio { get; set; } = 0.15;

        public double Value { get; }

        #endregion

        #region Constructor

        public PreviewForceArrow(Point3d start, Vector3d axis, double forceValue)
        {
            this._start = start;
            this._force = forceValue;
            this.Value = forceValue;

            var direction = axis;
            if (forceValue < 0)
            {
                // Flipping here and using Math.Abs(Value) later makes the shaft end at the start
                // point, pointing in the direction the force's sign gives.
                direction = direction * -1;
            }

            _direction = direction;
        }

        #endregion

        #region Method

        public void SetTipLengthFactor(double value)
        {
            if (value <= 0)
            {
                throw new ArgumentException($"PreviewMomentArrow:" + EelErrorMessage.NotPositiveValue);
            }
            _tipLengthFactor = value;
        }

        public void SetPreviewScalingFactor(double value)
        {
            if (value <= 0)
            {
                throw new ArgumentException($"PreviewMomentArrow:" + EelErrorMessage.NotPositiveValue);
            }
            _previewScalingFactor = value;
        }

        public Line GetCenterLine()
        {
            var moveVec = _direction * _previewScalingFactor * Math.Abs(Value);
            // For example, axis (0,0,1) with force -3 and scale 1 gives direction (0,0,-1) and a
            // line from start+(0,0,3) down to start. A zero force gives a zero-length line.
            var centerLine = new Line(_start + (moveVec * -1), _start);
            return centerLine;
        }

        #endregion
    }
}
