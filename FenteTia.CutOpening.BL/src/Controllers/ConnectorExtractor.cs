/*
 * Picks one connector per MEP element to drive opening analysis and derives its size vectors from
 * it, caching both per element and per source document. GetSizeVectorsByAnalysisConnector builds
 * on GetAnalysisConnector, so both use the same key, and ClearCache empties both caches together.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using FenteTia.ElementExtentions;
using FenteTia.GeometryAnalyzer.Utils;
using FenteTia.GeometryAnalyzer.ValueObjects;
using FenteTia.MepUtils.MepExtensionMethods;
using FenteTia.BimCore.Models.BimElement;

namespace FenteTia.CutOpening.BL.Controllers;

/// <summary>
/// Extracts the analysis mep hosting element connector from the analyzed mep element.
/// </summary>
public class ConnectorExtractor
{
    private DocumentContainer _docH;

    /// <summary>
    /// Keyed by element UID concatenated with its document UID, so the same element UID in two
    /// documents gets separate entries.
    /// </summary>
    private Dictionary<string, Connector> _biggestConnectorCache=
        new Dictionary<string, Connector>();
    
    private Dictionary<string, SizeVectors> _biggestSizeVectorsCache=
        new Dictionary<string, SizeVectors>();

    private ConnectorExtractor(DocumentContainer docH)
    {
        _docH = docH;
    }

    public static ConnectorExtractor Create(DocumentContainer docH)
    {
        return new ConnectorExtractor(docH);
    }
    
    public void ClearCache()
    {
        _biggestConnectorCache.Clear();
        _biggestSizeVectorsCache.Clear();
    }
    
    public Connector GetAnalysisConnector(IBimElement forElement)
    {
        if (_biggestConnectorCache.TryGetValue(forElement.UID + forElement.DocInfo.UID, out var value))
        {
            return value;
        }

        Connector result = null;
        // Elements placed along a curve prefer a primary end connector; the first match in
        // GetConnectors order wins.
        if (forElement.E.Location is LocationCurve)
        {
            result = forElement.E.GetConnectors()
                .Find(x => x.ConnectorType == ConnectorType.End
                           && x.GetMEPConnectorInfo().IsPrimary);
        }
        
        // Point-based elements, and curve elements with no primary end connector, fall back to
        // GetBiggestConnector.
        if(result is null)
        {
            result = forElement.E.GetBiggestConnector();
        }

        // A null result is cached too, so later calls return null from the cache until ClearCache
        // runs.
        _biggestConnectorCache[forElement.UID + forElement.DocInfo.UID] = result;
        return result;
    }
    
    public SizeVectors GetSizeVectorsByAnalysisConnector(IBimElement forElement)
    {
        if (_biggestSizeVectorsCache.TryGetValue(forElement.UID + forElement.DocInfo.UID, out var value))
        {
            return value;
        }

        var connector = GetAnalysisConnector(forElement);
        // This null is not cached, so the connector lookup runs again on the next call.
        if (connector == null)
        {
            return null;
        }
            
        var result = new SizeVectors(
            connector.CoordinateSystem.BasisX,
            connector.CoordinateSystem.BasisY,
            connector.CoordinateSystem.BasisZ);
        
        _biggestSizeVectorsCache[forElement.UID + forElement.DocInfo.UID] = result;
        return result;
    }
}
