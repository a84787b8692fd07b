/*
 * Reads one CPRC pile product from an XML element inside a pile assembly. Order, pile length,
 * kind, diameter and thickness are required; company, code, concrete strength, D_PC and N_PC fall
 * back to empty or 0. The repD and repT members expose the diameter and thickness under names
 * shared with the other pile product classes.
 */
using System.Xml.Linq;
using System.Globalization;

namespace StbImporter.Section.PileProduct
{
    internal class CPRC : IPileProduct, IRC, IPCPile
    {
        public int IDOrder { get; }

        public string ProductCompany { get; }

        public string ProductCode { get; }

        public double LengthPile { get; }

        public string Kind { get; }

        public double DPC { get; }

        public int NPC { get; }

        // Inherited via IPCPile
        public string StrengthPC { get; }

        // Inherited via IRC
        public string StrengthConcrete { get; }

        public PileProductCategory Category { get; } = PileProductCategory.CPRC;
        public double repD => this.D;
        public double repT => this.Thickness;

        public double D { get; }

        public double Thickness { get; }

        public CPRC(XElement xElement)
        {
            this.IDOrder = int.Parse(xElement.Attribute("id_order").Value);
            this.LengthPile = double.Parse(xElement.Attribute("length_pile").Value, CultureInfo.InvariantCulture);
            this.Kind = xElement.Attribute("kind").Value;
            this.D = double.Parse(xElement.Attribute("D").Value, CultureInfo.InvariantCulture);
            // Thickness comes from the tc attribute, whereas PHC and NodularPHC read t.
            this.Thickness = double.Parse(xElement.Attribute("tc").Value, CultureInfo.InvariantCulture);

            this.ProductCompany = xElement.Attribute("product_company") is { } a ? a.Value : string.Empty;
            this.ProductCode = xElement.Attribute("product_code") is { } b ? b.Value : string.Empty;
            this.StrengthConcrete = xElement.Attribute("strength_concrete") is { } c ? c.Value : string.Empty;
            this.DPC = xElement.Attribute("D_PC") is { } d ? double.Parse(d.Value, CultureInfo.InvariantCulture) : 0;
            // N_PC is parsed as an integer with the current culture; a decimal value such as "4.0"
            // throws FormatException.
            this.NPC = xElement.Attribute("N_PC") is { } e ? int.Parse(e.Value) : 0;
        }
    }
}
