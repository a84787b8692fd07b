
/*
 * Supplies default colors for preview labels, element categories, wall slabs and mesh elements as
 * static settable properties, so any caller can replace a color for every later reader. The
 * initializers run once, in declaration order, when the class is first used. Several of them call
 * ColorController to convert hex codes, so a failure there surfaces as a type initialization error
 * on first access.
 */
namespace EEL
{
    public static class DefaultColor
    {
        public static System.Drawing.Color NodeNumber { get; set; } = System.Drawing.Color.HotPink;
        public static System.Drawing.Color BeamElementNumber { get; set; } = System.Drawing.Color.AliceBlue;
        public static System.Drawing.Color ShellElementNumber { get; set; } = System.Drawing.Color.AliceBlue;
        public static System.Drawing.Color SpringElementNumber { get; set; } = System.Drawing.Color.Pink;
        public static System.Drawing.Color MaterialName { get; set; } = System.Drawing.Color.Green;
        public static System.Drawing.Color SectionName { get; set; } = System.Drawing.Color.Lime;
        public static System.Drawing.Color LoadValue { get; set; } = System.Drawing.Color.Black;
        public static System.Drawing.Color FloorNumber { get; set; } = System.Drawing.Color.Green;
        public static System.Drawing.Color BucklingLength { get; set; } = System.Drawing.Color.Black;
        public static System.Drawing.Color ElementType { get; set; } = System.Drawing.Color.Black;

        public static System.Drawing.Color BeamColumn { get; set; } = System.Drawing.Color.Black;
        /// <summary>
        /// These hex-based defaults depend on ColorController.ToColorFromHexColorCode; editing a
        /// literal here changes only the default, not a color already assigned through a setter.
        /// </summary>
        public static System.Drawing.Color BeamTruss { get; set; } = ColorController.ToColorFromHexColorCode("#00FF00");
        public static System.Drawing.Color BeamTension { get; set; } = ColorController.ToColorFromHexColorCode("#0000FF");
        public static System.Drawing.Color BeamCompression { get; set; } = ColorController.ToColorFromHexColorCode("#E97132");

        public static System.Drawing.Color PlateThickNotDrilling { get; set; } = ColorController.ToColorFromHexColorCode("#FFC000");
        public static System.Drawing.Color PlateThinNotDrilling { get; set; } = ColorController.ToColorFromHexColorCode("#00B0F0");
        public static System.Drawing.Color PlateThickDrilling { get; set; } = ColorController.ToColorFromHexColorCode("#E97132");
        public static System.Drawing.Color PlateThinDrilling { get; set; } = ColorController.ToColorFromHexColorCode("#0000FF");

        public static System.Drawing.Color SpringGeneral { get; set; } = System.Drawing.Color.Black;
        public static System.Drawing.Color SpringTension { get; set; } = ColorController.ToColorFromHexColorCode("#0000FF");
        public static System.Drawing.Color SpringCompression { get; set; } = ColorController.ToColorFromHexColorCode("#E97132");

        /// <summary>
        /// The first FromArgb argument is alpha, so 128 of 255 gives a roughly half-transparent
        /// gray, unlike the named colors above, which are opaque.
        /// </summary>
        public static System.Drawing.Color WallSlab { get; set; } = System.Drawing.Color.FromArgb(128, 128, 128, 128);
        public static System.Drawing.Color MeshElement { get; set; } = System.Drawing.Color.White;
    }
}
