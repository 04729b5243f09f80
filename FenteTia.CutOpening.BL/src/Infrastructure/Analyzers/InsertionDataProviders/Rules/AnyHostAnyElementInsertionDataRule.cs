/*
 * Works out where an opening goes in a host and how big it is, for one insert or for several
 * inserts joined into one. Construct sends imported inserts to CalculateForImport, which casts a
 * line against the host's faces and takes the size from the insert's stored dimensions. Every
 * other item goes to the shared solid–solid intersection parser, and in full mode the result is
 * widened by the cutter's insulation. CalculateForJoin merges the inserts' solids, finds a host
 * face and a direction, deletes the existing insert elements, regenerates the document and parses
 * the merged solid against the host. The two factories differ only in the full-analysis flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Host;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.Common.Excecutors.Interfaces;
using FenteTia.ElementExtentions;
using FenteTia.ElementExtentions.DocumentExt;
using FenteTia.ElementUtils;
using FenteTia.Geometry;
using FenteTia.Geometry.Extensions;
using FenteTia.GeometryAnalyzer.Models;
using FenteTia.LoggingUtility;
using FenteTia.MepUtils;
using FenteTia.Utilities.Extensions;
using Autodesk.Revit.DB;



namespace FenteTia.CutOpening.BL.Infrastructure.Analyzers.InsertionDataProviders.Rules
{
	public class AnyHostAnyElementInsertionDataRule : IInsertionDataParsingRule
	{
		/// <summary>
		/// Built once in the constructor, bound to the controller, and shared by Construct and
		/// CalculateForJoin.
		/// </summary>
		protected SolidSolidIntersectionParser _intersectionParser;
		private readonly DocumentContainer _docH;
		private IExecutor<Action> TaskExecutor { get; set; }
		protected MasterElementParsingController _masterParser { get; set; }
		public string Uid { get; set; }
		/// <summary>
		/// Passed to the intersection parser's Parse, and also gates the insulation widening.
		/// </summary>
		private bool _fullAnalysis = true;

		protected AnyHostAnyElementInsertionDataRule(MasterElementParsingController parser, bool fullAnalysis)
		{
			_docH = parser.DocH;
			_masterParser = parser;
			_fullAnalysis = fullAnalysis;
			_intersectionParser = SolidSolidIntersectionParser.Create(_docH).Set(parser);
		}

		public static AnyHostAnyElementInsertionDataRule Create(MasterElementParsingController parser)
		{
			return new AnyHostAnyElementInsertionDataRule(parser, true);
		}

		/// <summary>
		/// Same rule with full analysis off: Parse gets false, and no insulation thickness is ever
		/// added.
		/// </summary>
		public static AnyHostAnyElementInsertionDataRule CreateToCheckForFullIntersection(MasterElementParsingController parser)
		{
			return new AnyHostAnyElementInsertionDataRule(parser, false);
		}

		public InsertionParsingResult Construct(IInterferenceResult item)
		{
			try
			{
				// Imported inserts bypass the intersection parser and the insulation step
				// entirely.
				if (item is InterferenceImport i)
				{
					return CalculateForImport(item);
				}
				var result = _intersectionParser.Parse(item, _fullAnalysis);

				AddInsulationThicknessToSizeIfProper(item, result);
				return result;
			}
			catch (Exception e)
			{
				// Unlike CalculateForImport, a failure here yields a not-found result rather than
				// null.
				Logger.WriteLine("Unexcpected error for item insertion data calculation", e );
			}
			return InsertionParsingResult.CreateInsertionPointNotFound();
		}

		private void AddInsulationThicknessToSizeIfProper(IInterferenceResult item, InsertionParsingResult result)
		{
			// Insulation is added only in full mode, only to a valid result, and only when the
			// opening is sized automatically.
			if (!_fullAnalysis || !result.Valid() || item.Insert.Dimensions.DimensionsType != OpeningSizeType.Automatic)
			{
				return;
			}
			// Insulation wraps both sides, so a thickness of 0.05 widens the size by 0.1. With no
			// cutter or no thickness, 0 is added.
			result.AddThickness(item.Cutter?.InsulationThickness * 2 ?? 0);
		}

		protected InsertionParsingResult CalculateForImport(IInterferenceResult item)
		{
			try
			{
				var wrapper = item.Insert.GetSizeVectors();
				// The probe line is built from the insert's stored location point shifted by −L
				// and from the reversed L vector.
				var line = (item.Insert.ElementDto.GeometryInfo.LocationPoint.GetXYZ() + wrapper.L * -1).NewLine(wrapper.L.Negate(), false) as Line;
				var results = IntersectionUtils.FindIntersectionsWithFacesWithSolidsWithTransform(line, item.Host.E);
				// Only a face hit that lands on the stored location point is accepted. Otherwise a
				// second analysis along −L is tried.
				var intersection = results.Find(x => x.Point.ArePointsEqual(item.Insert.ElementDto.GeometryInfo.LocationPoint.GetXYZ()));
				if (intersection == null)
				{
					intersection = ElementAndExternalSolidAnalysis.Analyze(item.Host.E,wrapper.L.Negate(), line );
				}
				if (intersection == null)
				{
					return InsertionParsingResult.CreateInsertionPointNotFound();
				}
				// Falls back to a box shape when the item has no cutter.
				var result = InsertionParsingResult.CreateForShapeOfCutter( item.Cutter?.Shape ?? OpeningShape.Box);

				// A positive diameter means a round size, so a diameter of 0.5 gives W = H = 0.5.
				// Otherwise width and height are used as stored.
				if (item.Insert.Dimensions.Diameter.IsMoreAndNotEqual(0))
				{
					result.W = item.Insert.Dimensions.Diameter;
					result.H = item.Insert.Dimensions.Diameter;
				}
				else
				{
					result.W = item.Insert.Dimensions.Width;
					result.H = item.Insert.Dimensions.Height;
				}
				result.Depth = item.Insert.Dimensions.Depth;

				result.Intersection = new DatumIntersectionResult { Intersection = intersection.Point, IntersectionFace = new FaceInfo(intersection.Face.Face, item.Host.E, intersection.Face.T) };
				// The orientation comes from the insert's stored transform, not from the host face
				// that was hit.
				result.OrientationTr = item.Insert.ElementDto.GeometryInfo.Transform.GetTransform();
				result.DepthOffset = item.Insert.Dimensions.DepthOffset;
				result.FaceOffset = item.Insert.Dimensions.FaceOffset;

				return result;
			}
			catch (Exception e)
			{
				Logger.WriteLine("Unexcpected error for imported item insertion data calculation", e);
			}

			// A failure returns null. Through InsertionDataParser, that means no result for the
			// item.
			return null;
		}

		/// <summary>
		/// Returns null when no host face is found, the solids cannot be joined, no centroid
		/// exists, or any exception occurs. The catch block swallows it silently. Before the final
		/// parse, it deletes the inserts' elements from the document.
		/// </summary>
		public InsertionParsingResult CalculateForJoin(List<IInterferenceResult> items)
		{
			InsertionParsingResult result = null;
			try
			{
				var reference = GetFaceAndReference(items);
				if(reference == null)
				{
					return null;
				}
				var combinedSolid = items.Select(x => x.Insert.GetSolid()).ToList().JoinSolids();
				if(combinedSolid == null)
				{
					return null;
				}
				// The centroid of the merged solid anchors the line cast into the host.
				var center = combinedSolid.ComputeCentroid(); 
				if(center == null)
				{
					return null;
				}

				var host = items[0].Host;
				var hostTransform = host.DocInfo.GetTransform(_docH.CurrentProjectDocumentInfo);
				// By default the direction is the reversed face normal. For a cylindrical host
				// face, it becomes the vector from the centroid's projection on the cylinder axis
				// back to the centroid, that is, the radial direction.
				var normal = reference.Face.ComputeNormalByUV().Negate();


				if (reference.Face is CylindricalFace cf)
				{
					var hostAxis = cf.CylindricalFaceAxis(hostTransform);
					normal = center.GetOnCurve(hostAxis).GetVector(center);
				}
				var line = center.NewLine(normal, false) as Line;
				// Deletion and regeneration happen before the host analysis. Elements deleted here
				// stay deleted even if a later step throws.
				DocumentUtils.DeleteElements(items.FindAll(x => x.Insert.HasElement()).Select(x => x.Insert.E).ToList(), _docH.Doc);
				_docH.RegenerateDocument();
				var hostIntersection = ElementAndExternalSolidAnalysis.Analyze(host.E, normal, line);

				// The first item's host and host solid stand for the whole group.
				var hostSolid = items[0].GetHostSolid(Transform.Identity);
				BoundaryAnalysisArgs args = new BoundaryAnalysisArgs
				{
					HostSolid = hostSolid,
					OpeningSolid = combinedSolid,
					HostFaceAndIntersection = hostIntersection,
					Item = items[0],
				};
				result = _intersectionParser.Parse(args, true);
			}
			catch
			{
			}

			return result;
		}

		/// <summary>
		/// Returns the first item whose insert has a HostFace reference that resolves to a Face on
		/// the host. For a linked host, the reference is first converted into a link reference.
		/// Returns null when no item qualifies. Each insert element is cast to FamilyInstance.
		/// </summary>
		private FenteTia.Geometry.DataClasses.FaceAndReference GetFaceAndReference(List<IInterferenceResult> items)
		{
			FenteTia.Geometry.DataClasses.FaceAndReference faceAndReference = null;
			Face face = null;
			Reference hostFaceReference = null;

			foreach (var item in items)
			{
				if (item == null || item.Insert.E == null) continue;
				if (face == null)
				{
					hostFaceReference = ((FamilyInstance)item.Insert.E).HostFace;
					if (hostFaceReference != null)
					{
						if (item.Host.DocInfo.LinkDocInst != null)
						{
							hostFaceReference = hostFaceReference.CreateReferenceInLink();
						}

						if (hostFaceReference != null)
						{
							face = item.Host.E
								.GetGeometryObjectFromReference(hostFaceReference) as Face;
							if (face != null) break;
						}
					}
				}
			}

			if (face != null && hostFaceReference != null)
			{
				faceAndReference =
					new FenteTia.Geometry.DataClasses.FaceAndReference(face, hostFaceReference, null);
			}

			return faceAndReference;
		}

		/// <summary>
		/// Accepts any item, so this rule handles everything InsertionDataParser passes it.
		/// </summary>
		public bool Predicate(IInterferenceResult item)
		{
			return true;
		}
	}
}
