/*
 * Pairs a floor load type name with per-load-case names, load values and SBU strings, storing the
 * lists it is given in their given order.
 */
using System.Collections.Generic;

namespace MgtImporter.Load
{
    public class FloorLoadType
    {
        public string NAME { get; private set; }
        public IReadOnlyList<string> LCNAMEs { get; private set; }
        public IReadOnlyList<double> FLOADs { get; private set; }
        public IReadOnlyList<string> SBU { get; private set; }

        public FloorLoadType(string name, List<string> lcNames, List<double> loads, List<string> sbu)
        {
            NAME = name;
            LCNAMEs = lcNames;
            FLOADs = loads;
            SBU = sbu;
        }

    }
}
