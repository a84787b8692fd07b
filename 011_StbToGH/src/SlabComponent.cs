/*
 * Turns the slabs of the imported model into surfaces and outputs them as six parallel lists:
 * surface, name, concrete strength, thickness, ID and GUID. RhinoConvert.ToSurface gives one list
 * of surfaces per slab. Each slab's section is looked up by ID among the deck and RC slab
 * sections. That section's data is repeated for every surface of the slab, so all six lists share
 * the same index.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using StbImporter;
using StbImporter.Member;
using StbImporter.Model;
using StbImporter.Section;
using StbToGH.Properties;
using StbToGH.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace StbToGH
{
    public class SlabComponent : GH_Component
    {

        public SlabComponent() : base("STB Slab", "Slab", "Description", "EEL", "STB Import")
        {
            // Replaces the placeholder description passed to the base constructor.
            Description = "To EEL Mesh";
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("STB", "STB", "ST-Bridge情報\nImportコンポーネントのSTBアウトプットを接続してください。", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddSurfaceParameter("Surface", "Surface", "スラブ形状を表すサーフェス [m]", GH_ParamAccess.list);
            pManager.AddTextParameter("ElementName", "ElementName", "符号名", GH_ParamAccess.list);
            pManager.AddTextParameter("MaterialName", "MaterialName", "材料名", GH_ParamAccess.list);
            pManager.AddNumberParameter("Thickness[mm]", "Thickness[mm]", "板厚 [mm]", GH_ParamAccess.list);
            pManager.AddIntegerParameter("ID", "ID", "スラブID", GH_ParamAccess.list);
            pManager.AddTextParameter("GUID", "GUID", "付与されているGUID", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            StbImporter.StBridge stbData = null;
            if (!DA.GetData(0, ref stbData)) return;

            IReadOnlyList<Node> stbNodes = stbData.Nodes;
            IReadOnlyList<Slab> stbSlabs = stbData.Members.Slabs;
            StbSection stbSection = stbData.Sections;

            // A missing slab list stops the solve with an error and sets no outputs.
            if (stbSlabs == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "スラブは登録されていません。");
                return;
            }

            List<List<Point3d>> ptsContainer = RhinoConvert.GetPoint3dOnPlateElement(stbNodes, stbSlabs);
            List<List<Surface>> surfaces = RhinoConvert.ToSurface(stbNodes, stbSlabs);

            List<ISection> sections = new List<ISection>();
            // Both section kinds go into one pool so the lookup below can match an ID of either
            // kind; a kind that is null is skipped.
            if (stbSection.DeckSlab != null) sections.AddRange(stbSection.DeckSlab);
            if (stbSection.RCSlab != null) sections.AddRange(stbSection.RCSlab);

            List<Surface> ghSurfaces = new List<Surface>();
            List<string> names = new List<string>();
            List<string> strengthConcretes = new List<string>();
            List<double> depths = new List<double>();
            List<int> ids = new List<int>();
            List<string> guids = new List<string>();

            // Index i addresses both surfaces and stbSlabs, which relies on ToSurface returning
            // one inner list per slab in slab order.
            for (int i = 0; i < surfaces.Count; i++)
            {
                var strengthConcrete = "";
                var depth = 0.0;

                // Takes the first section in the pool whose ID equals the slab's section ID.
                var section = sections.Where(x => x.ID == stbSlabs[i].IDSection).ElementAt(0);

                // The category decides which Straight type the section is cast to; a section of
                // any other category keeps the defaults set above.
                if (section.SectionCategory == SectionCategory.DeckSlab)
                {
                    var section1 = (StbImporter.Section.DeckSlab.Straight)section;
                    strengthConcrete = section1.StrengthConcrete;
                    depth = section1.Depth;
                }
                else if(section.SectionCategory == SectionCategory.RCSlab)
                {
                    var section2 = (StbImporter.Section.RCSlab.Straight)section;
                    strengthConcrete = section2.StrengthConcrete;
                    depth = section2.Depth;
                }

                // Each surface of the slab adds one row to every list; a slab that yields two
                // surfaces adds its name, strength, depth, ID and GUID twice.
                for (int j = 0; j < surfaces[i].Count; j++)
                {
                    ghSurfaces.Add(surfaces[i][j]);
                    names.Add(stbSlabs[i].Name);
                    strengthConcretes.Add(strengthConcrete);
                    depths.Add(depth);
                    ids.Add(stbSlabs[i].ID);
                    guids.Add(stbSlabs[i].GUID);
                }
            }
            DA.SetDataList(0, ghSurfaces);
            DA.SetDataList(1, names);
            DA.SetDataList(2, strengthConcretes);
            DA.SetDataList(3, depths);
            DA.SetDataList(4, ids);
            DA.SetDataList(5, guids);
        }

        protected override Bitmap Icon => Resources.stbSlab;

        public override Guid ComponentGuid => new Guid("74762a0a-30b3-4cc7-bdb6-8aa602787ced");
    }
}
