/*
 * Reads the axes of an opening from the transform of its family instance: X as the width
 * direction, Y as the height direction, and the negated Z as the basis direction.
 * OpeningBoundaryPointsProvider uses these to lay out the outline and to shift it through the
 * host.
 */
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.Geometry;
using InsertElements = FenteTia.Revit.Extentions.InsertElements.InsertElements;
using DB = Autodesk.Revit.DB;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData
{
    public class OpeningWhProvider : IOpeningWhProvider
    {

        private CoBimCoreManager _docH;
        public OpeningWhProvider(CoBimCoreManager docH)
        {
            _docH = docH;
        }
        /// <summary>
        /// Returns null when the element is not a family instance or when reading the transform
        /// throws, since the exception is swallowed.
        /// </summary>
        public InsertElements.MepCurveWHVectors Provide(ElementPair item)
        {
            InsertElements.MepCurveWHVectors mepCurveWhVectos = null;
            try
            {
                var famPlac = item.oElement as DB.FamilyInstance;
                if (famPlac != null)
                {
                    LocationUtils.GetLocationPointPoint(famPlac);
                    // The basis vectors of the instance transform are the instance's own axes,
                    // which already account for its rotation in the model.
                    var cT = famPlac.GetTransform();

                    mepCurveWhVectos =
                                     new InsertElements.MepCurveWHVectors()
                                     {
                                         WidthVector = cT.BasisX,
                                         HeigthVector =
                                         cT.BasisY,
                                         BasisVector =
                                         cT.BasisZ.Negate()
                                     };

                }

            }
            catch
            {
            }
            return mepCurveWhVectos;
        }
    }
}
