/*
 * Classifies the cutter of an interference result by category, cutting type, opening shape and
 * connector profile shape, and combines them into one CategoryAndShape. DefinePairCategory calls
 * the shape, category, profile and type helpers in turn. The category helper calls back into the
 * shape helper for the fabrication ductwork, duct and ductwork accessory cases. Results are kept
 * in two dictionaries keyed by UID, and they persist until ResetCache replaces them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.Domain.DataStructures;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Clipper;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;
using FenteTia.ElementUtils;
using FenteTia.CutOpening.Structural;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.GeometryAnalyzer;
using FenteTia.LoggingUtility;
using FenteTia.Revit.Extentions;
using FenteTia.Revit.Extentions.MEP.Common;
using FenteTia.Utilities.Extensions;
using FenteTia.MepUtils;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing
{
	public class CategoryAndShapeClassifier
	{
		private readonly DocumentContainer _docH;
		private readonly MasterElementParsingController _masterElementParser;

		/// <summary>
		/// Combined results per cutter UID. Later calls for the same cutter return the stored
		/// object, so changes to the element go unseen until ResetCache.
		/// </summary>
		private Dictionary<string, CategoryAndShape> _cache = new();
		private Dictionary<string, OpeningShape> _shapesCache = new();

		public CategoryAndShapeClassifier( DocumentContainer docH, MasterElementParsingController masterElementParser )
		{
			_docH = docH;
			_masterElementParser = masterElementParser;
		}

		/// <summary>
		/// Only the cutter counts: results that share a cutter UID get the same cached object,
		/// whatever element is being cut.
		/// </summary>
		public CategoryAndShape DefinePairCategory( IInterferenceResult item )
		{
			if ( _cache.ContainsKey( item.Cutter.UID ) )
				return _cache[ item.Cutter.UID ];

			var shape = GetCuttingElementShape( item.Cutter );
			var category = GetElementCategoryEnumByCutElement( item.Cutter );
			var profileShape = GetShapeByConnectors( item.Cutter );
			var type = DefineCuttingElementType( item.Cutter );
			var result = CategoryAndShape.Create( category, type ).OfShape( shape ).OfConnectorProfileShape( profileShape );

			_cache[ item.Cutter.UID ] = result;

			return result;
		}

		private ConnectorProfileType GetShapeByConnectors( ICutter itemCutter )
		{
			// Connector-sized elements take the profile of the connector returned by the solid
			// extractor, or Invalid when none is found. All other elements use the hangers
			// manager's shape.
			if ( itemCutter.E.SizeIsDefinedByConnector() )
			{
				var c = _masterElementParser.SolidExtractor.GetAnalysisConnector( itemCutter );
				return c?.Shape ?? ConnectorProfileType.Invalid;
			}

			return HangersManager.GetShape(itemCutter.E);
		}

		/// <summary>
		/// Checks run in a fixed order and the first match decides. Null input or a null E gives
		/// None, and no match gives UnknownElement.
		/// </summary>
		private ElementCategory GetElementCategoryEnumByCutElement( ICutter item )
		{
			if ( item?.E == null )
				return ElementCategory.None;

			try
			{
				var id = item.E.Category.Id.IntOrLong();
			}
			catch ( Exception ex )
			{
				Logger.WriteLine( MethodBase.GetCurrentMethod(), ex, item );
			}

			if ( item.E.IsPipeOrPipeFitting() )
				return GlobalParametersOpenings.GetElementCategoryEnumByPipingSystemType( item.E.GetPipeSystemType() );

			if ( item.E.IsDuctOrDuctFitting() )
				return DefineDuctInternalElementCategory( item );

			if ( item.E.IsCableTrayOrCableTrayFitting() )
				return ElementCategory.CableTray;

			if ( item.E.IsConduitOrConduitFitting() )
				return ElementCategory.Conduit;

			if ( item.E.IsDirectShapeOrStructuralFraming() )
				return ElementCategory.Direct;

			if ( item.E.IsFabricationPipeworkCo() )
				return ElementCategory.FabricationPART_Pipe;

			if ( item.E.IsFabricationDuctworkCo() )
				return GetCuttingElementShape( item ) == OpeningShape.Rectangular
					? ElementCategory.FabricationPART_Rectangular
					: ElementCategory.FabricationPART_Round;

			if ( item.E.IsFabricationContainmentCo() )
				return ElementCategory.FabricationPART_Trace;

			// Accessories with a known piping system type are categorised like pipes of that
			// system. Only an Undefined system type falls back to PipeAccessory.
			if ( item.E.IsPipeworkAccessoryCo() )
			{
				var sys = item.E.GetPipeSystemType();
				return sys != PipeSystemType.Undefined
					? GlobalParametersOpenings.GetElementCategoryEnumByPipingSystemType( sys )
					: ElementCategory.PipeAccessory;
			}

			if ( item.E.IsDuctworkAccessoryCo() )
				return GetCuttingElementShape( item ) == OpeningShape.Rectangular
					? ElementCategory.AccessoryDuctRectangular
					: ElementCategory.AccessoryDuctRound;

			return ElementCategory.UnknownElement;
		}

		/// <summary>
		/// Round gives Duct, Oval gives DuctOval, and Rectangular or any other valid profile gives
		/// DuctRectangular. An Invalid profile or an exception falls back to the opening shape:
		/// Rectangular gives DuctRectangular and anything else gives Duct.
		/// </summary>
		private ElementCategory DefineDuctInternalElementCategory( IBimElement item )
		{
			try
			{
				var shp = HangersManager.GetShape(item.E);
				if ( shp != ConnectorProfileType.Invalid )
				{
					switch ( shp )
					{
						case ConnectorProfileType.Round: return ElementCategory.Duct;
						case ConnectorProfileType.Rectangular: return ElementCategory.DuctRectangular;
						case ConnectorProfileType.Oval: return ElementCategory.DuctOval;
						default: return ElementCategory.DuctRectangular;
					}
				}
			}
			catch ( Exception ex )
			{
				Logger.WriteLine( MethodBase.GetCurrentMethod(), ex, item );
			}

			return GetCuttingElementShape( item ) == OpeningShape.Rectangular ? ElementCategory.DuctRectangular : ElementCategory.Duct;
		}

		/// <summary>
		/// Computed once per UID, then read from the shape cache. Predefined structural framing
		/// categories are always Rectangular, connector-sized elements take their analysis
		/// connector's shape, and the rest use the MEP curve opening shape rule.
		/// </summary>
		private OpeningShape GetCuttingElementShape( IBimElement item )
		{
			if ( _shapesCache.ContainsKey( item.UID ) )
				return _shapesCache[ item.UID ];

			var shape = OpeningShape.Rectangular;
			if ( GlobalParametersOpenings.PredefinedStructuralFramingCategoriesCutting
				.Any( x => x == item.E.Category.Id.IntOrLong() ) )
			{
				shape = OpeningShape.Rectangular;
			}
			else if ( item.E.SizeIsDefinedByConnector() )
			{
				shape = DefineShapeByBiggestConnector( item );
			}
			else
			{
				shape = GlobalParametersOpenings.GetMepCurveOpeningShape( item.E );
			}

			_shapesCache[ item.UID ] = shape;

			return shape;
		}

		/// <summary>
		/// A Round profile maps to Circular. Any other profile, or no connector at all, maps to
		/// Rectangular.
		/// </summary>
		private OpeningShape DefineShapeByBiggestConnector( IBimElement item )
		{
			var biggestConnector = _masterElementParser.SolidExtractor.GetAnalysisConnector( item );
			if ( biggestConnector != null )
			{
				var result = biggestConnector.Shape;
				if ( result == ConnectorProfileType.Round )
					return OpeningShape.Circular;
				else
					return OpeningShape.Rectangular;
			}

			return OpeningShape.Rectangular;
		}

		/// <summary>
		/// The result depends only on whether the computed diameter parameter exists on the
		/// opening, not on its value.
		/// </summary>
		public OpeningShape GetOpeningShape( Element opening )
		{
			if ( opening.GetParameter( GlobalParametersOpenings.ParameterNameDiameterComputed ) != null )
				return OpeningShape.Circular;
			else
				return OpeningShape.Rectangular;
		}

		/// <summary>
		/// Null input, or input with no element, gives CategoryNotFound. The checks are ordered and
		/// exclusive: an element that passes the first check but whose category is in none of the
		/// three supported lists stays CategoryNotFound and is not tried against the later checks.
		/// On an exception the error is logged and res is returned as set so far.
		/// </summary>
		public CuttingElementType DefineCuttingElementType( IBimElement ce )
		{
			if ( ce?.HasElement() != true )
				return CuttingElementType.CategoryNotFound;

			var res = CuttingElementType.CategoryNotFound;
			try
			{
				if ( ce.E.IsSupportedCuttingElementPossibleIfcImport() )
				{
					if ( SupportedCategoriesUtils.SupportedFittingsCuttingCategories.Any( x => x == ce.E.Category.Id.IntOrLong() ) )
					{
						res = CuttingElementType.SupportedFittingsCutting;
					}
					else if ( SupportedCategoriesUtils.SupportedStructuralCuttingCategories.Any( x => x == ce.E.Category.Id.IntOrLong() ) )
					{
						res = CuttingElementType.SupportedStructuralCutting;
					}
					else if ( SupportedCategoriesUtils.SupportedMepCurvesCuttingCategories.Any( x => x == ce.E.Category.Id.IntOrLong() ) )
					{
						res = CuttingElementType.SupportedMepCurvesCutting;
					}
				}
				else if ( ce.E.IsFittingCo() )
				{
					res = CuttingElementType.FittingCO;
				}
				else if ( ce.E.IsFramingElementCo() )
				{
					res = CuttingElementType.StructuralFramingCO;
				}
				else if ( ce.E.IsMepCurveCo() )
				{
					res = CuttingElementType.MepCurveCO;
				}
				else if ( ce.E.IsFabricationPipeworkCo() )
				{
					res = CuttingElementType.FpartPipework;
				}
				else if ( ce.E.IsFabricationDuctworkCo() )
				{
					res = CuttingElementType.FpartDuctwork;
				}
				else if ( ce.E.IsFabricationContainmentCo() )
				{
					res = CuttingElementType.FpartContainment;
				}
				else if ( ce.E.IsDuctworkAccessoryCo() )
				{
					res = CuttingElementType.AccessoryDuctwork;
				}
				else if ( ce.E.IsPipeworkAccessoryCo() )
				{
					res = CuttingElementType.AccessoryPipework;
				}
			}
			catch ( Exception ex )
			{
				Logger.WriteLine( MethodBase.GetCurrentMethod(), ex, ce );
			}

			return res;
		}

		/// <summary>
		/// Swaps in new empty dictionaries, so every category and shape is recomputed on the next
		/// call.
		/// </summary>
		public void ResetCache()
		{
			_cache = new();
			_shapesCache = new();
		}
	}
}
