/*
 * Writes an opening instance's size, depth and offset parameters from an interference result and
 * its insertion data. It then moves the instance when the insertion data carries a translation.
 */
using System;
using System.Reflection;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;
using Autodesk.Revit.DB;
using FenteTia.CutOpening.BL.HelperClasses;
using FenteTia.Geometry.Extensions;
using FenteTia.LoggingUtility;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing
{
    public class DimensionsSetterController
    {
		private readonly DocumentContainer _docH;
		private readonly DimensionsParameters _dimensionsParams;
		private readonly OffsetsParameters _offsetsParams;

		/// <summary>
		/// Parameter accessors are built once per document, when the controller is created through
		/// Create.
		/// </summary>
		private DimensionsSetterController( DocumentContainer docH )
		{
			_docH = docH;
			_dimensionsParams = DimensionsParameters.CreateDefault( docH );
			_offsetsParams = OffsetsParameters.CreateDefault( docH );
		}

		public static DimensionsSetterController Create( DocumentContainer docH ) => new DimensionsSetterController( docH );

		public void SetDimensions( IInterferenceResult item, InsertionParsingResult insertionData, Element openingInstance )
		{
			try
			{
				// Sizes come from the insertion data only for Calculated dimensions; other types
				// use the constant values stored on the insert. A shape other than Circular or
				// Rectangular gets no size written but still gets depth and offsets.
				switch ( item.Insert.Shape )
				{
					case OpeningShape.Circular:
						{
							var diameter = item.Insert.Dimensions.DimensionsType == OpeningSizeType.Calculated ? insertionData.GetDiameter() : item.Insert.Dimensions.DiameterConst;
							_dimensionsParams.DiameterParam[openingInstance] = diameter;

							break;
						}
					case OpeningShape.Rectangular:
						{
							var width = item.Insert.Dimensions.DimensionsType == OpeningSizeType.Calculated ? insertionData.W : item.Insert.Dimensions.WidthConst;
							_dimensionsParams.WidthParam[openingInstance] = width;

							var height = item.Insert.Dimensions.DimensionsType == OpeningSizeType.Calculated ? insertionData.H : item.Insert.Dimensions.HeightConst;
							_dimensionsParams.HeightParam[openingInstance] = height;

							break;
						}
				}

				_dimensionsParams.DepthParam[openingInstance] = insertionData.Depth;
				_offsetsParams.FaceOffsetParam[openingInstance] = insertionData.FaceOffset;
				_offsetsParams.DepthOffsetParam[openingInstance] = insertionData.DepthOffset;

				item.Insert.AssignDimensionsInformation( insertionData );
			}
			catch ( Exception ex )
			{
				// An exception stops the remaining writes, including the dimensions copied back to
				// the insert, but the translation below still runs.
				Logger.WriteLine( MethodBase.GetCurrentMethod(), ex, item );
			}

			// The location changes only for a non-null instance and a non-identity transform, so
			// an identity translation leaves the instance where it is.
			if(openingInstance != null && insertionData.TranslationTr.IsNotIdentity())
				insertionData.TranslationTr.OfLocationPoint( openingInstance );
		}
	}
}
