/*
 * Detects MEP system changes on an interference's cutters. For each cutter that still has an
 * element, it compares the current SystemInfo with the one stored in the cutter's ElementDto. The
 * subgroups from all cutters are merged and de-duplicated. An exception is logged, and whatever
 * was collected before it is returned.
 */
using FenteTia.BimCore.Models.Parameters;
using FenteTia.CutOpening.BL.CustomParametes.Parameters;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Host;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;
using FenteTia.LoggingUtility;
using FenteTia.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenteTia.CutOpening.Domain.DTO;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Changes
{
	public class MepSystemChangeIdentifier : ChangeProviderBase
	{
		/// <summary>
		/// Hides the base UID, and the constructor copies it into _uid.
		/// </summary>
		public new static string UID = "A602BEFE-896E-4C4C-A61C-F5BB31BF543C";

		private MepSystemChangeIdentifier(DocumentContainer docH) : base(docH)
		{
			_uid = UID;
		}

		public static IInterferencePairChangeProvider Create(DocumentContainer docH)
		{
			return new MepSystemChangeIdentifier(docH);
		}


		public override List<AnalysisSubgroup> Provide(IInterferenceResult item)
		{
			var analysisSubgroups = new List<AnalysisSubgroup>();
			try
			{
				// Cutters without an element are skipped here.
				foreach (var cutter in item.GetAllCutters())
				{
					if (cutter.E != null)
					{
						analysisSubgroups.AddRange(CompareMepSystemInformations(cutter));
					}
				}
			}
			catch (Exception exception)
			{
				Logger.WriteLine(MethodBase.GetCurrentMethod(), exception, item);
			}

			// Several cutters may report the same subgroup. For example, two cutters with renamed
			// systems yield one Sys_MEP_System_Name_Element entry.
			return analysisSubgroups.Distinct().ToList();
		}

		private List<AnalysisSubgroup> CompareMepSystemInformations(FenteTia.CutOpening.Domain.DataStructures.BimElements.Clipper.ICutter item)
		{
			// With no system on either side there is nothing to compare, so no change is reported.
			if (item.SystemInfo == null && item.ElementDto.SystemInfo == null)
			{
				return new List<AnalysisSubgroup>();
			}
			else if ((item.SystemInfo != null && item.ElementDto.SystemInfo == null) || (item.SystemInfo == null && item.ElementDto.SystemInfo != null))
			{
				// A system present on only one side counts as a system change.
				return new List<AnalysisSubgroup> { AnalysisSubgroup.Sys_MEP_System_Element };
			}

			return CompareMepSystems(item.SystemInfo, item.ElementDto.SystemInfo);
		}
		/// <summary>
		/// Four independent checks, each adding its own subgroup, so the result holds between zero
		/// and four entries.
		/// </summary>
		private List<AnalysisSubgroup> CompareMepSystems(MepSystemInformation current, MepSystemInformation other)
		{
			var analysisSubgroups = new List<AnalysisSubgroup>();
			if (current.SystemClassification != other.SystemClassification)
			{
				analysisSubgroups.Add(AnalysisSubgroup.Sys_MEP_System_Element);
			}
			if (current.SystemName != other.SystemName)
			{
				analysisSubgroups.Add(AnalysisSubgroup.Sys_MEP_System_Name_Element);
			}
			if (current.SystemTypeName != other.SystemTypeName)
			{
				analysisSubgroups.Add(AnalysisSubgroup.Sys_MEP_System_Type_Element);
			}
			if (current.ServiceType != other.ServiceType)
			{
				analysisSubgroups.Add(AnalysisSubgroup.Sys_MEP_System_Service_Element);
			}

			return analysisSubgroups;
		}
	}
}
