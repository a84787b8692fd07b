/*
 * Reads the direct children of an STB sections element into typed section lists, with one
 * extractor per element kind, all called once from the constructor on the same XElement. Most
 * extractors choose a concrete class by the local name of the first child of a nested figure
 * element. They pass the whole section element, not just the figure, to that class's constructor.
 * The steel shape catalog works differently: each child of the first StbSecSteel element is mapped
 * by its own name to an ISteelSection built from parsed attributes. Lists keep document order and
 * duplicates, and an exception from any extractor or constructor aborts construction.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using StbImporter.Section.DeckSlab;
using StbImporter.Section.Foundation;
using StbImporter.Section.PileProduct;
using StbImporter.Section.RCBeam;
using StbImporter.Section.RCColumn;
using StbImporter.Section.RCSlab;
using StbImporter.Section.RCWall;
using StbImporter.Section.SRCBeam;
using StbImporter.Section.SteelBeam;
using StbImporter.Section.SteelBrace;
using StbImporter.Section.SteelColumn;
using StbImporter.Section.SteelSection;

namespace StbImporter.Section 
{
    /// <summary>
    /// Only the constructor assigns the private setters, so the lists stay the same after
    /// construction as far as this class is concerned.
    /// </summary>
    internal class StbSection
    {
        /// <summary>
        /// Each figure-based list is null, not empty, when the sections element has no child of the
        /// matching name, so callers must null-check every property.
        /// </summary>
        public IReadOnlyList<IRCColumn> RCColumn { get; private set; }
        public IReadOnlyList<IRCBeam> RCBeam { get; private set; }
        public IReadOnlyList<IRCSlab> RCSlab { get; private set; }
        public IReadOnlyList<IRCWall> RCWall { get; private set; }

        /// <summary>
        /// SRC columns and beams are exposed through the RC interfaces, but their objects come from
        /// the SRCColumn and SRCBeam classes chosen in their own extractors.
        /// </summary>
        public IReadOnlyList<IRCColumn> SRCColumn { get; private set; }
        public IReadOnlyList<IRCBeam> SRCBeam { get; private set; }
        
        public IReadOnlyList<ISteelColumn> SteelColumn { get; private set; }
        public IReadOnlyList<ISteelBeam> SteelBeam { get; private set; }
        public IReadOnlyList<ISteelBrace> SteelBrace { get; private set; }
        /// <summary>
        /// Null only when there is no StbSecSteel child; an StbSecSteel with no recognised shape
        /// children gives an empty list instead.
        /// </summary>
        public IReadOnlyList<ISteelSection> SteelSections { get; private set; }
        
         public IReadOnlyList<IDeckSlab> DeckSlab { get; private set; }
        

        /// <summary>
        /// Holds one entry per StbSecPileProduct element, since that extractor does no variant
        /// check.
        /// </summary>
        public IReadOnlyList<PileProductAssembe> PileProducts { get; private set; }
        public IReadOnlyList<IFoundation> Foundations { get; private set; }


        public XNamespace XNamespace { get; } = (XNamespace)"https://www.building-smart.or.jp/dl";


        /// <summary>
        /// xSections must be the element whose direct children are the StbSec* entries, because
        /// every extractor uses Elements or Element and so never finds entries nested deeper. No
        /// extractor reads another's result, so the call order only decides which exception
        /// surfaces first on bad input.
        /// </summary>
        public StbSection(XElement xSections)
        {
            RCColumn = new List<IRCColumn>();
            RCBeam = new List<IRCBeam>();
            SteelColumn = new List<ISteelColumn>();
            SteelBeam = new List<ISteelBeam>();
            SteelSections = new List<ISteelSection>();

            SteelColumn = ExtractStbSecColumnS(xSections);
            SteelBeam = ExtractStbSecBeamS(xSections);
            SteelBrace = ExtractStbSecBraceS(xSections);
            SteelSections = ExtractSteelSection(xSections);
            
           
            RCColumn = ExtractStbSecColumnRC(xSections);
            RCBeam = ExtractStbSecBeamRC(xSections);
            RCSlab = ExtractStbSecSlabRC(xSections);
            RCWall = ExtractStbSecWallRC(xSections);
            DeckSlab = ExtractStbSecSlabDeck(xSections);
            
            SRCColumn = ExtractStbSecColumnSRC(xSections);
            SRCBeam = ExtractStbSecBeamSRC(xSections);
            
            PileProducts = ExtractStbSecPileProduct(xSections);

            Foundations = ExtractStbSecFoundation(xSections);
        }

        /// <summary>
        /// Shared pattern: collect children with the given name, return null if there are none, and
        /// otherwise add one object per child whose figure name is recognised. For example, a
        /// StbSecColumn_RC whose figure's first child is StbSecColumn_RC_Circle becomes a Circle.
        /// Any other first-child name is dropped without error, so a file holding only unrecognised
        /// figures yields an empty list rather than null.
        /// </summary>
        private List<IRCColumn> ExtractStbSecColumnRC(XElement xElement)
        {
            IEnumerable<XElement> xStbSecColumnRCs = xElement.Elements(XmlUtil.STBNameSpace + "StbSecColumn_RC");
            // Count() walks the lazy sequence once for this check, and the foreach walks it again.
            if (xStbSecColumnRCs.Count() == 0) return null;

            List<IRCColumn> StbSecColumnRCs = new List<IRCColumn>();
            foreach (var item in xStbSecColumnRCs)
            {
                // If the figure element is missing, the next line throws NullReferenceException.
                // If it has no child elements, the [0] index throws ArgumentOutOfRangeException.
                XElement xStbSecFigureColumnRC = item.Element(XmlUtil.STBNameSpace + "StbSecFigureColumn_RC");
                // Only the first child element decides the variant. Later children are not
                // examined here, though the constructor still receives the whole item.
                string figure = xStbSecFigureColumnRC.Elements().ToList()[0].Name.LocalName;
                if (figure == "StbSecColumn_RC_Rect")
                {
                    // Fully qualified because both the RCColumn and Foundation namespaces imported
                    // above define a Rect class.
                    StbSecColumnRCs.Add(new StbImporter.Section.RCColumn.Rect(item));
                }
                else if (figure == "StbSecColumn_RC_Circle")
                {
                    StbSecColumnRCs.Add(new Circle(item));
                }
            }

            return (StbSecColumnRCs);
        }

        /// <summary>
        /// Same dispatch as the RC column extractor, but it reads StbSecColumn_SRC and
        /// StbSecFigureColumn_SRC and builds SRCColumn classes. SRCColumn is not imported, so both
        /// variants are named in full.
        /// </summary>
        private List<IRCColumn> ExtractStbSecColumnSRC(XElement xElement)
        {
            IEnumerable<XElement> xStbSecColumnRCs = xElement.Elements(XmlUtil.STBNameSpace + "StbSecColumn_SRC");
            if (xStbSecColumnRCs.Count() == 0) return null;

            List<IRCColumn> StbSecColumnRCs = new List<IRCColumn>();
            foreach (var item in xStbSecColumnRCs)
            {
                XElement xStbSecFigureColumnRC = item.Element(XmlUtil.STBNameSpace + "StbSecFigureColumn_SRC");
                string figure = xStbSecFigureColumnRC.Elements().ToList()[0].Name.LocalName;
                if (figure == "StbSecColumn_SRC_Rect")
                {
                    StbSecColumnRCs.Add(new StbImporter.Section.SRCColumn.Rect(item));
                }
                else if (figure == "StbSecColumn_SRC_Circle")
                {
                    StbSecColumnRCs.Add(new StbImporter.Section.SRCColumn.Circle(item));
                }
            }

            return (StbSecColumnRCs);
        }

        /// <summary>
        /// Only the Straight figure is recognised. Beams with any other figure produce no entry.
        /// </summary>
        private List<IRCBeam> ExtractStbSecBeamRC(XElement xElement)
        {
            IEnumerable<XElement> xStbSecBeamRCs = xElement.Elements(XmlUtil.STBNameSpace + "StbSecBeam_RC");
            if (xStbSecBeamRCs.Count() == 0) return null;

            List<IRCBeam> StbSecBeamRCs = new List<IRCBeam>();
            foreach (var item in xStbSecBeamRCs)
            {
                XElement xStbSecFigureBeamRC = item.Element(XmlUtil.STBNameSpace + "StbSecFigureBeam_RC");
                string figure = xStbSecFigureBeamRC.Elements().ToList()[0].Name.LocalName;
                if (figure == "StbSecBeam_RC_Straight")
                {
                    StbSecBeamRCs.Add(new StbImporter.Section.RCBeam.Straight(item));
                }
            }

            return (StbSecBeamRCs);
        }

        /// <summary>
        /// RC slabs follow the same rule: only StbSecSlab_RC_Straight figures are kept, and other
        /// figures are skipped.
        /// </summary>
        private List<IRCSlab> ExtractStbSecSlabRC(XElement xElement)
        {
            IEnumerable<XElement> xStbSecSlabSRCs = xElement.Elements(XmlUtil.STBNameSpace + "StbSecSlab_RC");
            if (xStbSecSlabSRCs.Count() == 0) return null;

            List<IRCSlab> StbSecSlabSRCs = new List<IRCSlab>();
            foreach (var item in xStbSecSlabSRCs)
            {
                XElement xStbSecFigureSlabSRC = item.Element(XmlUtil.STBNameSpace + "StbSecFigureSlab_RC");
                string figure = xStbSecFigureSlabSRC.Elements().ToList()[0].Name.LocalName;
                if (figure == "StbSecSlab_RC_Straight")
                {
                    StbSecSlabSRCs.Add(new StbImporter.Section.RCSlab.Straight(item));
                }
            }

            return (StbSecSlabSRCs);
        }
        
        /// <summary>
        /// The deck slab element, figure and variant names have no underscore separators, unlike
        /// the RC names, so they must be matched exactly as written here.
        /// </summary>
        private List<IDeckSlab> ExtractStbSecSlabDeck(XElement xElement)
        {
            IEnumerable<XElement> xStbSecSlabDeckSRCs = xElement.Elements(XmlUtil.STBNameSpace + "StbSecSlabDeck");
            if (xStbSecSlabDeckSRCs.Count() == 0) return null;

            List<IDeckSlab> StbSecSlabSRCs = new List<IDeckSlab>();
            foreach (var item in xStbSecSlabDeckSRCs)
            {
                XElement xStbSecFigureSlabSRC = item.Element(XmlUtil.STBNameSpace + "StbSecFigureSlabDeck");
                string figure = xStbSecFigureSlabSRC.Elements().ToList()[0].Name.LocalName;
                if (figure == "StbSecSlabDeckStraight")
                {
                    StbSecSlabSRCs.Add(new StbImporter.Section.DeckSlab.Straight(item));
                }
            }

            return (StbSecSlabSRCs);
        }


        /// <summary>
        /// RC walls are read from StbSecWall_RC, and only the StbSecWall_RC_Straight figure is
        /// recognised.
        /// </summary>
        private List<IRCWall> ExtractStbSecWallRC(XElement xElement)
        {
            IEnumerable<XElement> xStbSecWallSRCs = xElement.Elements(XmlUtil.STBNameSpace + "StbSecWall_RC");
            if (xStbSecWallSRCs.Count() == 0) return null;

            List<IRCWall> StbSecWallSRCs = new List<IRCWall>();
            foreach (var item in xStbSecWallSRCs)
            {
                XElement xStbSecFigureWallSRC = item.Element(XmlUtil.STBNameSpace + "StbSecFigureWall_RC");
                string figure = xStbSecFigureWallSRC.Elements().ToList()[0].Name.LocalName;
                if (figure == "StbSecWall_RC_Straight")
                {
                    StbSecWallSRCs.Add(new StbImporter.Section.RCWall.Straight(item));
                }
            }

            return (StbSecWallSRCs);
        }

        /// <summary>
        /// SRC beams are stored as IRCBeam, and only the StbSecBeam_SRC_Straight figure is
        /// recognised.
        /// </summary>
        private List<IRCBeam> ExtractStbSecBeamSRC(XElement xElement)
        {
            IEnumerable<XElement> xStbSecBeamRCs = xElement.Elements(XmlUtil.STBNameSpace + "StbSecBeam_SRC");
            if (xStbSecBeamRCs.Count() == 0) return null;

            List<IRCBeam> StbSecBeamRCs = new List<IRCBeam>();
            foreach (var item in xStbSecBeamRCs)
            {
                XElement xStbSecFigureBeamRC = item.Element(XmlUtil.STBNameSpace + "StbSecFigureBeam_SRC");
                string figure = xStbSecFigureBeamRC.Elements().ToList()[0].Name.LocalName;
                if (figure == "StbSecBeam_SRC_Straight")
                {
                    StbSecBeamRCs.Add(new StbImporter.Section.SRCBeam.Straight(item));
                }
            }

            return (StbSecBeamRCs);
        }

        /// <summary>
        /// Steel columns use the StbSecSteelFigureColumn_S figure element. Only the
        /// StbSecSteelColumn_S_Same variant becomes an entry.
        /// </summary>
        private List<ISteelColumn> ExtractStbSecColumnS(XElement xElement)
        {
            IEnumerable<XElement> xStbSecColumnSs = xElement.Elements(XmlUtil.STBNameSpace + "StbSecColumn_S");
            if (xStbSecColumnSs.Count() == 0) return null;

            List<ISteelColumn> StbSecColumnSs = new List<ISteelColumn>();
            foreach (var item in xStbSecColumnSs)
            {
                XElement xStbSecFigureColumnsS = item.Element(XmlUtil.STBNameSpace + "StbSecSteelFigureColumn_S");
                string figure = xStbSecFigureColumnsS.Elements().ToList()[0].Name.LocalName;
                if (figure == "StbSecSteelColumn_S_Same")
                {
                    StbSecColumnSs.Add(new StbImporter.Section.SteelColumn.SColumnSSame(item));
                }
            }

            return (StbSecColumnSs);
        }
        
        /// <summary>
        /// ToList takes one snapshot of the brace elements, so the count check and the indexed loop
        /// read the same items.
        /// </summary>
        private  List<ISteelBrace> ExtractStbSecBraceS(XElement xStbSections)
        {
            List<XElement> xStbSecBraceSs = xStbSections.Elements(XmlUtil.STBNameSpace + "StbSecBrace_S").ToList();
            if (xStbSecBraceSs.Count == 0)return null;
            var stbSecBraceSs = new List<ISteelBrace>();
            for (var i = 0; i < xStbSecBraceSs.Count; i++)
            {
                // The null-forgiving ! only silences the compiler, so a missing figure element
                // still throws NullReferenceException. ElementAt(0) on a figure with no children
                // throws ArgumentOutOfRangeException, like the [0] index in the other extractors.
                var figure = xStbSecBraceSs[i].Element(XmlUtil.STBNameSpace + "StbSecSteelFigureBrace_S")!
                    .Elements().ElementAt(0).Name.LocalName;
                if (figure == "StbSecSteelBrace_S_Same")
                {
                    stbSecBraceSs.Add(new StbImporter.Section.SteelBrace.SBraceSSame(xStbSecBraceSs[i]));
                }
           }
            return stbSecBraceSs;
        }


        /// <summary>
        /// Steel beams have two recognised variants: StbSecSteelBeam_S_Straight maps to SStraight,
        /// and StbSecSteelBeam_S_Joint maps to SJoint.
        /// </summary>
        private List<ISteelBeam> ExtractStbSecBeamS(XElement xElement)
        {
            IEnumerable<XElement> xStbSecBeamSs = xElement.Elements(XmlUtil.STBNameSpace + "StbSecBeam_S");
            if (xStbSecBeamSs.Count() == 0) return null;

            List<ISteelBeam> StbSecBeamSs = new List<ISteelBeam>();
            foreach (var item in xStbSecBeamSs)
            {
                XElement xStbSecFigureBeamS = item.Element(XmlUtil.STBNameSpace + "StbSecSteelFigureBeam_S");
                string figure = xStbSecFigureBeamS.Elements().ToList()[0].Name.LocalName;
                if (figure == "StbSecSteelBeam_S_Straight")
                {
                    StbSecBeamSs.Add(new StbImporter.Section.SteelBeam.SStraight(item));
                }
                else if( figure == "StbSecSteelBeam_S_Joint")
                {
                    StbSecBeamSs.Add(new StbImporter.Section.SteelBeam.SJoint(item));
                }
            }

            return (StbSecBeamSs);
        }

        
        
         /// <summary>
         /// Element returns only the first StbSecSteel child, so any later StbSecSteel elements are
         /// ignored. Each child's local name picks the shape, and its attributes are parsed and
         /// passed in the order that shape's constructor expects. Names compare exactly, so a
         /// different case or hyphen skips the entry silently.
         /// </summary>
         private List<ISteelSection> ExtractSteelSection(XElement xElement)
        {
            if(xElement.Element(XmlUtil.STBNameSpace + "StbSecSteel") == null)return null;
            List<ISteelSection> steelSections = new List<ISteelSection>();
            // The null check above guarantees that this Element call finds the catalog element.
            IEnumerable<XElement> xStbSecSteels = xElement.Element(XmlUtil.STBNameSpace + "StbSecSteel")!.Elements();
            foreach (var item in xStbSecSteels)
            {
                string type = item.Name.LocalName;
                // An H shape needs the name, A, B, t1, t2 and r attributes. Attribute names are
                // case-sensitive, so A and a are different attributes.
                if (type == "StbSecRoll-H")
                {
                    string name = item.Attribute("name")!.Value;
                    // Double.Parse uses the invariant culture, so a decimal point in the file is
                    // read the same under any culture. A missing attribute throws
                    // NullReferenceException despite the null-forgiving operator.
                    double a = Double.Parse(item.Attribute("A")!.Value, CultureInfo.InvariantCulture);
                    double b = Double.Parse(item.Attribute("B")!.Value, CultureInfo.InvariantCulture);
                    double t1 = Double.Parse(item.Attribute("t1")!.Value, CultureInfo.InvariantCulture);
                    double t2 = Double.Parse(item.Attribute("t2")!.Value, CultureInfo.InvariantCulture);
                    double r = Double.Parse(item.Attribute("r")!.Value, CultureInfo.InvariantCulture);
                    steelSections.Add(new RollH(name, a, b, t1, t2, r));
                }
                else if (type == "StbSecBuild-H")
                {
                    string name = item.Attribute("name")!.Value;
                    double a = Double.Parse(item.Attribute("A")!.Value, CultureInfo.InvariantCulture);
                    double b = Double.Parse(item.Attribute("B")!.Value, CultureInfo.InvariantCulture);
                    double t1 = Double.Parse(item.Attribute("t1")!.Value, CultureInfo.InvariantCulture);
                    double t2 = Double.Parse(item.Attribute("t2")!.Value, CultureInfo.InvariantCulture);
                    steelSections.Add(new BuildH(name, a, b, t1, t2));
                }
                else if (type == "StbSecRoll-BOX")
                {
                    string name = item.Attribute("name")!.Value;
                    double a = Double.Parse(item.Attribute("A")!.Value, CultureInfo.InvariantCulture);
                    double b = Double.Parse(item.Attribute("B")!.Value, CultureInfo.InvariantCulture);
                    double t = Double.Parse(item.Attribute("t")!.Value, CultureInfo.InvariantCulture);
                    double r = Double.Parse(item.Attribute("r")!.Value, CultureInfo.InvariantCulture);
                    steelSections.Add(new RollBox(name, a, b, t, r));
                }
                else if (type == "StbSecBuild-BOX")
                {
                    string name = item.Attribute("name")!.Value;
                    double a = Double.Parse(item.Attribute("A")!.Value, CultureInfo.InvariantCulture);
                    double b = Double.Parse(item.Attribute("B")!.Value, CultureInfo.InvariantCulture);
                    double t1 = Double.Parse(item.Attribute("t1")!.Value, CultureInfo.InvariantCulture);
                    double t2 = Double.Parse(item.Attribute("t2")!.Value, CultureInfo.InvariantCulture);
                    steelSections.Add(new BuildBox(name, a, b, t1, t2));
                }
                else if (type == "StbSecPipe")
                {
                    string name = item.Attribute("name")!.Value;
                    double d = Double.Parse(item.Attribute("D")!.Value, CultureInfo.InvariantCulture);
                    double t = Double.Parse(item.Attribute("t")!.Value, CultureInfo.InvariantCulture);
                    steelSections.Add(new Pipe(name, d, t));
                }
                else if (type == "StbSecRoll-T")
                {
                    string name = item.Attribute("name")!.Value;
                    double a = Double.Parse(item.Attribute("A")!.Value, CultureInfo.InvariantCulture);
                    double b = Double.Parse(item.Attribute("B")!.Value, CultureInfo.InvariantCulture);
                    double t1 = Double.Parse(item.Attribute("t1")!.Value, CultureInfo.InvariantCulture);
                    double t2 = Double.Parse(item.Attribute("t2")!.Value, CultureInfo.InvariantCulture);
                    double r = Double.Parse(item.Attribute("r")!.Value, CultureInfo.InvariantCulture);
                    steelSections.Add(new RollT(name, a, b, t1, t2, r));

                }
                else if (type == "StbSecRoll-C")
                {
                    string name = item.Attribute("name")!.Value;
                    double a = Double.Parse(item.Attribute("A")!.Value, CultureInfo.InvariantCulture);
                    double b = Double.Parse(item.Attribute("B")!.Value, CultureInfo.InvariantCulture);
                    double t1 = Double.Parse(item.Attribute("t1")!.Value, CultureInfo.InvariantCulture);
                    double t2 = Double.Parse(item.Attribute("t2")!.Value, CultureInfo.InvariantCulture);
                    double r1 = Double.Parse(item.Attribute("r1")!.Value, CultureInfo.InvariantCulture);
                    double r2 = Double.Parse(item.Attribute("r2")!.Value, CultureInfo.InvariantCulture);
                    steelSections.Add(new RollC(name, a, b, t1, t2, r1, r2));
                }
                else if (type == "StbSecRoll-L")
                {
                    string name = item.Attribute("name")!.Value;
                    double a = Double.Parse(item.Attribute("A")!.Value, CultureInfo.InvariantCulture);
                    double b = Double.Parse(item.Attribute("B")!.Value, CultureInfo.InvariantCulture);
                    double t1 = Double.Parse(item.Attribute("t1")!.Value, CultureInfo.InvariantCulture);
                    double t2 = Double.Parse(item.Attribute("t2")!.Value, CultureInfo.InvariantCulture);
                    double r1 = Double.Parse(item.Attribute("r1")!.Value, CultureInfo.InvariantCulture);
                    double r2 = Double.Parse(item.Attribute("r2")!.Value, CultureInfo.InvariantCulture);
                    steelSections.Add(new RollL(name, a, b, t1, t2, r1, r2));

                }
                else if (type == "StbSecLipC")
                {
                    string name = item.Attribute("name")!.Value;
                    double h = Double.Parse(item.Attribute("H")!.Value, CultureInfo.InvariantCulture);
                    double a = Double.Parse(item.Attribute("A")!.Value, CultureInfo.InvariantCulture);
                    double c = Double.Parse(item.Attribute("C")!.Value, CultureInfo.InvariantCulture);
                    double t = Double.Parse(item.Attribute("t")!.Value, CultureInfo.InvariantCulture);
                    steelSections.Add(new LipC(name, h, a, c, t));
                }
                else if (type == "StbSecFlatBar")
                {
                    string name = item.Attribute("name")!.Value;
                    double b = Double.Parse(item.Attribute("B")!.Value, CultureInfo.InvariantCulture);
                    double t = Double.Parse(item.Attribute("t")!.Value, CultureInfo.InvariantCulture);
                    steelSections.Add(new FlatBar(name, b, t));
                }
                else if (type == "StbSecRoundBar")
                {
                    string name = item.Attribute("name")!.Value;
                    double r = 0;
                    if (item.Attribute("R") != null)
                    {
                        r = Double.Parse(item.Attribute("R")!.Value, CultureInfo.InvariantCulture);
                    }
                    else if (item.Attribute("D") != null)
                    {
                        r = Double.Parse(item.Attribute("D")!.Value, CultureInfo.InvariantCulture);
                    }
                    steelSections.Add(new RoundBar(name, r));
                }
                    

            }

            // Sections come back in document order, and entries with duplicate names stay as
            // separate items.
            return (steelSections);
        }
        
        

        /// <summary>
        /// Unlike the other extractors, every StbSecPileProduct element is wrapped without a figure
        /// check. PileProductAssembe receives the element itself.
        /// </summary>
        private List<PileProductAssembe> ExtractStbSecPileProduct(XElement xElement)
        {
            IEnumerable<XElement> xStbSecFigureColumnsS = xElement.Elements(XmlUtil.STBNameSpace + "StbSecPileProduct");
            if (xStbSecFigureColumnsS.Count() == 0) return null;

            List<PileProductAssembe> PileProducts = new List<PileProductAssembe>();
            foreach (var item in xStbSecFigureColumnsS)
            {
                PileProducts.Add(new PileProductAssembe(item));
            }

            return (PileProducts);
        }

        /// <summary>
        /// StbSecFoundation_RC entries whose first figure child is StbSecFoundation_RC_Rect become
        /// Foundation.Rect, and any other figure is skipped.
        /// </summary>
        private List<IFoundation> ExtractStbSecFoundation(XElement xElement)
        {
            IEnumerable<XElement> xStbSecFoundations = xElement.Elements(XmlUtil.STBNameSpace + "StbSecFoundation_RC");
            if (xStbSecFoundations.Count() == 0) return null;

            List<IFoundation> StbSecFoundations = new List<IFoundation>();
            foreach (var item in xStbSecFoundations)
            {
                XElement xStbSecFigureColumn = item.Element(XmlUtil.STBNameSpace + "StbSecFigureFoundation_RC");
                string figure = xStbSecFigureColumn.Elements().ToList()[0].Name.LocalName;
                if (figure == "StbSecFoundation_RC_Rect")
                {
                    // Written as Foundation.Rect to avoid the name clash with RCColumn.Rect, which
                    // is also imported.
                    StbSecFoundations.Add(new Foundation.Rect(item));
                }
            }

            return (StbSecFoundations);
        }


    }
}
