using FenteTia.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using FenteTia.GeometryAnalyzer.Models;

namespace FenteTia.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts
{
    /// <summary>A cut made in a parsed element.</summary>
    public class CutInfo
    {
    }

    /// <summary>Collects the cuts a parsed element may have, from its faces.</summary>
    public interface ICutsPrecollector
    {
        List<CutInfo> CollectPossibleCuts(IParsedElement parsedElement, List<FaceInfo> allFacesCur);
    }
}
