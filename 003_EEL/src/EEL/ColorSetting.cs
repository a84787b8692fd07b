using System.Drawing;

namespace EEL
{
    /// <summary>
    /// Display colours for labels and elements. Each property starts from the matching DefaultColor
    /// value when the instance is created, so changing one setting object affects neither
    /// DefaultColor nor other instances. Every property has a public setter, so any value,
    /// including Color.Empty, can be stored, and nothing here checks for it. The plate entries
    /// split four ways, thick or thin crossed with drilling or not drilling, and the beam and
    /// spring entries split by general, truss, tension and compression kinds. Code that picks a
    /// colour by element kind must therefore map each kind to exactly one of these properties.
    /// Adding a property needs a matching DefaultColor member, or the initializer will not compile.
    /// </summary>
    public class ColorSetting
    {
        /// <summary>
        /// Get or set the node number color.
        /// </summary>
        public Color NodeNumber { get; set; } = DefaultColor.NodeNumber;

        /// <summary>
        /// Get or set the beam element number color.
        /// </summary>
        public Color BeamElementNumber { get; set; } = DefaultColor.BeamElementNumber;

        /// <summary>
        /// Get or set the shell element number color.
        /// </summary>
        public Color ShellElementNumber { get; set; } = DefaultColor.ShellElementNumber;

        /// <summary>
        /// Get or set the spring element number color.
        /// </summary>
        public Color SpringElementNumber { get; set; } = DefaultColor.SpringElementNumber;

        /// <summary>
        /// Get or set the material name color.
        /// </summary>
        public Color MaterialName { get; set; } = DefaultColor.MaterialName;

        /// <summary>
        /// Get or set the section name color.
        /// </summary>
        public Color SectionName { get; set; } = DefaultColor.SectionName;

        /// <summary>
        /// Get or set the load value color.
        /// </summary>
        public Color LoadValue { get; set; } = DefaultColor.LoadValue;

        /// <summary>
        /// Get or set the floor number color.
        /// </summary>
        public Color FloorNumber { get; set; } = DefaultColor.FloorNumber;

        /// <summary>
        /// Get or set the buckling length color.
        /// </summary>
        public Color BucklingLength { get; set; } = DefaultColor.BucklingLength;

        /// <summary>
        /// Get or set the element type color.
        /// </summary>
        public Color ElementType { get; set; } = DefaultColor.ElementType;

        /// <summary>
        /// Get or set the beam column color.
        /// </summary>
        public Color BeamColumn { get; set; } = DefaultColor.BeamColumn;

        /// <summary>
        /// Get or set the beam truss color.
        /// </summary>
        public Color BeamTruss { get; set; } = DefaultColor.BeamTruss;

        /// <summary>
        /// Get or set the beam tension color.
        /// </summary>
        public Color BeamTension { get; set; } = DefaultColor.BeamTension;

        /// <summary>
        /// Get or set the beam compression color.
        /// </summary>
        public Color BeamCompression { get; set; } = DefaultColor.BeamCompression;

        /// <summary>
        /// Get or set the plate thick not drilling color.
        /// </summary>
        public Color PlateThickNotDrilling { get; set; } = DefaultColor.PlateThickNotDrilling;

        /// <summary>
        /// Get or set the plate thin not drilling color.
        /// </summary>
        public Color PlateThinNotDrilling { get; set; } = DefaultColor.PlateThinNotDrilling;

        /// <summary>
        /// Get or set the plate thick drilling color.
        /// </summary>
        public Color PlateThickDrilling { get; set; } = DefaultColor.PlateThickDrilling;

        /// <summary>
        /// Get or set the plate thin drilling color.
        /// </summary>
        public Color PlateThinDrilling { get; set; } = DefaultColor.PlateThinDrilling;

        /// <summary>
        /// Get or set the spring general color.
        /// </summary>
        public Color SpringGeneral { get; set; } = DefaultColor.SpringGeneral;

        /// <summary>
        /// Get or set the spring tension color.
        /// </summary>
        public Color SpringTension { get; set; } = DefaultColor.SpringTension;

        /// <summary>
        /// Get or set the spring compression color.
        /// </summary>
        public Color SpringCompression { get; set; } = DefaultColor.SpringCompression;

        /// <summary>
        /// Get or set the wall and slab color.
        /// </summary>
        public Color WallSlab { get; set; } = DefaultColor.WallSlab;
    }
}
