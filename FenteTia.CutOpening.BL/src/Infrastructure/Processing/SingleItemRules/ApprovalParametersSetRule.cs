/*
 * Builds the set of approval custom parameters for the document once, at construction, and keeps
 * it for processing items.
 */
using System.Collections.Generic;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.CutOpening.BL.CustomParametes;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.ElementExtentions;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing.SingleItemRules
{
	public partial class ApprovalParametersSetRule : IInterferenceItemProcessing
	{
		private readonly IEnumerable<IParamInfo> _params;

		internal ApprovalParametersSetRule( DocumentContainer docH )
		{
			_params = AdditionalCalculatedParametersProvider.GenerateApprovalCustomParameters(docH);
		}
	}
}
