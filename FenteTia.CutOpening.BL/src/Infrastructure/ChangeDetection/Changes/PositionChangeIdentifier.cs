/*
 * Reports Gen_Position when the insert element's current location point differs from the persisted
 * location. Nothing here catches exceptions, so failures reach the caller.
 */
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Host;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.Geometry;
using FenteTia.Geometry.Extensions;
using FenteTia.ElementExtentions;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Changes
{
    public class PositionChangeIdentifier : ChangeProviderBase
    {
        public new static string UID = "42394B06-B45C-41AC-92FD-F80FEE2AAE5F";

        private PositionChangeIdentifier(DocumentContainer docH) : base(docH)
        {
            _uid = UID;
        }

        public static IInterferencePairChangeProvider Create(DocumentContainer docH)
        {
            return new PositionChangeIdentifier(docH);
        }

        public override List<AnalysisSubgroup> Provide(IInterferenceResult item)
        {
            var analysisSubgroups = new List<AnalysisSubgroup>();
            // The current point is read from the element itself, while the reference point comes
            // from the persisted result, not from ElementDto.
            var xyz = LocationUtils.GetLocationPointPoint(item.Insert.E);
            if (item.PersistedResult.Insert.GeometryInfo.LocationPoint.GetXYZ().ArePointsNotEqual(xyz))
            {
                analysisSubgroups.Add(AnalysisSubgroup.Gen_Position);
            }

            return analysisSubgroups;
        }
    }
}
