/*
 * Detects whether the cut-offset settings stored on an opening pair differ from the offset
 * parameters currently on its element, producing at most one ChangeCutOffset entry. Four
 * parameters are checked in order: cut offset, additional top, additional bottom and depth offset.
 * Each is looked up by multi-language name and used only when it holds a double. The rule depends
 * on how the opening is sized: with entered dimensions any nonzero parameter counts as a change,
 * otherwise the parameter must equal the value stored on the pair. A private helper compares the
 * same four offsets between two pairs.
 */
using System.Collections.Generic;
using System;
using FenteTia.Common.Processing.SingleItem;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.ElementUtils;
using FenteTia.Utilities;
using FenteTia.Utilities.Extensions;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.OffsetChanges
{
	public class OffsetPairChangeProvider : IPairChangesProvider
	{
		private CoBimCoreManager _docH;

		public OffsetPairChangeProvider(CoBimCoreManager docH)
		{
			_docH = docH;
		}

		/// <summary>
		/// Returns an empty list when item.oElement is null, when no checked parameter differs, or
		/// when an exception occurs, because the catch discards it.
		/// </summary>
		public List<ElementChangeType> Provide(ElementPair item)
		{
			List<ElementChangeType> list = new List<ElementChangeType>();
			try
			{
				// Each holds its parameter value as read, for the comparison made right after it.
				double defaultCutOffset = 0.0;
				double defaultTopLe = 0.0;
				double defaultBottomLe = 0.0;
				double defaultDepthOffset = 0.0;
				if (item.oElement != null)
				{
					ElementChangeType elementChangeType = ElementChangeType.None;
					Autodesk.Revit.DB.Parameter multiLanguageParameter = ParameterUtilsAc.GetMultiLanguageParameter(item.oElement, GlobalParametersOpenings.ParameterNameCutOffset);
					// A missing parameter, or one not stored as a double, is skipped and not
					// treated as a change.
					if (multiLanguageParameter != null && multiLanguageParameter.StorageType == Autodesk.Revit.DB.StorageType.Double)
					{
						defaultCutOffset = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(multiLanguageParameter);
						// Example: for a pair not sized by entered dimensions, item.CutOffset 0.1
						// and parameter 0.1 give no change, and the top offset is checked next; a
						// parameter of 0.2 gives ChangeCutOffset.
						if (!DoubleUtilities.IsDoublesEqual(item.CutOffset, defaultCutOffset) && item.OpeningDimensionsType != OpeningSizeType.EnteredDimensions)
						{
							elementChangeType = ElementChangeType.ChangeCutOffset;
						}
						else if (item.OpeningDimensionsType == OpeningSizeType.EnteredDimensions && DoubleUtilities.IsDoublesEqual(0.0, defaultCutOffset) == false)
						{
							// With entered dimensions the stored value is ignored, and only a
							// nonzero parameter, such as 0.05, counts as a change.
							elementChangeType = ElementChangeType.ChangeCutOffset;
						}
					}
					// Each later parameter is read only while no change has been found, so the
					// first mismatch ends the checks.
					if (elementChangeType == ElementChangeType.None)
					{
						multiLanguageParameter = ParameterUtilsAc.GetMultiLanguageParameter(item.oElement, GlobalParametersOpenings.ParameterNameAdditionalTopCutOffset);
						if (multiLanguageParameter != null && multiLanguageParameter.StorageType == Autodesk.Revit.DB.StorageType.Double)
						{
							defaultTopLe = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(multiLanguageParameter);
							if (!DoubleUtilities.IsDoublesEqual(item.AdditionalTopCutOffset, defaultTopLe) && item.OpeningDimensionsType != OpeningSizeType.EnteredDimensions)
							{
								elementChangeType = ElementChangeType.ChangeCutOffset;
							}
							else if (item.OpeningDimensionsType == OpeningSizeType.EnteredDimensions && DoubleUtilities.IsDoublesEqual(0.0, defaultTopLe) == false)
							{
								elementChangeType = ElementChangeType.ChangeCutOffset;
							}
						}
					}
					if (elementChangeType == ElementChangeType.None)
					{
						multiLanguageParameter = ParameterUtilsAc.GetMultiLanguageParameter(item.oElement, GlobalParametersOpenings.ParameterNameAdditionalBottomCutOffset);
						if (multiLanguageParameter != null && multiLanguageParameter.StorageType == Autodesk.Revit.DB.StorageType.Double)
						{
							defaultBottomLe = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(multiLanguageParameter);
							if (!DoubleUtilities.IsDoublesEqual(item.AdditionalBottomCutOffset, defaultBottomLe) && item.OpeningDimensionsType != OpeningSizeType.EnteredDimensions)
							{
								elementChangeType = ElementChangeType.ChangeCutOffset;
							}
							else if (item.OpeningDimensionsType == OpeningSizeType.EnteredDimensions && DoubleUtilities.IsDoublesEqual(0.0, defaultBottomLe) == false)
							{
								elementChangeType = ElementChangeType.ChangeCutOffset;
							}
						}
					}
					if (elementChangeType == ElementChangeType.None)
					{
						multiLanguageParameter = ParameterUtilsAc.GetMultiLanguageParameter(item.oElement, GlobalParametersOpenings.ParameterNameDepthOffset);
						if (multiLanguageParameter != null && multiLanguageParameter.StorageType == Autodesk.Revit.DB.StorageType.Double)
						{
							defaultDepthOffset = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(multiLanguageParameter);
							// Same rule as for the other three offsets, with the two conditions
							// written in the other order.
							if (item.OpeningDimensionsType != OpeningSizeType.EnteredDimensions && !DoubleUtilities.IsDoublesEqual(item.DepthOffset, defaultDepthOffset))
							{
								elementChangeType = ElementChangeType.ChangeCutOffset;
							}
							else if (item.OpeningDimensionsType == OpeningSizeType.EnteredDimensions && DoubleUtilities.IsDoublesEqual(0.0, defaultDepthOffset) == false)
							{
								elementChangeType = ElementChangeType.ChangeCutOffset;
							}
						}
					}
					// All four checks produce the same type, so the list never holds more than one
					// entry.
					if (elementChangeType != 0)
					{
						list.Add(elementChangeType);
					}
				}
			}
			catch
			{
			}
			return list;
		}

		/// <summary>
		/// Compares the four offsets of two pairs in the same order with IsDoubleEqual and stops at
		/// the first difference. The result holds at most one ChangeCutOffset, and it is empty if
		/// an exception is thrown.
		/// </summary>
		private List<ElementChangeType> CompareOffsets(ElementPair pair, ElementPair compareTo)
		{
			List<ElementChangeType> list = new List<ElementChangeType>();
			try
			{
				ElementChangeType elementChangeType = ElementChangeType.None;
				if (!pair.CutOffset.IsDoubleEqual(compareTo.CutOffset))
				{
					elementChangeType = ElementChangeType.ChangeCutOffset;
				}
				if (elementChangeType == ElementChangeType.None && !pair.AdditionalTopCutOffset.IsDoubleEqual(compareTo.AdditionalTopCutOffset))
				{
					elementChangeType = ElementChangeType.ChangeCutOffset;
				}
				if (elementChangeType == ElementChangeType.None && !pair.AdditionalBottomCutOffset.IsDoubleEqual(compareTo.AdditionalBottomCutOffset))
				{
					elementChangeType = ElementChangeType.ChangeCutOffset;
				}
				if (elementChangeType == ElementChangeType.None && !pair.DepthOffset.IsDoubleEqual(compareTo.DepthOffset))
				{
					elementChangeType = ElementChangeType.ChangeCutOffset;
				}
				if (elementChangeType != 0)
				{
					list.Add(elementChangeType);
				}
			}
			catch (Exception)
			{
			}
			return list;
		}
	}
}
