/*
 * Compares Revit lines only by their Direction vectors, delegating both equality and hashing to a
 * ParallelVectorEqualityComparer, so line position and length are ignored.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;

namespace FenteTia.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    public class ParallelLinesDirectionEqualityComparer : IEqualityComparer<Line>
    {

        #region Fields ---------------------------------------------------------------
        IEqualityComparer<XYZ> _parallelVectorEqualityComparer;
        #endregion


        #region Constructor ---------------------------------------------------------
        public ParallelLinesDirectionEqualityComparer()
        {
            Initialize();
        }
        #endregion


        public void Initialize()
        {
            _parallelVectorEqualityComparer = new ParallelVectorEqualityComparer();

        }

        public bool Equals(Line line1, Line line2)
        {
            // A null line throws here because Direction is read without a check.
            return _parallelVectorEqualityComparer.Equals(line1.Direction, line2.Direction);
        }

        public int GetHashCode(Line line)
        {
            // Hashing goes through the same comparer as Equals, keeping the two consistent for
            // dictionaries and sets.
            return _parallelVectorEqualityComparer.GetHashCode(line.Direction);
        }
    }
}
