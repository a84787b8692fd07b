/*
 * Shape categories reported through IFoundation's FoundationCategory property.
 */
namespace StbImporter.Section.Foundation
{
    enum FoundationCategory
    {
        Rect,
        TaperedRect,
        Triangle,
        EquiTriangle,
        Octagon,
        Continuous
    }
}
