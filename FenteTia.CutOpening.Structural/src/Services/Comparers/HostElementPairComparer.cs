/*
 * Treats two element pairs as equal when their host elements match on both Id and GUID, ignoring
 * the cutting element.
 */
using FenteTia.CutOpening.Structural.Models.Pair;
using System.Collections.Generic;

namespace FenteTia.CutOpening.Structural.Services.Comparers
{
    public class HostElementPairComparer : IEqualityComparer<ElementPair>
    {
        public bool Equals(ElementPair x, ElementPair y)
        {
            // A null on either side, including both, gives false.
            if (x != null && y != null &&
                x.HostElement.Id == y.HostElement.Id &&
                x.HostElement.GUID == y.HostElement.GUID)
            {
                return true;
            }

            return false;
        }

        public int GetHashCode(ElementPair pair)
        {
            // Built from the same two values Equals checks, so equal pairs always hash alike.
            return (pair.HostElement.GUID + pair.HostElement.Id.ToString()).GetHashCode();
        }
    }
}
