/*
 * Clears the approval state of an insert. Every approval parameter generated for the document is
 * reset, and the approval-names subgroup is removed from the item's analysis result.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.CutOpening.BL.CustomParametes;
using FenteTia.CutOpening.BL.CustomParametes.Parameters;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Mui;
using FenteTia.ElementExtentions;
using FenteTia.LoggingUtility;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing.SingleItemRules
{
	public class ResetApprovalParametersRule : IInterferenceItemProcessing
	{
		private readonly IEnumerable<IParamInfo> _params;
		private readonly string _commentsResetValue;

		internal ResetApprovalParametersRule( DocumentContainer docH )
		{
			_params = AdditionalCalculatedParametersProvider.GenerateApprovalCustomParameters(docH);
			// Localized caption written into the comment-style parameters instead of null.
			_commentsResetValue = CutOpeningMui.GetString("globalCaptionNone");
		}

		public IInterferenceResult Process( IInterferenceResult item )
		{
			try
			{
				foreach(var p in _params)
				{
					// The approval comment and declined reason parameters get the localized none
					// caption; every other approval parameter is set to null.
					item.Insert[p] = p.Uid == ApprovalCommentParamFactory.Uid || p.Uid == DeclinedReasonParamFactory.Uid ?
						_commentsResetValue : null;
				}

				item.AnalysisResult.RemoveSubCategry( AnalysisSubgroup.ApprovalNames );
			}
			catch ( Exception ex )
			{
				// Parameters reset before a failure stay reset, and the analysis result becomes an
				// unexpected error.
				Logger.WriteLine( MethodBase.GetCurrentMethod(), ex, item );
				item.AnalysisResult = AnalysisResult.CreateUnexpectedError( ex.ToString() );
			}

			return item;
		}
	}
}
