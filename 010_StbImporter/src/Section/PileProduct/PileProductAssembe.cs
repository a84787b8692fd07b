/*
 * Gathers all pile products of one pile section and finds them by order number. The constructor
 * parses each PHC, SC, nodular PHC and CPRC child of StbSecFigurePileProduct into its own list.
 * AllPiles, Count and the indexer rebuild a combined list on each access, always in the order PHC,
 * SC, nodular PHC, CPRC. A missing StbSecFigurePileProduct element makes the constructor throw
 * NullReferenceException.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace StbImporter.Section.PileProduct
{
    internal class PileProductAssembe : ISection
    {
        public int ID { get; }
        public string GUID { get; }
        public string Name { get; }
        public string Floor { get; } = string.Empty;
        public int Count => this.GetAllPiles().Count;
        public SectionCategory SectionCategory { get; } = SectionCategory.PileProduct;
        public IReadOnlyList<IPileProduct> AllPiles => this.GetAllPiles();
        public IReadOnlyList<PHC> PHCs { get; } = null;
        public IReadOnlyList<SC> SCs { get; } = null;
        public IReadOnlyList<NodularPHC> NodularPHCs { get; } = null;
        public IReadOnlyList<CPRC> CPRCs { get; } = null;

        /// <summary>
        /// Takes a zero-based index and looks up id_order i + 1, so this[0] finds the product with
        /// IDOrder 1.
        /// </summary>
        public IPileProduct this[int i] => this.GetByID(i + 1);

        public PileProductAssembe(XElement xElement)
        {
            this.ID = int.Parse(xElement.Attribute("id").Value);
            this.Name = xElement.Attribute("name").Value;
            this.GUID = xElement.Attribute("guid") is { } a ? a.Value : string.Empty;

            var phcs = xElement.Element(XmlUtil.STBNameSpace + "StbSecFigurePileProduct").Elements(XmlUtil.STBNameSpace + "StbSecPileProduct_PHC");
            // Elements never returns null, so each list is set, possibly empty.
            if (phcs != null)
                this.PHCs = phcs.Select(x => new PHC(x)).ToList();

            var scs = xElement.Element(XmlUtil.STBNameSpace + "StbSecFigurePileProduct").Elements(XmlUtil.STBNameSpace + "StbSecPileProduct_SC");
            if (scs != null)
                this.SCs = scs.Select(x => new SC(x)).ToList();

            var nodularPHCs = xElement.Element(XmlUtil.STBNameSpace + "StbSecFigurePileProduct").Elements(XmlUtil.STBNameSpace + "StbSecPileProductNodular_PHC");
            if (nodularPHCs != null)
                this.NodularPHCs = nodularPHCs.Select(x => new NodularPHC(x)).ToList();

            var cPRCs = xElement.Element(XmlUtil.STBNameSpace + "StbSecFigurePileProduct").Elements(XmlUtil.STBNameSpace + "StbSecPileProduct_CPRC");
            if (cPRCs != null)
                this.CPRCs = cPRCs.Select(x => new CPRC(x)).ToList();
        }

        private IPileProduct GetByID(int id)
        {
            var pPs = new List<IPileProduct>();
            pPs.AddRange(this.PHCs);
            pPs.AddRange(this.SCs);
            pPs.AddRange(this.NodularPHCs);
            pPs.AddRange(this.CPRCs);

            // When two products share an order number, the first in PHC, SC, nodular PHC, CPRC
            // order wins.
            var products = pPs.Where(x => x.IDOrder == id);

            if (!products.Any())
            {
                // Thrown for any order number no product has, such as this[5] when only orders 1
                // to 3 exist.
                throw new System.ArgumentException($"ID={id}の杭断面が定義されていません。");
            }

            return products.ElementAt(0);
        }

        /// <summary>
        /// Returns a new list on every call, so changes to it do not reach the four per-type lists.
        /// </summary>
        private List<IPileProduct> GetAllPiles()
        {
            var pPs = new List<IPileProduct>();
            pPs.AddRange(this.PHCs);
            pPs.AddRange(this.SCs);
            pPs.AddRange(this.NodularPHCs);
            pPs.AddRange(this.CPRCs);

            return pPs;
        }
    }
}
