/*
 * Reports Gen_Type when either the type name or the family name of the insert differs from the
 * names stored in its ElementDto. An exception is logged, and an empty list is returned.
 */
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Host;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;
using FenteTia.LoggingUtility;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Changes
{
	public class TypeChangeIdentifier : ChangeProviderBase
	{
		public new static string UID = "218F4A04-76F4-4E98-BB2A-C527ECAB1608";

		private TypeChangeIdentifier(DocumentContainer docH) : base(docH)
		{
			_uid = UID;
		}

		public static IInterferencePairChangeProvider Create(DocumentContainer docH)
		{
			return new TypeChangeIdentifier(docH);
		}

		public override List<AnalysisSubgroup> Provide(IInterferenceResult item)
		{
			var analysisSubgroups = new List<AnalysisSubgroup>();
			try
			{
				// A change in either name alone adds the single Gen_Type subgroup.
				if (item.Insert.TypeName != item.Insert.ElementDto.TypeName ||
				    item.Insert.FamilyName != item.Insert.ElementDto.FamilyName)
				{
					analysisSubgroups.Add(AnalysisSubgroup.Gen_Type);
				}
			}
			catch (Exception exception)
			{
				Logger.WriteLine(MethodBase.GetCurrentMethod(), exception, item);
			}

			return analysisSubgroups;
		}
	}
}
