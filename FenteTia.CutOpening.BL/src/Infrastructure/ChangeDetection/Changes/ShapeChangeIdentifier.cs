/*
 * Reports Gen_Shape when the insert's current shape differs from the shape stored in its
 * ElementDto. An exception is logged, and an empty list is returned.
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
using System.Reflection;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Changes
{
	public class ShapeChangeIdentifier : ChangeProviderBase
	{
		public new static string UID = "85E293C8-9232-43CB-A545-F2DFDCDB2AE1";
		/// <summary>
		/// Built in the constructor from the document container.
		/// </summary>
		private readonly IParamInfo _openingDiameterParameter;

		private ShapeChangeIdentifier(DocumentContainer docH) : base(docH)
		{
			_uid = UID;
			_openingDiameterParameter = OpeningDiameterParamFactory.Construct(docH);
		}

		public static IInterferencePairChangeProvider Create(DocumentContainer docH)
		{
			return new ShapeChangeIdentifier(docH);
		}

		public override List<AnalysisSubgroup> Provide(IInterferenceResult item)
		{
			var analysisSubgroups = new List<AnalysisSubgroup>();
			try
			{
				// The shape values are compared directly with !=.
				if (item.Insert.Shape != item.Insert.ElementDto.Shape)
				{
					analysisSubgroups.Add(AnalysisSubgroup.Gen_Shape);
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
