/*
 * Reads one SC pile product from an XML element inside a pile assembly. The order, pile length,
 * diameter D and the two thicknesses tc and ts are required; kind, company, code and both
 * strengths are optional and default to empty. It implements IRC but not IPCPile, so it has no PC
 * strength, D_PC or N_PC.
 */
using System.Xml.Linq;
using System.Globalization;

namespace StbImporter.Section.PileProduct
{
    internal class SC : IPileProduct, IRC
    {
        public int IDOrder { get; }

        public string ProductCompany { get; }

        public string ProductCode { get; }

        public double LengthPile { get; }

        public string Kind { get; }

        public string StrengthConcrete { get; }

        public PileProductCategory Category { get; } = PileProductCategory.SC;
        public double repD => this.D;
        /// <summary>
        /// repT reports the tc thickness; ThicknessS from ts is reachable only through SC itself.
        /// </summary>
        public double repT => this.ThicknessC;

        public double D { get; }

        public double ThicknessC { get; }

        public double ThicknessS { get; }

        public string StrengthPile { get; }

        public SC(XElement xElement)
        {
            this.IDOrder = int.Parse(xElement.Attribute("id_order").Value);
            this.LengthPile = double.Parse(xElement.Attribute("length_pile").Value, CultureInfo.InvariantCulture);
            this.D = double.Parse(xElement.Attribute("D").Value, CultureInfo.InvariantCulture);
            this.ThicknessC = double.Parse(xElement.Attribute("tc").Value, CultureInfo.InvariantCulture);
            this.ThicknessS = double.Parse(xElement.Attribute("ts").Value, CultureInfo.InvariantCulture);
            this.ProductCompany = xElement.Attribute("product_company") is { } a ? a.Value : string.Empty;
            this.ProductCode = xElement.Attribute("product_code") is { } b ? b.Value : string.Empty;
            // Unlike the other pile products, a missing kind here gives empty instead of throwing.
            this.Kind = xElement.Attribute("kind") is { } c ? c.Value : string.Empty;
            this.StrengthConcrete = xElement.Attribute("strength_concrete") is { } d ? d.Value : string.Empty;
            this.StrengthPile = xElement.Attribute("strength_pile") is { } e ? e.Value : string.Empty;
        }
    }
}
