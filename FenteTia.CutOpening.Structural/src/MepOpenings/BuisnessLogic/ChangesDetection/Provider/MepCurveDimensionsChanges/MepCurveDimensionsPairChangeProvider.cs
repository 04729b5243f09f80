/*
 * Detects whether the MEP elements that cut an opening have changed size since their sizes were
 * stored on the pair, and reports at most one change type per pair. Joined pairs are checked
 * through their sub-pairs, and any size change found there is reported as Unjoin instead. The core
 * manager passed in supplies the dimensions provider that reads current sizes.
 */
using System.Collections.Generic;
using FenteTia.MepUtils;
using FenteTia.Common.Processing.SingleItem;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.CuttingElements;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.MepCurveDimensionsChanges
{
	internal class MepCurveDimensionsPairChangeProvider : IPairChangesProvider
	{
		private CoBimCoreManager _coCore;

		public MepCurveDimensionsPairChangeProvider(CoBimCoreManager coCore)
		{
			_coCore = coCore;
		}

		public List<ElementChangeType> Provide(ElementPair item)
		{
			List<ElementChangeType> list = new List<ElementChangeType>();
			try
			{
				ElementChangeType elementChangeType = ElementChangeType.None;
				// For a joined pair, the first sub-pair with a change stops the loop, and whatever
				// type it reported is replaced by Unjoin.
				if (item.IsJoined)
				{
					foreach (ElementPair subElementPair in item.SubElementPairs)
					{
						elementChangeType = CheckForMepCurveDimensionsChange(subElementPair);
						if (elementChangeType != 0)
						{
							elementChangeType = ElementChangeType.Unjoin;
							break;
						}
					}
				}
				else
				{
					elementChangeType = CheckForMepCurveDimensionsChange(item);
				}
				// Any exception before this point is swallowed, and the list is returned empty.
				if (elementChangeType != 0)
				{
					list.Add(elementChangeType);
				}
			}
			catch
			{
			}
			return list;
		}

		private ElementChangeType CheckForMepCurveDimensionsChange(ElementPair item)
		{
			// Pairs without a loaded cutting element, or whose opening size type is
			// EnteredDimensions, always yield None.
			if (item.CuttingElement?.oElement != null && item.OpeningDimensionsType != OpeningSizeType.EnteredDimensions)
			{
				// For a combined cutting element, the first member that differs decides the
				// result, and later members are not checked.
				if (item.CuttingElement is CombinedCuttingElement combinedCuttingElement)
				{
					foreach (CuttingElement cuttingElement in combinedCuttingElement.CuttingElements)
					{
						ElementChangeType result = CompareCuttingElementDimensions(cuttingElement);
						if (result != 0)
						{
							return result;
						}
					}
				}
				else
				{
					return CompareCuttingElementDimensions(item.CuttingElement);
				}
			}
			return ElementChangeType.None;
		}

		private ElementChangeType CompareCuttingElementDimensions(CuttingElement ce)
		{
			// Insulation thickness read from the model is compared first, so a thickness change is
			// reported even when the bare sizes still match.
			if (!DoubleUtilities.IsDoublesEqual(MepCurveUtils.GetInsullationThickness(ce.oElement), ce.InsulationThickness))
			{
				return ElementChangeType.CuttingElementChangedDimensions;
			}
			FenteTia.CutOpening.Domain.DTO.DimensionsInfo dimmensions = _coCore.BimParser.DimensionsInfoProvider.GetDimmensions(ce);
			// Fittings are compared against FittingDimentions and other elements against
			// Dimensions, both with AreEqualBySizes.
			if (GlobalParametersOpenings.IsFittingCuttingElement(ce.oElement))
			{
				if (!ce.FittingDimentions.AreEqualBySizes(dimmensions))
				{
					return ElementChangeType.CuttingElementChangedDimensions;
				}
			}
			else if (!ce.Dimensions.AreEqualBySizes(dimmensions))
			{
				return ElementChangeType.CuttingElementChangedDimensions;
			}
			return ElementChangeType.None;
		}
	}
}
