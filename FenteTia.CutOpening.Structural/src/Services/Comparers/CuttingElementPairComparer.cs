/*
 * Treats two element pairs as equal when their cutting elements match on both Id and GUID,
 * ignoring the host side of the pair.
 */
using FenteTia.CutOpening.Structural.Models.Pair;
using System.Collections.Generic;

namespace FenteTia.CutOpening.Structural.Services.Comparers
{
    public class CuttingElementPairComparer : IEqualityComparer<ElementPair>
    {
        public bool Equals(ElementPair x, ElementPair y)
        {
            // A null on either side, including both, gives false.
            if (x != null && y != null &&
                x.CuttingElement.Id == y.CuttingElement.Id &&
                x.CuttingElement.GUID == y.CuttingElement.GUID)
            {
                return true;
            }

            return false;
        }

        public int GetHashCode(ElementPair pair)
        {
            // Joins the same two values Equals compares, so pairs that Equals accepts always get
            // equal hashes.
            return (pair.CuttingElement.GUID + pair.CuttingElement.Id.ToString()).GetHashCode();
        }
    }
}
