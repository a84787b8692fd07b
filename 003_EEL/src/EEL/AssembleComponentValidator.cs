/*
 * Reports which uniform loads sit on elements of type 1 by looking up each load's line in a map of
 * element types.
 */
using System.Collections.Generic;
using DATA;
using static EEL.AssembleComponent;

namespace EEL
{
    internal sealed class AssembleComponentValidator
    {
        public static List<int> FindUniformLoadAssignedTrussElementNumbers(in List<Element> elements, in List<Assemble_ULoad> loads)
        {
            Dictionary<int, int> lineTypeByLineNumber = new Dictionary<int, int>();
            foreach (var element in elements)
            {
                // Keys by No + 1 so they match load LineIDs; a repeated key keeps the last
                // element's type.
                lineTypeByLineNumber[element.No + 1] = element.type;
            }

            var result = new List<int>();
            foreach (var load in loads)
            {
                // A LineID with no element throws KeyNotFoundException, and a line loaded twice is
                // listed twice.
                if (lineTypeByLineNumber[load.LineID] == 1)
                {
                    result.Add(load.LineID);
                }
            }

            return result;
        }
    }
}
