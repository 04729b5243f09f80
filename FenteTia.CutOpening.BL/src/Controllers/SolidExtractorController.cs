/*
 * Produces element solids and bounding planes and caches them, transforming the solids into a
 * chosen document's coordinates. Fabrication parts go to a separate analyzer that shares the
 * connector extractor; all other elements use their joined element geometry. Cached values are
 * reused until ClearCache empties the three local caches as well as the extractor's and the
 * analyzer's caches. The cutting solid of an interference item combines the solids of all its
 * cutters, expressed in host coordinates.
 */
using System.Collections.Generic;
using System.Linq;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.Geometry;
using FenteTia.Geometry.Extensions;
using FenteTia.ElementExtentions;
using FenteTia.GeometryAnalyzer.Utils;
using FenteTia.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;
using FenteTia.ElementExtentions.DocumentExt;
using static FenteTia.ElementExtentions.DocumentExt.DocumentInfoExtensions;
using FenteTia.BimCore.ExtensionMethods;

namespace FenteTia.CutOpening.BL.Controllers
{
    public class SolidExtractorController
    {
        private DocumentContainer _docH;
        private FabricationPartSolidAnalyzer _fabPartsAnalyzer;
        private ConnectorExtractor _connectorExtractor;
        /// <summary>
        /// Keyed by element UID concatenated with target document UID, so one element may have a
        /// different solid per document.
        /// </summary>
        private Dictionary<string, Solid> _solidsCache = new Dictionary<string, Solid>();
        private Dictionary<string, Solid> _boundingBoxSolidsCache = new Dictionary<string, Solid>();
        /// <summary>
        /// Keyed by element UID alone, since these planes are always computed in the element's own
        /// document.
        /// </summary>
        private Dictionary<string, BoundingPlanes> _boundingPlanesCache = new Dictionary<string, BoundingPlanes>();

        /// <summary>
        /// The connector extractor is created first because the fabrication analyzer is built with
        /// it.
        /// </summary>
        private SolidExtractorController(DocumentContainer docH)
        {
            _docH = docH;
            _connectorExtractor = ConnectorExtractor.Create(_docH);
            _fabPartsAnalyzer = FabricationPartSolidAnalyzer.Create(_docH, _connectorExtractor);
        }

        public static SolidExtractorController Create(DocumentContainer docH)
        {
            return new SolidExtractorController(docH);
        }

        public void ClearCache()
        {
            _solidsCache.Clear();
            _boundingPlanesCache.Clear();
            _boundingBoxSolidsCache.Clear();
            _connectorExtractor.ClearCache();
            _fabPartsAnalyzer.ClearCache();
        }

        public Connector GetAnalysisConnector(IBimElement forElement)
        {
            return _connectorExtractor.GetAnalysisConnector(forElement);
        }

        /// <summary>
        /// Fabrication parts bypass this cache and go to the analyzer. For other elements, the
        /// planes are fitted to the solid's points in the frame of the analysis connector, passing
        /// its Z, X and Y bases in that order, and then get centre lines treating front and back as
        /// the ends.
        /// </summary>
        public BoundingPlanes GetBoundingPlanesWithoutTransformByAnalysisConnector(IBimElement forElement)
        {
            if (forElement.E.IsFabricationPartCo())
            {
                return _fabPartsAnalyzer.GetBoundingPlanesForFabricationPartWithoutTransform(forElement);
            }

            if (_boundingPlanesCache.TryGetValue(forElement.UID, out var boundingPlanes))
            {
                return boundingPlanes;
            }

            // The solid is requested in the element's own document, so no link transform is
            // applied, which matches the method's untransformed result.
            var points = GetSolid(forElement, forElement.DocInfo).GetPoints().ToList();
            var transform = _connectorExtractor.GetAnalysisConnector(forElement).CoordinateSystem;
            boundingPlanes = points.CreateBoundingPlanes(FrameVectorBase.Create(transform.BasisZ, transform.BasisX, transform.BasisY));
            boundingPlanes.CalculateCenterLinesForFrontBackAsEnds();

            _boundingPlanesCache[forElement.UID] = boundingPlanes;

            return boundingPlanes;
        }

        public Solid GetApproximateSolidForFabricationPart(IBimElement forElement, DocumentInfo inDocInfo)
        {
            return _fabPartsAnalyzer.GetApproximateSolidForFabricationPart(forElement, inDocInfo);
        }

        /// <summary>
        /// Cutters without an element or without a solid are skipped; the remaining solids are
        /// joined starting from the biggest.
        /// </summary>
        public Solid GetCuttingSolidInHostCoordinates(IInterferenceResult item)
        {
            var solids = new List<Solid>();
            foreach (var cutter in item.GetAllCutters())
            {
                if (cutter.HasElement())
                {
                    var cuttingSolid = GetSolid(cutter, item.Host.DocInfo);
                    if (cuttingSolid != null)
                    {
                        solids.Add(cuttingSolid);
                    }
                }
            }

            return solids.JoinSolidsStartingBiggest();
        }

        /// <summary>
        /// Elements without an underlying element return null without touching the cache. A null
        /// solid from extraction is cached, and later calls return that null from the cache.
        /// </summary>
        public Solid GetSolid(IBimElement bimElement, DocumentInfo inDocument)
        {
            if (bimElement.HasElement() == false)
            {
                return null;
            }

            if (_solidsCache.TryGetValue(bimElement.UID + inDocument.UID, out var solid))
            {
                return solid;
            }

            // Non-fabrication geometry is transformed from the element's document into the target
            // document.
            solid = bimElement.E is FabricationPart ? GetApproximateSolidForFabricationPart(bimElement, inDocument) : bimElement.E.GetJoinedSolid(bimElement.DocInfo.GetTransform(inDocument), true, false);

            _solidsCache[bimElement.UID + inDocument.UID] = solid;

            return solid;
        }

        /// <summary>
        /// Uses the element's bounding box as a solid, transformed into the target document. If no
        /// box solid can be made, it falls back to the full solid from GetSolid, and either result
        /// is cached under the same UID-plus-document key.
        /// </summary>
        public Solid GetBoundingBoxSolidOrComplete(IBimElement bimElement, DocumentInfo inDocument)
        {
            if (bimElement.HasElement() == false)
            {
                return null;
            }

            if (_boundingBoxSolidsCache.TryGetValue(bimElement.UID + inDocument.UID, out var solid))
            {
                return solid;
            }

            solid = bimElement.E.GetBoundingBox().GetBoundingBoxAsSolid();
            if (solid != null)
            {
                var transform = bimElement.DocInfo.GetTransform(inDocument);
                solid = SolidUtils.CreateTransformed(solid, transform);
            }

            if (solid == null)
            {
                solid = GetSolid(bimElement, inDocument);
            }

            _boundingBoxSolidsCache[bimElement.UID + inDocument.UID] = solid;

            return solid;
        }

    }
}
