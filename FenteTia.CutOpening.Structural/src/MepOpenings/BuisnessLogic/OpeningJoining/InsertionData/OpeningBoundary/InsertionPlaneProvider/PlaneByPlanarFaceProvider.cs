/*
 * Builds the insertion plane from the face in the insertion data, using its normal N and the face
 * origin, with the origin mapped into main document coordinates when the host comes from a linked
 * document.
 */
using Autodesk.Revit.DB;
using FenteTia.CutOpening.Structural.DTOs;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.Geometry;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData.InsertionPlaneProvider;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData.OpeningBoundary.InsertionPlaneProvider
{
    public class PlaneByPlanarFaceProvider : IInsertionPlaneProvider
    {
        private CoBimCoreManager _docH;

        public PlaneByPlanarFaceProvider(CoBimCoreManager docH)
        {
            _docH = docH;
        }

        public Plane Provide(JoinOpeningInsertionData item)
        {
            // The plane stays null when F is not a PlanarFace or when any step throws, so callers
            // must handle a null plane.
            Plane plane = null;

            try
            {
                if (item.F is PlanarFace)
                {
                    XYZ origin = item?.F.GetNotTransformedOrigin();
                    if (item.HostDocInfo?.LinkDocInst != null)
                    {
                        origin = item.HostDocInfo.OfPointInMainDocument(origin, false);
                    }

                    plane = item.N.NewPlane(origin);
                }
            }
            catch
            {
            }

            return plane;
        }
    }
}
