using System;
using System.Reflection;
using FenteTia.CutOpening.BL.CustomParametes.Parameters;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.LoggingUtility;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing.SingleItemRules
{
	// The rule's processing, missing from its file: the insert's approval information written to the approval
	// parameters, each matched by Uid as ApprovalInformationReader reads them (flags as 1/0).
	public partial class ApprovalParametersSetRule
	{
		public IInterferenceResult Process( IInterferenceResult item )
		{
			ApprovalInformation info = item.Insert?.ApprovalInfo;
			if ( info == null )
				return item;

			try
			{
				foreach ( var p in _params )
				{
					if ( p.Uid == ApprovedParamFactory.Uid ) item.Insert[p] = info.Approved ? 1 : 0;
					else if ( p.Uid == ApprovedByParamFactory.Uid ) item.Insert[p] = info.ApprovedBy;
					else if ( p.Uid == ApprovalCommentParamFactory.Uid ) item.Insert[p] = info.ApprovedComment;
					else if ( p.Uid == ApprovalCommentVisibleParamFactory.Uid ) item.Insert[p] = info.ApprovalCommentVisible ? 1 : 0;
					else if ( p.Uid == DeclinedParamFactory.Uid ) item.Insert[p] = info.Declined ? 1 : 0;
					else if ( p.Uid == DeclinedByParamFactory.Uid ) item.Insert[p] = info.DeclinedBy;
					else if ( p.Uid == DeclinedReasonParamFactory.Uid ) item.Insert[p] = info.DeclinedReason;
					else if ( p.Uid == DeclinedReasonVisibleParamFactory.Uid ) item.Insert[p] = info.DeclinedReasonVisible ? 1 : 0;
				}
			}
			catch ( Exception ex )
			{
				Logger.WriteLine( MethodBase.GetCurrentMethod(), ex, item );
				item.AnalysisResult = AnalysisResult.CreateUnexpectedError( ex.ToString() );
			}

			return item;
		}
	}
}
