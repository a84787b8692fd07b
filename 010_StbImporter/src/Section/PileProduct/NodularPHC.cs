/*
 * Reads one nodular PHC pile product from an XML element inside a pile assembly. Both diameters D1
 * and D2, the thickness t, order, length and kind must be present; company, code, strengths, D_PC
 * and N_PC fall back to empty or 0. repD reports D1 and repT reports the thickness, so code that
 * handles any pile product sees D1 as the diameter.
 */
using System.Xml.Linq;
using System.Globalization;

namespace StbImporter.Section.PileProduct
{
    internal class NodularPHC : IPileProduct, IRC, IPCPile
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

        public PileProductCategory Category { get; } = PileProductCategory.NodularPHC;
        /// <summary>
        /// D2 is never reported through repD; a caller needing the second diameter must work with
        /// NodularPHC itself.
        /// </summary>
        public double repD => this.D1;
        public double repT => this.Thickness;

        public double D1 { get; }

        public double D2 { get; }

        public double Thickness { get; }

        public NodularPHC(XElement xElement)
        {
            this.IDOrder = int.Parse(xElement.Attribute("id_order").Value);
            this.LengthPile = double.Parse(xElement.Attribute("length_pile").Value, CultureInfo.InvariantCulture);
            this.Kind = xElement.Attribute("kind").Value;
            // Diameters parse with the invariant culture, so "600.5" stays 600.5 on any locale.
            this.D1 = double.Parse(xElement.Attribute("D1").Value, CultureInfo.InvariantCulture);
            this.D2 = double.Parse(xElement.Attribute("D2").Value, CultureInfo.InvariantCulture);
            this.Thickness = double.Parse(xElement.Attribute("t").Value, CultureInfo.InvariantCulture);

            this.ProductCompany = xElement.Attribute("product_company") is { } a ? a.Value : string.Empty;
            this.ProductCode = xElement.Attribute("product_code") is { } b ? b.Value : string.Empty;
            this.StrengthConcrete = xElement.Attribute("strength_concrete") is { } c ? c.Value : string.Empty;
            this.DPC = xElement.Attribute("D_PC") is { } d ? double.Parse(d.Value, CultureInfo.InvariantCulture) : 0;
            this.NPC = xElement.Attribute("N_PC") is { } e ? int.Parse(e.Value) : 0;
            // strength_PC is optional and becomes empty when absent.
            this.StrengthPC = xElement.Attribute("strength_PC") is { } f ? f.Value : string.Empty;
        }
    }
}
