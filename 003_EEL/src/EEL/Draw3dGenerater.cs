/*
 * Builds Text3d labels that keep a constant on-screen size. Each label is placed on a copy of the
 * supplied frustum far plane, moved to the base point. Its height is the requested size divided by
 * the viewport's world-to-screen scale at that point. The two shorter overloads default to
 * centered, middle-aligned text with no offset.
 */
using Rhino.Display;
using Rhino.Geometry;
using Rhino.DocObjects;

namespace EEL
{
    internal class Draw3dGenerater
    {
        private RhinoViewport _viewport;
        private Plane _frustumFarPlane = Plane.Unset;

        /// <param name="frustumFarPlane">Plane.Unsetを入れるとDraw3dTextが正しく描画できない</param>
        public Draw3dGenerater(in Plane frustumFarPlane, in RhinoViewport currentViewport)
        {
            _frustumFarPlane = frustumFarPlane;
            _viewport = currentViewport;
        }

        public Text3d GetText3d(in Point3d basePoint, string text, double textSize)
        {
            return GetText3d(in basePoint, text, textSize, TextHorizontalAlignment.Center, TextVerticalAlignment.Middle);
        }

        public Text3d GetText3d(in Point3d basePoint, string text, double textSize, TextHorizontalAlignment horizontalAlignment, TextVerticalAlignment verticalAlignment)
        {
            return GetText3d(in basePoint, text, textSize, horizontalAlignment, verticalAlignment, 0);
        }

        public Text3d GetText3d(in Point3d basePoint, string text, double textSize, TextHorizontalAlignment horizontalAlignment, TextVerticalAlignment verticalAlignment, double offsetXTextSize)
        {
            // Plane is a struct, so this copy can be moved without changing the stored far plane
            // that later calls reuse.
            Plane drawingPlane = _frustumFarPlane;
            drawingPlane.Origin = basePoint;

            _viewport.GetWorldToScreenScale(basePoint, out double worldToScreenScale);
            double textHeight = textSize / worldToScreenScale;
            // The offset is in the same pixel units as textSize and is converted the same way. For
            // example, textSize 12 and offset 8 at a scale of 4 pixels per unit give a height of 3
            // and move the origin 2 units along the plane's X axis.
            drawingPlane.Origin += drawingPlane.XAxis * (offsetXTextSize / worldToScreenScale);

            Text3d text3d = new Text3d(text, drawingPlane, textHeight)
            {
                HorizontalAlignment = horizontalAlignment,
                VerticalAlignment = verticalAlignment
            };

            return text3d;
        }
    }
}
