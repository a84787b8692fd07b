// Stand-in for Grasshopper (Grasshopper.Kernel.Parameters: the typed parameters that Add...Parameter creates), written from the project's calls.
using System;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Parameters
{
    public class Param_Number : GH_PersistentParam<GH_Number>
    {
        public Param_Number() : base("Number", "Num", "Contains a collection of floating point numbers", "Params", "Primitive") { }
        /// <summary>
        /// This GUID, like the others given to the parameters in this file, is not the id
        /// Grasshopper gives Param_Number, so code that compares against Grasshopper's own
        /// parameter ids will not match these stubs.
        /// </summary>
        public override Guid ComponentGuid => new Guid("483c4bc1-f41d-5d3a-86ef-f4af21c0f09f");
    }

    public class Param_Integer : GH_PersistentParam<GH_Integer>
    {
        public Param_Integer() : base("Integer", "Int", "Contains a collection of integer numbers", "Params", "Primitive") { }
        public override Guid ComponentGuid => new Guid("a5045496-157d-5179-9896-e3c10e95f1df");
    }

    public class Param_String : GH_PersistentParam<GH_String>
    {
        public Param_String() : base("String", "Str", "Contains a collection of text", "Params", "Primitive") { }
        public override Guid ComponentGuid => new Guid("420a5210-4706-5499-8f30-593b396088d2");
    }

    public class Param_Boolean : GH_PersistentParam<GH_Boolean>
    {
        public Param_Boolean() : base("Boolean", "Bool", "Contains a collection of boolean values", "Params", "Primitive") { }
        public override Guid ComponentGuid => new Guid("c88e6c52-d86b-5f10-ba07-db93b3aabfb7");
    }

    public class Param_Point : GH_PersistentParam<GH_Point>
    {
        public Param_Point() : base("Point", "Pt", "Contains a collection of points", "Params", "Primitive") { }
        public override Guid ComponentGuid => new Guid("e42094f7-b4ec-56c6-9591-62bef1c2001c");
    }

    public class Param_Vector : GH_PersistentParam<GH_Vector>
    {
        public Param_Vector() : base("Vector", "Vec", "Contains a collection of vectors", "Params", "Primitive") { }
        public override Guid ComponentGuid => new Guid("a197c054-0a7d-5e74-8fab-2dd3b68831c6");
    }

    public class Param_Line : GH_PersistentParam<GH_Line>
    {
        public Param_Line() : base("Line", "L", "Contains a collection of lines", "Params", "Primitive") { }
        public override Guid ComponentGuid => new Guid("1a7834fa-8593-503a-9734-5fa30a0dbbdb");
    }

    public class Param_Curve : GH_PersistentParam<GH_Curve>
    {
        public Param_Curve() : base("Curve", "Crv", "Contains a collection of curves", "Params", "Primitive") { }
        public override Guid ComponentGuid => new Guid("506332a8-5433-5288-ab72-f1577f02e947");
    }

    public class Param_Surface : GH_PersistentParam<GH_Surface>
    {
        public Param_Surface() : base("Surface", "Srf", "Contains a collection of surfaces", "Params", "Primitive") { }
        public override Guid ComponentGuid => new Guid("28144b7e-4bc1-59b8-9e0b-f3f92591e2d3");
    }

    public class Param_Brep : GH_PersistentParam<GH_Brep>
    {
        public Param_Brep() : base("Brep", "Brep", "Contains a collection of breps", "Params", "Primitive") { }
        public override Guid ComponentGuid => new Guid("cd6af086-5475-574c-ae24-9da582e8d3ab");
    }

    public class Param_Mesh : GH_PersistentParam<GH_Mesh>
    {
        public Param_Mesh() : base("Mesh", "Mesh", "Contains a collection of meshes", "Params", "Primitive") { }
        public override Guid ComponentGuid => new Guid("66ddce6d-9b6d-5e09-8174-e525251a82a9");
    }

    public class Param_Colour : GH_PersistentParam<GH_Colour>
    {
        public Param_Colour() : base("Colour", "Col", "Contains a collection of colours", "Params", "Primitive") { }
        public override Guid ComponentGuid => new Guid("409c3afb-7281-5f4d-8808-79681f7e2abc");
    }

    /// <summary>A parameter that takes any data: plain values become goo, other objects GH_ObjectWrapper.</summary>
    public class Param_GenericObject : GH_PersistentParam<IGH_Goo>
    {
        public Param_GenericObject() : base("Generic Data", "Data", "Contains a collection of generic data", "Params", "Primitive") { }
        public override Guid ComponentGuid => new Guid("d0258056-c3fc-5a87-b102-73c4813914b8");
        protected override IGH_Goo Convert(object data) => GooConversion.ToGoo(data);
    }
}
