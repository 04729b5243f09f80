using System.Collections.Generic;
using System.Linq;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Domain.Enums;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Changes
{
    // The identifier's comparison, missing from its file: each of the parameters whose imported value differs from
    // the placed opening's is kept on the import (IdentityDataParametersForUpdate, which the updater writes), and the
    // subgroup is reported once for them all.
    public partial class ImportParameterValuesChangeIdentifier
    {
        public override List<AnalysisSubgroup> Provide(IInterferenceResult item)
        {
            var changes = new List<AnalysisSubgroup>();
            if (item is not InterferenceImport import || import.Insert is not IImportInsert imported || import.Insert.E == null)
                return changes;

            foreach (var parameter in _parameters)
            {
                var value = imported.ImportParametersValues?.FirstOrDefault(v => v.Name == parameter.Name);
                if (value == null)
                    continue;

                if (value.Value?.ToString() != parameter[import.Insert.E, true, true, false]?.ToString())
                    import.IdentityDataParametersForUpdate.Add((parameter, value.Value));
            }

            if (import.IdentityDataParametersForUpdate.Count > 0)
                changes.Add(_changeSubgroup);
            return changes;
        }
    }
}
