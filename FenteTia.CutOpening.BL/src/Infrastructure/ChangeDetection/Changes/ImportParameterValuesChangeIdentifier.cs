/*
 * Builds a change provider that keeps a list of parameter descriptions and the subgroup to report,
 * handing it out only through the provider interface.
 */
using System.Collections.Generic;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Changes
{
    public partial class ImportParameterValuesChangeIdentifier : ChangeProviderBase
    {
        /// <summary>
        /// Copied into the base _uid by the constructor, so this provider's results can be told
        /// apart from other checks.
        /// </summary>
        public static string UID = "A63AF089-9EF8-4BE6-B4F1-3264BD6FDC5B";
        private List<IParamInfo> _parameters;
        /// <summary>
        /// Set once in the constructor and readonly afterwards, so every instance reports a single
        /// fixed subgroup.
        /// </summary>
        private readonly AnalysisSubgroup _changeSubgroup;

        /// <summary>
        /// Parameters and subgroup are stored for Provide; the list is kept by reference, not
        /// copied.
        /// </summary>
        ImportParameterValuesChangeIdentifier(DocumentContainer docH, List<IParamInfo> parameters, AnalysisSubgroup changeSubgroup) : base(docH)
        {
            _uid = UID;
            _changeSubgroup = changeSubgroup;
            _parameters = parameters;
        }

        /// <summary>
        /// Returns instance of <see cref="ImportParameterValuesChangeIdentifier"/>
        /// </summary>
        public static IInterferencePairChangeProvider Create(DocumentContainer docH, List<IParamInfo> parameters, AnalysisSubgroup changeSubgroup)
        {
            // Callers receive only the provider interface, not the concrete type.
            return new ImportParameterValuesChangeIdentifier(docH, parameters, changeSubgroup);
        } 
    }
}
