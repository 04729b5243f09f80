/*
 * Treats two element pairs as equal when their host family name and host type name both match,
 * even if the host elements themselves differ.
 */
using FenteTia.CutOpening.Structural.Models.Pair;
using System.Collections.Generic;

namespace FenteTia.CutOpening.Structural.Services.Comparers
{
    public class HostElementPairByNameComparer : IEqualityComparer<ElementPair>
    {
        public bool Equals(ElementPair x, ElementPair y)
        {
            if (x != null && y != null &&
                x.HostFamilyName == y.HostFamilyName &&
                x.HostTypeName == y.HostTypeName)
            {
                return true;
            }

            return false;
        }

        public int GetHashCode(ElementPair pair)
        {
            // Names "A"+"BC" and "AB"+"C" share this hash yet Equals returns false, which the hash
            // contract allows.
            return (pair.HostFamilyName + pair.HostTypeName).GetHashCode();
        }
    }
}
