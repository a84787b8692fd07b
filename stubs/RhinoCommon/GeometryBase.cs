// Stand-in for RhinoCommon's Rhino.Geometry.GeometryBase (root of the geometry classes), written from the project's calls.
namespace Rhino.Geometry
{
    public abstract class GeometryBase
    {
        public abstract bool IsValid { get; }

        /// <summary>Moves this geometry in place; false when the transform cannot be applied.</summary>
        public abstract bool Transform(Transform xform);

        internal abstract GeometryBase Duplicate();
    }
}
