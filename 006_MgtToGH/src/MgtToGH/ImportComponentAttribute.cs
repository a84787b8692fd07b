using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using MgtImporter;

namespace MgtToGH
{
    /// <summary>
    /// Adds an Export button below the standard component body. Layout reserves a strip for it
    /// under the base bounds, and Render draws it as a grey capsule labelled "Export". A left click
    /// inside the button writes the four CSV files into the folder of the last successfully read
    /// MGT file, then opens that folder in Explorer. Clicks outside the button go to the base
    /// handler.
    /// </summary>
    public class ImportComponentAttribute : GH_ComponentAttributes
    {
        public ImportComponentAttribute(ImportComponent owner) : base(owner)
        {
        }

        private RectangleF ExportButtonBounds { get; set; }

        protected override void Layout()
        {
            base.Layout();

            // The button rectangle is taken from the base bounds before they are enlarged: it
            // starts at the old bottom, is inset 2 units on each side and is 18 units high.
            ExportButtonBounds = new RectangleF
                (Bounds.X + 2, Bounds.Bottom, Bounds.Width - 4, 18);

            // Adding 20 units of height covers the 18-unit button plus a 2-unit margin below it.
            Bounds = new RectangleF
               (Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height + 20);
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);

            if (channel != GH_CanvasChannel.Objects)
            {
                base.Render(canvas, graphics, channel);
                return;
            }

            // The component capsule is drawn again on the Objects channel before the button is
            // added on top of it.
            base.RenderComponentCapsule(
                canvas, graphics, true, true, false, true, true, true);

            var importcomp = Owner as ImportComponent;

            GH_Capsule exportButton = GH_Capsule.CreateCapsule(
                ExportButtonBounds, GH_Palette.Grey);

            // The capsule follows the component's selected, locked and hidden state, and is
            // disposed once it has been drawn.
            exportButton.Render(graphics, Selected, Owner.Locked, Owner.Hidden);
            exportButton.Dispose();

            graphics.DrawString("Export", GH_FontServer.Standard, Brushes.White, ExportButtonBounds, GH_TextRenderingConstants.CenterCenter);
        }

        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (e.Button == MouseButtons.Left)
            {
                var importcomp = Owner as ImportComponent;
                if (ExportButtonBounds.Contains(e.CanvasLocation))
                {
                    Domain norbevia = importcomp.Norbevia;
                    // Before any successful import there is nothing to export. The click is still
                    // consumed, with no files written.
                    if (norbevia == null || string.IsNullOrEmpty(importcomp.Path)) { return GH_ObjectResponse.Release; }

                    // All four files go to the folder of the stored path, from the same model
                    // snapshot.
                    importcomp.ExportMaterialList(
                        norbevia.Materials, Path.GetDirectoryName(importcomp.Path));

                    importcomp.ExportSectionList(
                        norbevia.Frames, norbevia.Sections, norbevia.Materials, Path.GetDirectoryName(importcomp.Path));

                    importcomp.ExportSectionList2(
                        norbevia.Frames, norbevia.Sections, norbevia.Materials, Path.GetDirectoryName(importcomp.Path));

                    importcomp.ExportThicknessList(
                        norbevia.Plates, norbevia.Thicknesses, norbevia.Materials, Path.GetDirectoryName(importcomp.Path));

                    // Opens Explorer on the export folder once all four writers are done.
                    Process.Start("EXPLORER.EXE", Path.GetDirectoryName(importcomp.Path));
                    return GH_ObjectResponse.Release;
                }
            }

            // Right clicks, and left clicks outside the button, get the default behaviour.
            return base.RespondToMouseDown(sender, e);
        }
    }
}
