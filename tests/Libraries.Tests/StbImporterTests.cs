using System;
using System.Linq;
using System.Xml.Linq;
using StbImporter;
using StbImporter.Member;
using StbImporter.Model;
using StbImporter.Section;
using StbImporter.Section.DeckSlab;
using StbImporter.Section.PileProduct;
using StbImporter.Section.SteelBeam;
using StbImporter.Section.SteelSection;
using Xunit;

namespace Libraries.Tests
{
    // StbImporter keeps the file's namespace in a static (XmlUtil), so all its tests stay in this one
    // class (xunit runs a class's tests one at a time) and use the same namespace.
    public class StbImporterTests
    {
        private const string Ns = "https://www.building-smart.or.jp/dl";

        // A one-bay, one-storey frame: 8 nodes (one of each kind), X/Y axes, two stories, and one
        // member of each sort with its section.
        private const string Model = @"<ST_BRIDGE xmlns='https://www.building-smart.or.jp/dl' version='2.0.2'>
<StbCommon/>
<StbModel>
 <StbNodes>
  <StbNode id='1' X='0' Y='0' Z='0' kind='ON_GIRDER'/>
  <StbNode id='2' X='6000' Y='0' Z='0' kind='ON_BEAM'/>
  <StbNode id='3' X='6000' Y='5000' Z='0' kind='ON_COLUMN'/>
  <StbNode id='4' X='0' Y='5000' Z='0' kind='ON_POST'/>
  <StbNode id='5' X='0' Y='0' Z='3500' kind='ON_GRID'/>
  <StbNode id='6' X='6000' Y='0' Z='3500' kind='ON_CANTI'/>
  <StbNode id='7' X='6000' Y='5000' Z='3500' kind='ON_SLAB'/>
  <StbNode id='8' X='0' Y='5000' Z='3500' kind='on_beam'/>
 </StbNodes>
 <StbAxes>
  <StbParallelAxes group_name='X' X='0' Y='0' angle='90'>
   <StbParallelAxis id='1' name='X1' distance='0'><StbNodeIdList><StbNodeId id='1'/><StbNodeId id='5'/></StbNodeIdList></StbParallelAxis>
   <StbParallelAxis id='2' name='X2' distance='6000'/>
  </StbParallelAxes>
  <StbParallelAxes group_name='Y' X='0' Y='0' angle='0'>
   <StbParallelAxis id='3' name='Y1' distance='0'/>
   <StbParallelAxis id='4' name='Y2' distance='5000'/>
  </StbParallelAxes>
 </StbAxes>
 <StbStories>
  <StbStory id='1' name='1FL' height='0' kind='GENERAL'><StbNodeIdList><StbNodeId id='1'/><StbNodeId id='2'/></StbNodeIdList></StbStory>
  <StbStory id='2' name='RFL' height='3500' kind='DEPENDENCE' id_dependence='1'/>
 </StbStories>
 <StbMembers>
  <StbColumns><StbColumn id='1' name='C1' id_node_bottom='1' id_node_top='5' id_section='1' kind_structure='RC' rotate='90' offset_top_X='50'/></StbColumns>
  <StbGirders><StbGirder id='2' name='G1' id_node_start='5' id_node_end='6' id_section='2' kind_structure='S' isFoundation='false'/></StbGirders>
  <StbBeams><StbBeam id='3' name='B1' id_node_start='7' id_node_end='8' id_section='3' kind_structure='RC' isFoundation='true'/></StbBeams>
  <StbBraces><StbBrace id='4' name='V1' id_node_start='1' id_node_end='6' id_section='4' kind_structure='S'/></StbBraces>
  <StbSlabs>
   <StbSlab id='5' name='S1' id_section='5' kind_structure='RC' isFoundation='false'><StbNodeIdOrder>5 6 7 8</StbNodeIdOrder></StbSlab>
   <StbSlab id='6' name='DS1' id_section='6' kind_structure='DECK' isFoundation='false' kind_slab='CANTI' direction_load='1WAY'>
    <StbNodeIdOrder>5 6 7</StbNodeIdOrder>
    <StbSlabOffsetList><StbSlabOffset id_node='7' offset_X='0' offset_Y='0' offset_Z='-50'/></StbSlabOffsetList>
   </StbSlab>
  </StbSlabs>
  <StbWalls>
   <StbWall id='7' name='W1' id_section='7' kind_layout='ON_SLAB' kind_structure='RC' kind_wall='WALL_SHEAR'>
    <StbNodeIdOrder>1 2 6 5</StbNodeIdOrder><StbOpenIdList><StbOpenId id='1'/></StbOpenIdList>
   </StbWall>
  </StbWalls>
  <StbPiles><StbPile id='8' name='P1' id_node='1' id_section='9' kind_structure='PC' level_top='-1500' length_all='12000' length_foot='1000'/></StbPiles>
  <StbFootings><StbFooting id='9' name='F1' id_node='1' id_section='10' level_bottom='-1500'/></StbFootings>
  <StbOpens><StbOpen id='1' position_X='1000' position_Y='500' length_X='900' length_Y='2000' rotate='0'/></StbOpens>
 </StbMembers>
 <StbSections>
  <StbSecColumn_RC id='1' name='C1' strength_concrete='Fc24'>
   <StbSecFigureColumn_RC><StbSecColumn_RC_Rect width_X='600' width_Y='700'/></StbSecFigureColumn_RC>
   <StbSecBarArrangementColumn_RC depth_cover_start_X='40'>
    <StbSecBarColumn_RC_RectSame D_main='D25' D_band='D13' N_main_X_1st='4' N_main_Y_1st='5' N_main_total='14' pitch_band='100' N_band_direction_X='2' N_band_direction_Y='2'/>
   </StbSecBarArrangementColumn_RC>
  </StbSecColumn_RC>
  <StbSecBeam_S id='2' name='G1' kind_beam='GIRDER'><StbSecSteelFigureBeam_S><StbSecSteelBeam_S_Straight shape='H-400x200x8x13' strength_main='SN400B'/></StbSecSteelFigureBeam_S></StbSecBeam_S>
  <StbSecBeam_S id='11' name='G2' kind_beam='GIRDER'><StbSecSteelFigureBeam_S>
   <StbSecSteelBeam_S_Joint pos='START' shape='H-400x200x9x19' strength_main='SN490B'/>
   <StbSecSteelBeam_S_Joint pos='CENTER' shape='H-400x200x8x13' strength_main='SN400B'/>
   <StbSecSteelBeam_S_Joint pos='END' shape='H-400x200x9x16' strength_main='SN490B'/>
  </StbSecSteelFigureBeam_S></StbSecBeam_S>
  <StbSecBeam_RC id='3' name='B1' kind_beam='BEAM'><StbSecFigureBeam_RC><StbSecBeam_RC_Straight width='300' depth='600'/></StbSecFigureBeam_RC></StbSecBeam_RC>
  <StbSecBrace_S id='4' name='V1' kind_brace='VERTICAL'><StbSecSteelFigureBrace_S><StbSecSteelBrace_S_Same shape='BOX-150x150x6' strength_main='BCR295'/></StbSecSteelFigureBrace_S></StbSecBrace_S>
  <StbSecSlab_RC id='5' name='S1'><StbSecFigureSlab_RC><StbSecSlab_RC_Straight depth='150'/></StbSecFigureSlab_RC></StbSecSlab_RC>
  <StbSecSlabDeck id='6' name='DS1' product_type='FLAT'><StbSecFigureSlabDeck><StbSecSlabDeckStraight depth='160'/></StbSecFigureSlabDeck></StbSecSlabDeck>
  <StbSecWall_RC id='7' name='W1'><StbSecFigureWall_RC><StbSecWall_RC_Straight t='200'/></StbSecFigureWall_RC></StbSecWall_RC>
  <StbSecPileProduct id='9' name='P1'><StbSecFigurePileProduct>
   <StbSecPileProduct_SC id_order='2' length_pile='5000' D='600' tc='90' ts='9'/>
   <StbSecPileProduct_PHC id_order='1' length_pile='7000' kind='A' D='500' t='80'/>
  </StbSecFigurePileProduct></StbSecPileProduct>
  <StbSecFoundation_RC id='10' name='F1'><StbSecFigureFoundation_RC><StbSecFoundation_RC_Rect width_X='2000' width_Y='1800' depth='800'/></StbSecFigureFoundation_RC></StbSecFoundation_RC>
  <StbSecSteel>
   <StbSecRoll-H name='H-400x200x8x13' A='400' B='200' t1='8' t2='13' r='16'/>
   <StbSecBuild-BOX name='BOX-150x150x6' A='150' B='150' t1='6' t2='6'/>
   <StbSecRoundBar name='RB-20' D='20'/>
  </StbSecSteel>
 </StbSections>
</StbModel>
</ST_BRIDGE>";

        private static StBridge Read(string xml) => new StBridge(XDocument.Parse(xml));

        // A file with the four required groups and only the given sections and members.
        private static string Bare(string sections = "", string members = "") =>
            $"<ST_BRIDGE xmlns='{Ns}'><StbModel><StbMembers>{members}</StbMembers><StbSections>{sections}</StbSections><StbAxes/><StbStories/></StbModel></ST_BRIDGE>";

        [Fact]
        public void StBridge_ReadsNodesAxesStoriesMembersAndSections()
        {
            var stb = Read(Model);

            Assert.Equal(8, stb.Nodes.Count);
            Assert.Equal((6000.0, 5000.0, 3500.0), (stb.Nodes[6].X, stb.Nodes[6].Y, stb.Nodes[6].Z));
            Assert.Equal(new[] { "X", "Y" }, stb.Axes.ParallelAxes.Select(x => x.GroupName));
            Assert.Equal(new[] { "X1", "X2" }, stb.Axes.ParallelAxes[0].Axes.Select(x => x.Name));
            Assert.Equal(new[] { 0.0, 6000.0 }, stb.Axes.ParallelAxes[0].Axes.Select(x => x.Distance));
            Assert.Equal(new[] { 1, 5 }, stb.Axes.ParallelAxes[0].Axes[0].NodeIdList);
            Assert.Equal(new[] { 0.0, 3500.0 }, stb.Stories.GetHeights());
            Assert.Equal(new[] { "1FL", "RFL" }, stb.Stories.GetNames());

            var m = stb.Members;
            var column = Assert.Single(m.Columns);
            Assert.Equal((1, 5, 1, 90.0, 50.0), (column.StartNodeID, column.EndNodeID, column.IDSection, column.Rotate, column.OffsetEndX));
            Assert.Equal((5, 6, 2), (m.Girders[0].StartNodeID, m.Girders[0].EndNodeID, m.Girders[0].IDSection));
            Assert.True(m.Beams[0].IsFoundation);
            Assert.Equal(4, m.Braces[0].IDSection);
            Assert.Equal(new[] { 5, 6, 7, 8 }, m.Slabs[0].NodeIdOrder);
            Assert.Equal(-50.0, m.Slabs[1].Offsets.Single(x => x.NodeID == 7).Z);
            Assert.Equal(new[] { 1, 2, 6, 5 }, m.Walls[0].NodeIdOrder);
            Assert.Equal(new[] { 1 }, m.Walls[0].OpenID);
            Assert.Equal((900.0, 2000.0), (m.Opens[0].LengthX, m.Opens[0].LengthY));
            Assert.Equal((1, 9, -1500.0, 12000.0, 1000.0), (m.Piles[0].IDNode, m.Piles[0].IDSection, m.Piles[0].LevelTop, m.Piles[0].LengthAll, m.Piles[0].LengthFoot));
            Assert.Equal((10, -1500.0), (m.Footings[0].IDSection, m.Footings[0].LevelBottom));
            Assert.Empty(m.FoundationColumns);

            var s = stb.Sections;
            // RC column: width_X, width_Y, cover, main bars X/Y, main bar and band diameters, band pitch.
            Assert.Equal(new double[] { 600, 700, 40, 4, 5, 25, 13, 100, 0, 0 }, s.RCColumn.Single().Params);
            Assert.Equal("Fc24", s.RCColumn[0].StrengthConcrete);
            // RC beam without bar arrangement takes the defaults (cover 30, 2+2 D10, D10 @200).
            Assert.Equal(new double[] { 300, 600, 30, 2, 0, 2, 0, 10, 10, 200 }, s.RCBeam.Single().Params);
            Assert.Equal("H-400x200x8x13", s.SteelBeam[0].Shape);
            Assert.Equal(("BOX-150x150x6", KindBrace.Vertical), (s.SteelBrace[0].Shape, s.SteelBrace[0].Kind));
            Assert.Equal(150.0, ((StbImporter.Section.RCSlab.Straight)s.RCSlab.Single()).Depth);
            Assert.Equal((ProductType.Flat, 160.0), (s.DeckSlab[0].ProductType, ((StbImporter.Section.DeckSlab.Straight)s.DeckSlab[0]).Depth));
            Assert.Equal(200.0, s.RCWall.Single().Depth);
            var foundation = (StbImporter.Section.Foundation.Rect)s.Foundations.Single();
            Assert.Equal((2000.0, 1800.0, 800.0), (foundation.WidthX, foundation.WidthY, foundation.Depth));
            Assert.Equal(new[] { "H-400x200x8x13", "BOX-150x150x6", "RB-20" }, s.SteelSections.Select(x => x.Name));
            // Rolled H: A, B, t1, t2 in slots 0-3 and r in slot 6.
            Assert.Equal(new double[] { 400, 200, 8, 13, 0, 0, 16, 0, 0, 0 }, s.SteelSections[0].Params);
            Assert.Equal(SteelSectionCategory.BuildBox, s.SteelSections[1].Category);
            Assert.Equal(2, s.PileProducts.Single().Count);
            Assert.Null(s.SRCColumn);
            Assert.Null(s.SteelColumn);
        }

        [Fact]
        public void StBridge_MapsKinds()
        {
            var stb = Read(Model);
            // Node kinds in file order; an unknown (lower-case) kind is Other.
            Assert.Equal(new[] { NodeKind.Girder, NodeKind.Beam, NodeKind.Column, NodeKind.Post, NodeKind.Grid, NodeKind.Canti, NodeKind.Slab, NodeKind.Other },
                stb.Nodes.Select(x => x.Kind).ToArray());
            Assert.Equal(1, stb.Stories[1].IdDependence);
            // kind_structure: S and DECK by name; RC and anything unknown (PC) are RC.
            Assert.Equal(KindStructure.S, stb.Members.Girders[0].KindStructure);
            Assert.Equal(KindStructure.DECK, stb.Members.Slabs[1].KindStructure);
            Assert.Equal(KindStructure.RC, stb.Members.Piles[0].KindStructure);
            // Slab: direction_load absent -> TwoWay, 1WAY -> OneWay; kind_slab CANTI.
            Assert.Equal(SlabLoadDirection.TwoWay, stb.Members.Slabs[0].DirectionLoad);
            Assert.Equal((SlabLoadDirection.OneWay, KindSlab.Canti), (stb.Members.Slabs[1].DirectionLoad, stb.Members.Slabs[1].KindSlab));
            // Wall: kind_layout ON_SLAB, any kind_wall other than WALL_NORMAL is shear.
            Assert.Equal((KindLayout.OnSlab, KindWall.Shear), (stb.Members.Walls[0].KindLayout, stb.Members.Walls[0].KindWall));
            // Brace section: anything but VERTICAL is horizontal.
            var brace = Read(Bare("<StbSecBrace_S id='4' name='H1' kind_brace='HORIZONTAL'><StbSecSteelFigureBrace_S><StbSecSteelBrace_S_Same shape='L-65x6' strength_main='SS400'/></StbSecSteelFigureBrace_S></StbSecBrace_S>"));
            Assert.Equal(KindBrace.Horizontal, brace.Sections.SteelBrace[0].Kind);
        }

        [Fact]
        public void StBridge_SteelJointBeamAndRoundBar()
        {
            var s = Read(Model).Sections;
            var joint = Assert.IsType<SJoint>(s.SteelBeam[1]);
            Assert.Equal(("H-400x200x9x19", "H-400x200x8x13", "H-400x200x9x16"), (joint.ShapeSTART, joint.Shape, joint.ShapeEND));
            Assert.Equal(("SN490B", "SN400B"), (joint.StrengthSTART[0], joint.Strength[0]));
            // A round bar given by D keeps D as it is in slot 0.
            Assert.Equal(20.0, s.SteelSections[2].Params[0]);
        }

        [Fact]
        public void StBridge_MissingOptionalParts()
        {
            var stb = Read(Bare());
            // No StbNodes: Nodes is null; no member groups: empty lists; no sections: null lists.
            Assert.Null(stb.Nodes);
            Assert.Empty(stb.Members.Columns);
            Assert.Empty(stb.Members.Opens);
            Assert.Empty(stb.Members.GetLineMember());
            var s = stb.Sections;
            Assert.All(new object[] { s.RCColumn, s.RCBeam, s.RCSlab, s.RCWall, s.SRCColumn, s.SRCBeam, s.SteelColumn,
                s.SteelBeam, s.SteelBrace, s.SteelSections, s.DeckSlab, s.PileProducts, s.Foundations }, Assert.Null);
            Assert.Empty(stb.Axes.ParallelAxes);
            Assert.Empty(stb.Stories.GetHeights());

            // A section whose figure is not read is dropped, but its group is then an empty list.
            var other = Read(Bare("<StbSecColumn_RC id='1' name='C1'><StbSecFigureColumn_RC><StbSecColumn_RC_Other D='600'/></StbSecFigureColumn_RC></StbSecColumn_RC><StbSecSteel/>"));
            Assert.Empty(other.Sections.RCColumn);
            Assert.Empty(other.Sections.SteelSections);
        }

        [Fact]
        public void StBridge_DeckProductType()
        {
            string Deck(string type) => Bare($"<StbSecSlabDeck id='6' name='DS1' {type}><StbSecFigureSlabDeck><StbSecSlabDeckStraight depth='160'/></StbSecFigureSlabDeck></StbSecSlabDeck>");
            Assert.Equal(ProductType.Composite, Read(Deck("product_type='COMPOSITE'")).Sections.DeckSlab[0].ProductType);
            Assert.Throws<NullReferenceException>(() => Read(Deck("")));
        }

        [Fact]
        public void StBridge_PileProductsAreIndexedByOrder()
        {
            var products = Read(Model).Sections.PileProducts[0];
            // The indexer goes by id_order, not by file order (the SC, id_order 2, is written first).
            Assert.Equal((PileProductCategory.PHC, 500.0, 80.0), (products[0].Category, products[0].repD, products[0].repT));
            Assert.Equal((PileProductCategory.SC, 600.0, 90.0), (products[1].Category, products[1].repD, products[1].repT));
            var error = Assert.Throws<ArgumentException>(() => products[2]);
            Assert.Equal("ID=3の杭断面が定義されていません。", error.Message);
        }

        [Fact]
        public void StBridge_RequiredPartsMissingThrow()
        {
            // StbMembers is required.
            Assert.Throws<NullReferenceException>(() => Read($"<ST_BRIDGE xmlns='{Ns}'><StbModel><StbSections/><StbAxes/><StbStories/></StbModel></ST_BRIDGE>"));
            // A beam must say isFoundation.
            Assert.Throws<NullReferenceException>(() => Read(Bare(members: "<StbBeams><StbBeam id='3' name='B1' id_node_start='1' id_node_end='2' id_section='3' kind_structure='RC'/></StbBeams>")));
            // Node ids in StbNodeIdOrder are split on single spaces.
            Assert.Throws<FormatException>(() => Read(Bare(members: "<StbSlabs><StbSlab id='5' name='S1' id_section='5' kind_structure='RC' isFoundation='false'><StbNodeIdOrder>1  2 3</StbNodeIdOrder></StbSlab></StbSlabs>")));
        }
    }
}
