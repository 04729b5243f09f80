/*
 * Derives a single location line, size and identity for a pair whose cutting element is a group of
 * MEP elements. FillCombiedCuttingElementsInfo gets the host's front and back faces and the width,
 * height and basis vectors from the host-datum provider. It filters the group with
 * RemoveAnyPerpendicularToHostNormalMepCurves and takes solids from the kept elements. Edge points
 * between the faces, plus points where the solid faces cross the host faces, give the width,
 * height and box center. The result is written back onto the pair; any exception is swallowed and
 * the pair is returned as far as it was updated.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.Geometry;
using FenteTia.Geometry.Extensions;
using FenteTia.CutOpening.Structural.Models;
using FenteTia.CutOpening.Structural.Models.CuttingElements;
using FenteTia.CutOpening.Structural.Models.Interfaces;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.Utilities;
using FenteTia.Utilities.Extensions;
using FenteTia.Revit.Extentions;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Processors.CuttingElementProcessors;
using System.Collections.Generic;
using System.Linq;
using System;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers;

using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers.FittingsInfoProviders;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.CombinedElementsGeometryInfoProviders
{
	public class CombinedCuttingElementsGeometryInfoProvider
	{
		/// <summary>
		/// Supplies the BimParser providers and the pair transform functions used by every method
		/// here.
		/// </summary>
		private CoBimCoreManager _coCore;
		public CombinedCuttingElementsGeometryInfoProvider(CoBimCoreManager coCore)
		{
			_coCore = coCore;
		}
		/// <summary>
		/// Returns the same pair instance; it is changed only when each stage below yields
		/// non-empty data, otherwise it comes back untouched.
		/// </summary>
		public ElementPair FillCombiedCuttingElementsInfo(ElementPair pair)
		{
			try
			{
				if (pair.CuttingElement is CombinedCuttingElement ce)
				{
					InitialHostDatumInfoForFittingsResult classificationResult = 
						_coCore.BimParser.InitialHostDatumInfoForFittingsProvider
							.Provide(new ElementPairAndCuttingElement(pair, ce.CuttingElements));

					// FrontBackFaces[0] and [1] are read below, so a list with a single face
					// throws and ends in the outer catch.
					if (classificationResult is not null && !classificationResult.FrontBackFaces.IsNullOrEmptyIList())
					{
						// The helper returns the elements it collects, so solids come from
						// fittings, IFC elements and those curves whose angle check passes.
						var solids = RemoveAnyPerpendicularToHostNormalMepCurves(pair,
																 ce.CuttingElements,
																 classificationResult.WhVectorsResult.HostNormal)
																   .Select(x => x.oElement).ToList()
																   .GetSolids();

						if (!solids.IsNullOrEmptyIList())
						{
							var removalFaces = solids.GetFaces();

							if (!removalFaces.IsNullOrEmptyIList())
							{
								List<XYZ> edgePoints = removalFaces.GetPointsOfFaceEadges()
																	  .GetDistinctPoints()
																	  ?.ToList();
								if (!edgePoints.IsNullOrEmptyIList())
								{
									// Edge points lying between the two host faces are merged with
									// the end points of each face's intersection curves with the
									// solids, so the opening covers where the elements pass
									// through the faces.
									List<XYZ> pointsBetweenArr0AndArr1 = edgePoints.FindPointsBetweenFaces(classificationResult.FrontBackFaces[0],
																											  classificationResult.FrontBackFaces[1]);
									List<Curve> un0IntersArr0 = IntersectionUtils.CollectIntersections(classificationResult.FrontBackFaces[0], removalFaces);
									List<Curve> un1IntersArr1 = IntersectionUtils.CollectIntersections(classificationResult.FrontBackFaces[1], removalFaces);

									pointsBetweenArr0AndArr1.AddRange(un0IntersArr0.GetAllPoints());
									pointsBetweenArr0AndArr1.AddRange(un1IntersArr1.GetAllPoints());

									if (!pointsBetweenArr0AndArr1.IsNullOrEmptyIList())
									{
										// Points are taken onto a line through the middle along
										// the width vector, and the two farthest apart give the
										// width; for example, extremes at -0.5 and 0.7 along that
										// line give 1.2. Height is measured the same way along the
										// height vector.
										XYZ middlePoint = pointsBetweenArr0AndArr1.GetMiddlePoint();
										Curve curveWidth = middlePoint.NewLine(classificationResult.WhVectorsResult.WhVectors.WidthVector);
										var whMax = pointsBetweenArr0AndArr1.GetOnCurve(curveWidth).GetMostDistantTwoPoints();
										double width = whMax[0].DistanceTo(whMax[1]);
										Curve curveHeigth = middlePoint.NewLine(classificationResult.WhVectorsResult.WhVectors.HeigthVector);
										var heightMaxMin = pointsBetweenArr0AndArr1.GetOnCurve(curveHeigth).GetMostDistantTwoPoints();
										double height = heightMaxMin[0].DistanceTo(heightMaxMin[1]);
										// Lines along the height vector through the width
										// extremes, and along the width vector through the height
										// extremes, bound a rectangle; its four corners give the
										// box center used for the location line.
										Curve curveWidth1 = whMax[0].NewLine(classificationResult.WhVectorsResult.WhVectors.HeigthVector);
										Curve curveWidth2 = whMax[1].NewLine(classificationResult.WhVectorsResult.WhVectors.HeigthVector);

										Curve curveHeigth1 = heightMaxMin[0].NewLine(classificationResult.WhVectorsResult.WhVectors.WidthVector);
										Curve curveHeigth2 = heightMaxMin[1].NewLine(classificationResult.WhVectorsResult.WhVectors.WidthVector);

										//what:The center of the two intersection points
										var intersPointCw1Ch1 = curveWidth1.GetIntersectionPoint(curveHeigth1);
										var intersPointCw1Ch2 = curveWidth1.GetIntersectionPoint(curveHeigth2);

										var intersPointCw2Ch1 = curveWidth2.GetIntersectionPoint(curveHeigth1);
										var intersPointCw2Ch2 = curveWidth2.GetIntersectionPoint(curveHeigth2);


										var boxCenter = new List<XYZ> { intersPointCw1Ch1, intersPointCw1Ch2, intersPointCw2Ch1, intersPointCw2Ch2 }.GetMiddlePoint();

										Curve curveBasisVectorFineRotate = boxCenter.NewLine(classificationResult.WhVectorsResult.WhVectors.BasisVector);

										// The new location line runs between the two most distant
										// edge points on a line through the box center along the
										// basis vector, ordered against the negated basis vector
										// to fix its start and end.
										var orderedPoints = edgePoints
											.GetOnCurve(curveBasisVectorFineRotate).GetMostDistantTwoPoints()
											.OrderPoints(classificationResult.WhVectorsResult.WhVectors.BasisVector.Negate());


										Curve newLc = orderedPoints[0].NewLine(orderedPoints[1], true);

										// The line is mapped through the pair transform before
										// being stored as the cutting element's location.
										Curve trnsLc = _coCore.BimParser.TransformPairLcFunc(pair, newLc);
										pair.CuttingElement.LocationLine = new FenteTia.ElementUtils.StorageClasses.LinePoints(
											CurveUtils.GetEndPoint(trnsLc, 0),
											CurveUtils.GetEndPoint(trnsLc, 1)
										);

										// The combined element takes over the identity of the
										// connector owner; original and current id and GUID are
										// set to the same values.
										pair.CuttingElement.oElement = classificationResult.WhVectorsResult.WhVectors.Connector.Owner;

										pair.CuttingElement.Category = new Domain.DataStructures.CategoryInfo(pair.CuttingElement.oElement);
										pair.CuttingElement.OriginalId = pair.CuttingElement.oElement.Id.IntOrLong();
										pair.CuttingElement.OriginalGUID = pair.CuttingElement.oElement.UniqueId;
										pair.CuttingElement.Id = pair.CuttingElement.oElement.Id.IntOrLong();
										pair.CuttingElement.GUID = pair.CuttingElement.oElement.UniqueId;

										// Member dimensions and insulation are filled first, so
										// the pair can take the thickest insulation of the group,
										// e.g. 0.02 and 0.05 give 0.05.
										FillDimensionsForAllCuttingElements(ce);

										ce.CuttingElements.ForEach(ce =>
										{
											ce.FillInsulationThicness(ce.oElement);
										});

										pair.CuttingElement.InsulationThickness = ce.CuttingElements.Max(x => x.InsulationThickness);

										// The shape is resolved after the location and identity
										// are replaced, since the provider receives the updated
										// pair.
										pair.ElementForm = _coCore.BimParser.ShapeByCuttingElementCachedProvider.Provide(pair);
										pair.CurrentElementForm = pair.ElementForm;
										pair.WHV = classificationResult.WhVectorsResult.WhVectors;
										pair.WidthVector = new FenteTia.ElementUtils.StorageClasses.XYZPoint(_coCore.BimParser.TransformPairVecFunc(pair, pair.WHV.WidthVector));
										pair.HeightVector = new FenteTia.ElementUtils.StorageClasses.XYZPoint(_coCore.BimParser.TransformPairVecFunc(pair, pair.WHV.HeigthVector));


										if (pair.CurrentElementForm == OpeningShape.RoundShape)
										{
											// A round opening takes the rectangle's diagonal for
											// both sizes, e.g. width 3 and height 4 give 5.
											width = height = Math.Sqrt(Math.Pow(height, 2) + Math.Pow(width, 2));
										}

										// Depth is passed as zero.
										pair.Dimentions = new DimensionsInfo(
											height,
											width,
											0d,
											DimensionsSource.TransfromCalculationByCuttingElement);

									}
								}
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}

			return pair;
		}

		/// <summary>
		/// Fittings and IFC elements are always collected. Other elements get LC set to their
		/// transformed location curve and are collected only when the angle between that curve and
		/// the host normal passes the validity check. On any exception the whole input list is
		/// returned.
		/// </summary>
		private List<CuttingElement> RemoveAnyPerpendicularToHostNormalMepCurves(ElementPair pair,
																				List<CuttingElement> cuttingElements,
																				XYZ hostNormal)
		{
			List<CuttingElement> forRemove = new List<CuttingElement>();
			try
			{
				foreach (CuttingElement ce in cuttingElements)
				{
					if (!GlobalParametersOpenings.IsFittingCuttingElement(ce.oElement) && !ce.IsIFCElement)
					{
						ce.LC = _coCore.BimParser.TransformPairLcFunc(pair, CutDocumentManager.GetLocationCurveCurve(ce.oElement));
						var angle = hostNormal.GetSmallestAngle(ce.LC.Direction());
						if (GlobalParametersOpenings.IsValidAngleBetweenIntersectingHostAndCuttingElement(angle))
						{
							forRemove.Add(ce);
						}
					}
					else
					{
						forRemove.Add(ce);
					}
				}
			}
			catch (Exception)
			{
				forRemove = cuttingElements;
			}
			return forRemove;
		}

		/// <summary>
		/// No-op for null or an empty group; otherwise it overwrites each member's Dimensions from
		/// the cached provider.
		/// </summary>
		public void FillDimensionsForAllCuttingElements(CombinedCuttingElement cce)
		{
			if (cce is not null && !cce.CuttingElements.IsNullOrEmptyIList())
			{
				foreach (var ce in cce.CuttingElements)
				{
					ce.Dimensions = _coCore.BimParser
												.DimensionsInfoCachedProvider.Provide(ce);
				}
			}
		}
	}
}
