/*
 * Switches an opening insert between circular and rectangular family types while keeping its sizes
 * consistent. The caller starts with Init, sets the symbol library controller and, optionally, an
 * elevation rule, then calls ChangeShape. ChangeShape finds a symbol with the same family name in
 * the new shape, converts or restores the stored dimensions, changes the element type, and writes
 * the size parameters. It then regenerates the document and reruns the elevation rule on the
 * topmost master. A snapshot of the previous shape information lets a switch back restore the
 * earlier values instead of recomputing them.
 */
using System;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.HelperClasses;
using FenteTia.CutOpening.BL.Infrastructure.OpeningSymbols;
using FenteTia.CutOpening.BL.Infrastructure.Processing;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;
using FenteTia.Geometry.Extensions;
using FenteTia.LoggingUtility;
using FenteTia.Utilities.SerializationUtils;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.BL.Infrastructure
{
	public class OpeningShapeChanger
	{
		private DimensionsParameters _dimParams;
		private DocumentContainer _docH;
		private MasterElementParsingController _masterParser;
		private OpeningSymbolsLibraryController _openingSymbolController;

		/// <summary>
		/// Optional. ChangeShape calls it through a null-conditional, so nothing runs when it was
		/// never set.
		/// </summary>
		private IInterferenceItemProcessing _elevationCalculationRule;
		private OpeningShapeChanger(DocumentContainer docH)
		{
			_docH = docH;
			// Created from the document at construction. ChangeShape writes the diameter, height
			// and width parameters through it.
			_dimParams = DimensionsParameters.CreateDefault(docH);
		}

		public static OpeningShapeChanger Init(DocumentContainer docH) => new OpeningShapeChanger(docH);

		public OpeningShapeChanger Set(MasterElementParsingController masterParser)
		{
			_masterParser = masterParser;
			return this;
		}

		public OpeningShapeChanger Set(OpeningSymbolsLibraryController openingSymbolController)
		{
			_openingSymbolController = openingSymbolController;
			return this;
		}
		public OpeningShapeChanger Set(IInterferenceItemProcessing elevationCalculationRule)
		{
			_elevationCalculationRule = elevationCalculationRule;
			return this;
		}

		public void ChangeShape(IBimElement bimElement, OpeningShape newShape)
		{
			try
			{
				// A non-insert element, or a shape with no matching symbol, returns with nothing
				// changed.
				if(bimElement is not IInsert insert)
				{
					return;
				}

				var newInsertFamilySymbol = _openingSymbolController.GetFamilySymbol(insert.FamilyName, newShape);

				if(newInsertFamilySymbol == null)
				{
					return;
				}

				// Dimensions are adjusted in memory first. The parameter writes below then use the
				// converted values on the element after its type has changed.
				AdjustDimensions(newShape, insert);

				insert.E.ChangeTypeId(newInsertFamilySymbol.Id);

				insert.TypeName = newInsertFamilySymbol.Name;
				insert.FamilyName = newInsertFamilySymbol.Family.Name;

				// For any other shape value, no size parameter is written.
				switch (newShape)
				{
					case OpeningShape.Circular:
						_dimParams.DiameterParam[insert.E] = insert.Dimensions.Diameter;
						break;
					case OpeningShape.Rectangular:
						_dimParams.HeightParam[insert.E] = insert.Dimensions.Height;
						_dimParams.WidthParam[insert.E] = insert.Dimensions.Width;
						break;
				}

				// Regenerates before the elevation rule runs, so the rule works on the element
				// with its new type and sizes.
				_docH.RegenerateDocument();

				_elevationCalculationRule?.Process(insert.GetTopMostMaster());
			}
			catch(Exception e)
			{
				Logger.WriteLine($"Shape change error for element with Id - {bimElement.E.Id}", e);
			}
		}

		/// <summary>
		/// When the saved previous shape matches the target, it is swapped back in and its link is
		/// cleared, so only one step of history is kept. Otherwise the current shape information is
		/// cloned into Previous before the dimensions are converted.
		/// </summary>
		private void AdjustDimensions(OpeningShape newShape, IInsert insert)
		{
			// revert dimensions

			if(insert.ShapeInformation.Previous != null && insert.ShapeInformation.Previous.Shape == newShape)
			{
				insert.ShapeInformation = insert.ShapeInformation.Previous;
				insert.ShapeInformation.Previous = null;
			}
			else
			{
				insert.ShapeInformation.Previous = insert.ShapeInformation.CloneObjectByXmlSerialization();

				switch (newShape)
				{
					case OpeningShape.Circular:
						insert.Dimensions = ChangeToDiameter(insert.Dimensions);
						break;
					case OpeningShape.Rectangular:
						insert.Dimensions = ChangeToRectangular(insert.Dimensions);
						break;
				}
			}
		}
		


		/// <summary>
		/// The diameter becomes the rectangle's diagonal, so the circle encloses it. For example,
		/// 300 by 400 gives 500. The largest side offset becomes the radius offset: top 10, bottom
		/// 20, left 5 and right 0 give 20. When only one of width and height is positive, the
		/// diameter is left unchanged, yet width and height are still zeroed.
		/// </summary>
		public ItemDimensions ChangeToDiameter(ItemDimensions dimensions)
		{
			if(dimensions.Width.IsMoreThan0() && dimensions.Height.IsMoreThan0())
			{
				dimensions.Diameter = Math.Sqrt(Math.Pow(dimensions.Height, 2) + Math.Pow(dimensions.Width, 2));
			}

			if(dimensions.WidthConst.IsMoreThan0() && dimensions.HeightConst.IsMoreThan0())
			{
				dimensions.DiameterConst = Math.Sqrt(Math.Pow(dimensions.HeightConst, 2) + Math.Pow(dimensions.WidthConst, 2));
			}

			if (dimensions.AdditionalBottomCutOffset.IsMoreThan0() || dimensions.AdditionalTopCutOffset.IsMoreThan0() || dimensions.AdditionalLeftCutOffset.IsMoreThan0() || dimensions.AdditionalRightCutOffset.IsMoreThan0())
			{
				dimensions.AdditionalRadiusCutOffset = Math.Max(
					Math.Max(dimensions.AdditionalTopCutOffset, dimensions.AdditionalBottomCutOffset),
					Math.Max(dimensions.AdditionalLeftCutOffset, dimensions.AdditionalRightCutOffset));
			}

			dimensions.Width = 0;
			dimensions.Height = 0;
			dimensions.WidthConst = 0;
			dimensions.HeightConst = 0;

			return dimensions;
		}

		/// <summary>
		/// The circle becomes a square whose side equals the diameter, so 500 gives 500 by 500. The
		/// radius offset is copied to all four sides only when it is positive. Afterwards the
		/// diameter fields are zeroed.
		/// </summary>
		public ItemDimensions ChangeToRectangular(ItemDimensions dimensions)
		{
			dimensions.Width = dimensions.Diameter;
			dimensions.Height = dimensions.Diameter;

			dimensions.WidthConst = dimensions.DiameterConst;
			dimensions.HeightConst = dimensions.DiameterConst;

			if (dimensions.AdditionalRadiusCutOffset.IsMoreThan0())
			{
				dimensions.AdditionalBottomCutOffset = dimensions.AdditionalRadiusCutOffset;
				dimensions.AdditionalTopCutOffset = dimensions.AdditionalRadiusCutOffset;
				dimensions.AdditionalLeftCutOffset = dimensions.AdditionalRadiusCutOffset;
				dimensions.AdditionalRightCutOffset = dimensions.AdditionalRadiusCutOffset;
			}

			dimensions.AdditionalRadiusCutOffset = 0;
			dimensions.Diameter = 0;
			dimensions.DiameterConst = 0;

			return dimensions;
		}
	}
}
