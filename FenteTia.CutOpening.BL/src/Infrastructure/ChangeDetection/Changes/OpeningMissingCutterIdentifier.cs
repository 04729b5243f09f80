/*
 * Flags an interference whose cutters have lost their elements. It counts all cutters and those
 * that still have an element. It reports "no cutter" when none remain, and "missing element" when
 * only some are gone.
 */
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Host;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;
using FenteTia.LoggingUtility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Clipper;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Changes
{
	public class OpeningMissingCutterIdentifier : ChangeProviderBase
	{
		public new static string UID = "8CFBD0BC-2092-4D39-BE10-1DDE65E31504";
		private MasterElementParsingController _masterParser;

		private OpeningMissingCutterIdentifier(DocumentContainer docH) : base(docH)
		{
			_uid = UID;
		}

		public static OpeningMissingCutterIdentifier Create(DocumentContainer docH)
		{
			return new OpeningMissingCutterIdentifier(docH);
		}

		public override List<AnalysisSubgroup> Provide(IInterferenceResult item)
		{
			var analysisSubgroups = new List<AnalysisSubgroup>();
			try
			{
				var allCutters = item.GetAllCutters().Count;
				var allNonNullCutters = item.GetAllCutters().FindAll(x => x.E != null).Count;
				// Three cutters with one lacking an element give MissingElement. Three with none
				// left, or no cutters at all (0 = 0), give Tol_Missing_No_Cutter.
				if (allNonNullCutters == 0)
				{
					analysisSubgroups.Add(AnalysisSubgroup.Tol_Missing_No_Cutter);
				}
				else if (allNonNullCutters != allCutters)
				{
					analysisSubgroups.Add(AnalysisSubgroup.MissingElement);
				}
			}
			catch (Exception exception)
			{
				Logger.WriteLine(MethodBase.GetCurrentMethod(), exception, item);
			}

			return analysisSubgroups.Distinct().ToList();
		}
	}
}
