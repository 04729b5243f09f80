/*
 * Reports CutLocationDataNotEqual when the insert's current location point no longer matches the
 * location point stored in the persisted result's geometry info.
 */
using System.Collections.Generic;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.Geometry.Extensions;
using FenteTia.Geometry;
using FenteTia.ElementExtentions;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Changes
{
    /// <summary>
    /// Identifies changes in intersections with linked structurual elements.
    /// This class assumes that elements are joined.
    /// </summary>
    public class JoinedOpeningsChangeIdentifier : ChangeProviderBase
    {
        public static string UID = "2A1F180F-5BD7-4523-B689-D3276358D4FF";

        JoinedOpeningsChangeIdentifier(DocumentContainer docH) : base(docH)
        {
            _uid = UID;
        }

        /// <summary>
        /// Creates instance of <see cref="JoinedOpeningsChangeIdentifier"/>
        /// </summary>
        public static IInterferencePairChangeProvider Create(DocumentContainer docH)
        {
            return new JoinedOpeningsChangeIdentifier(docH);
        }

        /// <see cref="ChangeProviderBase.Provide"/>
        public override List<AnalysisSubgroup> Provide(IInterferenceResult item)
        {
            var issues = new List<AnalysisSubgroup>();
            // Read from the live insert element. The persisted point is converted with GetXYZ
            // before the comparison.
            var currentpoint = item.Insert.E.GetLocationPointPoint();
            // The comparison is delegated to ArePointsNotEqual. This provider has no try/catch, so
            // any exception from these reads propagates to the caller instead of being logged.
            if (item.PersistedResult.Insert.GeometryInfo.LocationPoint.GetXYZ().ArePointsNotEqual(currentpoint))
            {
                issues.Add(AnalysisSubgroup.CutLocationDataNotEqual);
            }

            return issues;
        }
    }
}
