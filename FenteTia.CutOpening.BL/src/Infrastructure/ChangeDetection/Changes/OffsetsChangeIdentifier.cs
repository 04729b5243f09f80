/*
 * Reports which opening offsets changed. Each offset on the insert's current Dimensions is
 * compared with the same offset in its stored ElementDto, and every mismatch adds its own
 * subgroup. An exception is logged, and the subgroups found before it are still returned.
 */
using System.Collections.Generic;
using System.Reflection;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.CutOpening.BL.CustomParametes.Parameters;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Host;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;
using FenteTia.LoggingUtility;
using FenteTia.Utilities.Extensions;
using System;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Changes
{
	public class OffsetsChangeIdentifier : ChangeProviderBase
	{
		public new static string UID = "1E535F0C-1F41-4E52-99B4-9C7F79920FF5";
		/// <summary>
		/// Built once per identifier. It is used only to check whether the insert element carries a
		/// depth offset parameter.
		/// </summary>
		private readonly IParamInfo _depthOffsetParam;

		private OffsetsChangeIdentifier(DocumentContainer docH) : base(docH)
		{
			_uid = UID;
			_depthOffsetParam = DepthOffsetParamFactory.Construct(docH);
		}

		public static IInterferencePairChangeProvider Create(DocumentContainer docH)
		{
			return new OffsetsChangeIdentifier(docH);
		}

		public override List<AnalysisSubgroup> Provide(IInterferenceResult item)
		{
			var analysisSubgroups = new List<AnalysisSubgroup>();
			try
			{
				// Each offset is compared with IsDoublesEqual rather than plain equality.
				if (!item.Insert.Dimensions.CutOffset.IsDoublesEqual(item.Insert.ElementDto.Dimensions.CutOffset))
				{
					analysisSubgroups.Add(AnalysisSubgroup.Dim_Cut_Offset);
				}
				if (!item.Insert.Dimensions.AdditionalBottomCutOffset.IsDoublesEqual(item.Insert.ElementDto.Dimensions.AdditionalBottomCutOffset))
				{
					analysisSubgroups.Add(AnalysisSubgroup.Dim_Bottom_Tol_Offset);
				}
				if (!item.Insert.Dimensions.AdditionalTopCutOffset.IsDoublesEqual(item.Insert.ElementDto.Dimensions.AdditionalTopCutOffset))
				{
					analysisSubgroups.Add(AnalysisSubgroup.Dim_Top_Tol_Offset);
				}
				if (!item.Insert.Dimensions.AdditionalLeftCutOffset.IsDoublesEqual(item.Insert.ElementDto.Dimensions.AdditionalLeftCutOffset))
				{
					analysisSubgroups.Add(AnalysisSubgroup.Dim_Left_Tol_Offset);
				}
				if (!item.Insert.Dimensions.AdditionalRightCutOffset.IsDoublesEqual(item.Insert.ElementDto.Dimensions.AdditionalRightCutOffset))
				{
					analysisSubgroups.Add(AnalysisSubgroup.Dim_Right_Tol_Offset);
				}
				if (!item.Insert.Dimensions.AdditionalRadiusCutOffset.IsDoublesEqual(item.Insert.ElementDto.Dimensions.AdditionalRadiusCutOffset))
				{
					analysisSubgroups.Add(AnalysisSubgroup.Dim_Radius_Tol_Offset);
				}
				// A depth offset difference counts only when the parameter provider finds the
				// parameter on the insert element. Otherwise the difference is ignored.
				if (!item.Insert.Dimensions.DepthOffset.IsDoublesEqual(item.Insert.ElementDto.Dimensions.DepthOffset) &&
				    _depthOffsetParam.ParameterProvider.ParameterProvider.Provide(item.Insert.E) != null)
				{
					analysisSubgroups.Add(AnalysisSubgroup.Dim_Tol_Depth);
				}
				if (!item.Insert.Dimensions.FaceOffset.IsDoublesEqual(item.Insert.ElementDto.Dimensions.FaceOffset))
				{
					analysisSubgroups.Add(AnalysisSubgroup.Dim_Tol_Face);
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
