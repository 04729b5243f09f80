/*
 * Detects items that lack persisted data. When the persisted result, its insert or its host is
 * missing, one HostOrCuttersHaveNoDto is reported; otherwise nothing is.
 */
using System.Collections.Generic;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Changes
{
    public class DtoIdentifier : ChangeProviderBase
    {
        public static string UID = "DC6705B1-379B-43ED-80CB-F3144761753D";

        DtoIdentifier(DocumentContainer docH) : base(docH)
        {
            _uid = UID;
        }
        /// <summary>
        /// Returns instance of an dto change provider/identifier.
        /// </summary>
        public static IInterferencePairChangeProvider Create(DocumentContainer docH)
        {
            return new DtoIdentifier(docH);
        }

        public override List<AnalysisSubgroup> Provide(IInterferenceResult item)
        {
            var result = new List<AnalysisSubgroup>();
            // The || checks short-circuit left to right, so Insert and Host are read only when
            // PersistedResult exists. There is no try/catch here, so any exception reaches the
            // caller.
            if (item.PersistedResult == null || item.PersistedResult.Insert == null || item.PersistedResult.Host == null)
            {
                result.Add(AnalysisSubgroup.HostOrCuttersHaveNoDto);
            }

            return result;
        }

    }

}
