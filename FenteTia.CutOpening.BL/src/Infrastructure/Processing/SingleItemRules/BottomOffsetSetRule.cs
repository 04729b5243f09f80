/*
 * Writes an insert's additional bottom cut offset to its parameter, but only when the insert's
 * dimensions are Calculated. Other dimension types leave the parameter as it is.
 */
using System;
using System.Reflection;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.CutOpening.BL.CustomParametes.Parameters;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;
using FenteTia.LoggingUtility;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing.SingleItemRules
{
	public class BottomOffsetSetRule : IInterferenceItemProcessing
	{
		private readonly DocumentContainer _docH;
		private readonly IParamInfo _bottomOffsetParam;

		internal BottomOffsetSetRule( DocumentContainer docH )
		{
			_docH = docH;
			_bottomOffsetParam = AdditionalBottomCutOffsetParamFactory.Construct(docH);
		}

		public IInterferenceResult Process( IInterferenceResult item )
		{
			try
			{
				if ( item.Insert.Dimensions.DimensionsType == OpeningSizeType.Calculated )
				{
					_bottomOffsetParam[item.Insert.E] = item.Insert.Dimensions.AdditionalBottomCutOffset;
				}
			}
			catch ( Exception ex )
			{
				Logger.WriteLine( MethodBase.GetCurrentMethod(), ex, item );
				// A failure is logged and replaces the item's analysis result with an
				// unexpected-error result carrying the exception text. The item is still returned
				// rather than the exception propagating.
				item.AnalysisResult = AnalysisResult.CreateUnexpectedError( ex.ToString() );
			}

			return item;
		}
	}
}
