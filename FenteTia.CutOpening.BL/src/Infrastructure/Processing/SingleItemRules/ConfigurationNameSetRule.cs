/*
 * Copies the name of the configuration applied to an interference result into the configuration
 * name parameter of its insert.
 */
using System;
using System.Reflection;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.CutOpening.BL.CustomParametes.Parameters;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.ElementExtentions;
using FenteTia.LoggingUtility;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing.SingleItemRules
{
	public class ConfigurationNameSetRule : IInterferenceItemProcessing
	{
		private readonly DocumentContainer _docH;
		private readonly IParamInfo _configurationNameParam;

		internal ConfigurationNameSetRule( DocumentContainer docH )
		{
			_docH = docH;
			_configurationNameParam = ConfigurationNameParamFactory.Construct(docH);
		}

		public IInterferenceResult Process( IInterferenceResult item )
		{
			try
			{
				_configurationNameParam[item.Insert.E] = item.AppliedConfig.Name;
			}
			catch ( Exception ex )
			{
				Logger.WriteLine( MethodBase.GetCurrentMethod(), ex, item );
				// Any failure, such as a null applied configuration, is logged and turns the
				// item's analysis result into an unexpected error instead of throwing.
				item.AnalysisResult = AnalysisResult.CreateUnexpectedError( ex.ToString() );
			}

			return item;
		}
	}
}
