/*
 * Approximates a fabrication part's volume as a solid, oriented by the analysis connector from the
 * shared ConnectorExtractor. GetApproximateSolidForFabricationPart first tries a straight location
 * curve and extrudes the connector profile along it. If that fails, it boxes the part's mesh
 * vertices with bounding planes in the connector's frame.
 * GetBoundingPlanesForFabricationPartWithoutTransform does the same boxing, but in the part's own
 * document. Meshes, solids and bounding planes are cached in dictionaries, and ClearCache also
 * clears the extractor's caches.
 */
using FenteTia.BimCore.Models.BimElement;
using FenteTia.ElementExtentions;
using FenteTia.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;
using FenteTia.GeometryAnalyzer.Utils;
using FenteTia.ElementExtentions.DocumentExt;
using FenteTia.ElementUtils.GeometryUtils;
using FenteTia.Geometry;
using FenteTia.Geometry.Extensions;
using FenteTia.BimCore.Utils;

namespace FenteTia.CutOpening.BL.Controllers;

public class FabricationPartSolidAnalyzer
{
    private DocumentContainer _docH;
    private readonly ConnectorExtractor _connectorExtractor;

    /// <summary>
    /// Solid and mesh caches are keyed by element UID plus target document UID; the bounding-plane
    /// cache uses the element UID alone.
    /// </summary>
    private Dictionary<string, Solid> _solidsCache = new();
    private Dictionary<string, MeshWithTransform> _meshWithTransformsCache = new();
    private Dictionary<string, BoundingPlanes> _meshBoundingPlanesCache = new();

    private FabricationPartSolidAnalyzer(DocumentContainer docH, ConnectorExtractor connectorExtractor)
    {
        _docH = docH;
        _connectorExtractor = connectorExtractor;
    }

    public static FabricationPartSolidAnalyzer Create(DocumentContainer docH, ConnectorExtractor connectorExtractor)
    {
        return new FabricationPartSolidAnalyzer(docH, connectorExtractor);
    }
    
    public void ClearCache()
    {
        _solidsCache.Clear();
        // Clears the shared ConnectorExtractor as well, so its connector and size-vector entries
        // are dropped for every holder of that instance.
        _connectorExtractor.ClearCache();
        _meshWithTransformsCache.Clear();
        _meshBoundingPlanesCache.Clear();
    }
    
    public BoundingPlanes? GetBoundingPlanesForFabricationPartWithoutTransform(IBimElement forElement)
    {
        var fabricationPart = forElement?.E as FabricationPart;
        if (fabricationPart is null)
        {
            return null;
        }

        // The key is the element UID only, since these planes are always computed in the part's
        // own document.
        if (_meshBoundingPlanesCache.TryGetValue(forElement.UID, out var value))
        {
            return value;
        }
        
        var meshWithTransform = GetMeshWithTransform(forElement, forElement.DocInfo);
        if (meshWithTransform is null)
        {
            return null;
        }

        // Raw mesh vertices are used here, not GetTransformedVertices as in the solid fallback.
        var vertices = meshWithTransform.M.Vertices.ToList();
        var internalTransform = _connectorExtractor.GetAnalysisConnector(forElement)?.CoordinateSystem;
        if (internalTransform is null)
        {
            return null;
        }
        
        // The connector's BasisZ goes first into FrameVectorBase.Create, then BasisX and BasisY;
        // the solid fallback uses the same order.
        var boundingPlanesWithoutTransform = BoundingPlanesUtils.CreateBoundingPlanes(vertices, FrameVectorBase.Create(
                internalTransform.BasisZ,
                internalTransform.BasisX,
                internalTransform.BasisY));
        
        boundingPlanesWithoutTransform.CalculateCenterLinesForFrontBackAsEnds();
        _meshBoundingPlanesCache[forElement.UID] = boundingPlanesWithoutTransform;
        return boundingPlanesWithoutTransform;
    }

    /// <summary>
    /// Calculates approximaterd fabrication part solid.
    /// Be aware that the returned solid is not precise for the given fabrication part.
    ///
    /// This method is highly relying on the analysis connector(the biggest in our case) to approximate the fabrication part solid.
    /// For curved elements it tries to create approximate solid in the direction of the analysis connector.
    /// Otherwise as a fallback creates a solid from vertices of the fabrication part mesh.
    /// </summary>
    /// <param name="forElement">
    /// The IBimElement represents fabrication part element from the fabrication part document.
    /// </param>
    /// <returns>
    /// Approximate solid of the fabrication part transformed into the clash detection document or null in case failure.
    /// </returns>
    public Solid? GetApproximateSolidForFabricationPart(IBimElement forElement, DocumentInfo inDocInfo)
    {
        if (forElement?.E is not FabricationPart part)
        {
            return null;
        }

        // Only non-null solids are stored, so a failed attempt is retried on the next call.
        if (_solidsCache.TryGetValue(forElement.UID + inDocInfo.UID, out var value))
        {
            return value;
        }

        Solid result = null;
        // Only LocationCurve parts try the extrusion; other parts, and failed extrusions, use the
        // mesh-vertex box.
        if (part.Location is LocationCurve curve)
        {
            result = GetSolidForCurvedElement(forElement, inDocInfo);
        }

        //fallback solution
        if (result is null)
        {
            result = GetSolidForByMeshVertices(forElement, inDocInfo);
        }
        
        if (result is null)
        {
            return null;
        }

        _solidsCache[forElement.UID + inDocInfo.UID] = result;
        return result;
    }
    
    private Solid? GetSolidForCurvedElement(IBimElement forElement, DocumentInfo inDocInfo)
    {
        var curve = forElement.E.GetLocationCurveCurve();
        // Arcs and other non-line curves return null, which sends the caller to the mesh fallback.
        if (curve is not Line)
        {
            return null;
        }

        var analysisConnector = _connectorExtractor.GetAnalysisConnector(forElement);
        if (analysisConnector is null)
        {
            return null;
        }
        
        curve = curve.TransformCurveToDocument(forElement.DocInfo, inDocInfo);
        // The profile sits at the curve's start point, taken after the curve is moved into the
        // target document, so the extrusion runs forward from there.
        var curveEndPoint = curve.EndPoint(0);
        // Size vectors get the same document-to-document transform as the curve, so profile and
        // path share one coordinate system.
        var connectorSizeVectors =
            _connectorExtractor.GetSizeVectorsByAnalysisConnector(forElement).GetTransformed(forElement.DocInfo
                .GetTransform(inDocInfo));

        var cLoop = new CurveLoop();
        if (analysisConnector.Shape is ConnectorProfileType.Rectangular)
        {
            var width = analysisConnector.Width;
            var height = analysisConnector.Height;

            // The rectangle is centred on the curve start: with width 2 and height 1 the corners
            // sit at W/H offsets (-1, +0.5), (+1, +0.5), (+1, -0.5), (-1, -0.5), appended in that
            // order to close the loop.
            var horizontalHalfVector = connectorSizeVectors.H * height / 2;
            var basePoint = curveEndPoint + horizontalHalfVector + (connectorSizeVectors.W.Negate() * width / 2);
            var destinationPoint = basePoint + connectorSizeVectors.W * width;

            var topPoint = basePoint + (connectorSizeVectors.H.Negate() * height);
            var topDestinationPoint = destinationPoint + (connectorSizeVectors.H.Negate() * height);
            
            cLoop.Append(Line.CreateBound(basePoint,destinationPoint));
            cLoop.Append(Line.CreateBound(destinationPoint, topDestinationPoint));
            cLoop.Append(Line.CreateBound(topDestinationPoint, topPoint));
            cLoop.Append(Line.CreateBound(topPoint, basePoint));
        }
        else
        {
            // Any non-rectangular profile is treated as round: four quarter arcs of the connector
            // radius in the W/H plane, from 0 to 2π, form the closed loop.
            var arc1 = CurveUtils.NewArc(curveEndPoint, analysisConnector.Radius, 0,
                Math.PI / 2, connectorSizeVectors.W, connectorSizeVectors.H);
            var arc2 = CurveUtils.NewArc(curveEndPoint, analysisConnector.Radius, Math.PI / 2,
                Math.PI, connectorSizeVectors.W, connectorSizeVectors.H);
            var arc3 = CurveUtils.NewArc(curveEndPoint, analysisConnector.Radius, Math.PI,
                3 * Math.PI / 2, connectorSizeVectors.W, connectorSizeVectors.H);
            var arc4 = CurveUtils.NewArc(curveEndPoint, analysisConnector.Radius,  3 * Math.PI / 2,
                2 * Math.PI, connectorSizeVectors.W, connectorSizeVectors.H);

            cLoop.Append(arc1);
            cLoop.Append(arc2);
            cLoop.Append(arc3);
            cLoop.Append(arc4);
        }

        // Extruded along the curve direction by its approximate length, so the solid spans the
        // curve from start to end.
        return GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { cLoop }, curve.Direction(),
                curve.ApproximateLength);
    }

    private Solid? GetSolidForByMeshVertices(IBimElement forElement, DocumentInfo inDocInfo)
    {
        var meshWithTransform = GetMeshWithTransform(forElement, inDocInfo);
        if (meshWithTransform is null)
        {
            return null;
        }
        
        // Vertices and connector frame are both moved into the target document, so the bounding
        // planes are built in one coordinate system.
        var sourceVertices = meshWithTransform.GetTransformedVertices();
        var analysisConnectorTransform =
            _connectorExtractor.GetAnalysisConnector(forElement)?.CoordinateSystem.TransformTransformToDocument(
                forElement.DocInfo, inDocInfo);
        if (analysisConnectorTransform is null)
        {
            return null;
        }
        var destinationVertices = sourceVertices.TransformPointToDocument(forElement.DocInfo, inDocInfo);
        
        var specification = FrameVectorBase.Create(
            analysisConnectorTransform.BasisZ,
            analysisConnectorTransform.BasisX,
            analysisConnectorTransform.BasisY);

        var boundingPlanesWithTransform = BoundingPlanesUtils.CreateBoundingPlanes(destinationVertices, specification);
        
        boundingPlanesWithTransform.CalculateCenterLinesForFrontBackAsEnds();
        return boundingPlanesWithTransform.GetSolid();
    }
    
    /// <summary>
    /// Cached per target document, although the mesh is read the same way for every document.
    /// </summary>
    private MeshWithTransform GetMeshWithTransform(IBimElement forElement, DocumentInfo inDocInfo)
    {
        var part = forElement?.E as FabricationPart;
        if (part is null)
        {
            return null;
        }
        
        if (_meshWithTransformsCache.TryGetValue(forElement.UID + inDocInfo.UID, out var value))
        {
            return value;
        }
        
        // Only the first mesh from GetMeshAndTransforms is used.
        var meshWithTransform = part.GetMeshAndTransforms()[0];
        
        _meshWithTransformsCache[forElement.UID + inDocInfo.UID] = meshWithTransform;
        return meshWithTransform;
    }
}
