/*
 * Computes preview geometry for a moment in one of three world planes: an open arc and two tip
 * lines. The constructor rejects any other plane and picks a drawing plane whose X axis is
 * reversed unless the moment is negative, so the arc's winding follows the sign. It also fixes the
 * tip directions from the base plane. Radius and tip length are the factor values times the
 * scaling factor, read when GetArc and GetLines are called, so setters must run before them.
 */
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace EEL
{
    public class PreviewMomentArrow
    {
        private double _radiusFactor = 1;
        private double _tipLengthFactor = 0.5;
        private double _previewScalingFactor = 1;
        private Plane _drawingPlane = Plane.Unset;
        private (Vector3d lineAVector, Vector3d lineBVector) _tipDiectionVectors;
        private bool _isPositiveValue = true;
        private double _moment;

        #region Property

        public Plane Plane { get; } = Plane.Unset;

        public double Value { get; }

        #endregion

        #region Constructor

        public PreviewMomentArrow(Plane basePlane, double momentValue)
        {
            if (IsValidBasePlane(basePlane) == false)
            {
                throw new ArgumentException($"PreviewMomentArrow:" + EelErrorMessage.InvalidMomentPreviewPlane);
            }

            _drawingPlane = GetDrawingPlane(basePlane, momentValue);
            _moment = momentValue;
            _isPositiveValue = momentValue > 0;
            _tipDiectionVectors = GetTipDirections(basePlane);
            Value = momentValue;
            Plane = _drawingPlane;
        }

        #endregion

        #region Method

        private bool IsValidBasePlane(Plane basePlane)
        {
            // Vector3d.Equals is exact, so an axis with any rounding error fails. The XZ case
            // needs an X axis of minus X and a Y axis of plus Z.
            bool isXYPlane = basePlane.XAxis.Equals(Vector3d.XAxis) && basePlane.YAxis.Equals(Vector3d.YAxis);
            bool isYZPlane = basePlane.XAxis.Equals(Vector3d.YAxis) && basePlane.YAxis.Equals(Vector3d.ZAxis);
            bool isXZPlane = basePlane.XAxis.Equals(Vector3d.XAxis * -1) && basePlane.YAxis.Equals(Vector3d.ZAxis);

            var isValid = (isXYPlane || isYZPlane || isXZPlane);

            return isValid;
        }

        private Plane GetDrawingPlane(Plane basePlane, double momentValue)
        {
            bool isXYPlane = basePlane.XAxis.Equals(Vector3d.XAxis) && basePlane.YAxis.Equals(Vector3d.YAxis);
            bool isYZPlane = basePlane.XAxis.Equals(Vector3d.YAxis) && basePlane.YAxis.Equals(Vector3d.ZAxis);

            var drawingPlane = basePlane;

            // Zero follows the reversed path below, so only a strictly negative moment keeps the
            // base plane.
            if (momentValue < 0)
            {
                return drawingPlane;
            }

            if (isXYPlane)
            {
                // Reversing X while keeping Y flips the plane normal. For example, on XY a
                // positive moment gets X = minus X, Y = plus Y and normal minus Z, so the arc runs
                // clockwise seen from plus Z.
                return new Plane(basePlane.Origin, basePlane.XAxis * -1, basePlane.YAxis);
            }

            return new Plane(basePlane.Origin, basePlane.XAxis * -1, basePlane.YAxis);
        }

        private (Vector3d, Vector3d) GetTipDirections(Plane basePlane)
        {
            bool isXYPlane = basePlane.XAxis.Equals(Vector3d.XAxis) && basePlane.YAxis.Equals(Vector3d.YAxis);
            bool isYZPlane = basePlane.XAxis.Equals(Vector3d.YAxis) && basePlane.YAxis.Equals(Vector3d.ZAxis);

            if (isXYPlane)
            {
                // Tip directions are world vectors taken from the base plane rather than the
                // drawing plane, so they do not change with the moment's sign.
                return (new Vector3d(0.5, 0.5, 0), new Vector3d(-0.5, 0.5, 0));
            }

            if (isYZPlane)
            {
                return (new Vector3d(0, 0.5, 0.5), new Vector3d(0, -0.5, 0.5));
            }

            return (new Vector3d(0.5, 0, 0.5), new Vector3d(-0.5, 0, 0.5));
        }

        public void SetRadiusFactor(double value)
        {
            if (value <= 0)
            {
                throw new ArgumentException($"PreviewMomentArrow: " + EelErrorMessage.NotPositiveValue);
            }
            _radiusFactor = value;
        }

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

        // NOTE: 矢印部分を除いた湾曲線部分の表示用の3D Objectを返す。
        public Arc GetArc()
        {
            var radius = _radiusFactor * _previewScalingFactor;

            // NOTE: 324° = 1.8π
            // NOTE: 曖昧な引数が嫌だったのでスコープを追加してRadians（pi表記）表記であることを明示した。

            double drawingRadians;
            {
                double radiansIn324Degree = 5.654866776461628;
                drawingRadians = radiansIn324Degree;
            }

            // The arc is centred on the drawing-plane origin and starts at angle 0, at origin plus
            // X axis times radius, then stops 36 degrees short of a full turn; GetLines places the
            // tips at that start point. Radius factor 1 with scaling 2 gives radius 2.
            Arc arc = new Arc(_drawingPlane, radius, drawingRadians);

            return arc;
        }

        public List<Line> GetLines()
        {
            var radius = _radiusFactor * _previewScalingFactor;
            var centerPoint = _drawingPlane.Origin + _drawingPlane.XAxis * radius;
            var tipLength = _tipLengthFactor * _previewScalingFactor;

            var Lines = new List<Line>(2)
            {
                new Line(centerPoint, _tipDiectionVectors.lineAVector, tipLength),
                new Line(centerPoint, _tipDiectionVectors.lineBVector, tipLength),
            };

            return Lines;
        }

        #endregion
    }
}
