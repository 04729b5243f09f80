using Autodesk.Revit.DB;
using FenteTia.GeometryAnalyzer.ValueObjects;

namespace FenteTia.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    /// <summary>What parsing a beam or column gives: the planes that bound it.</summary>
    public interface IParsedElement
    {
        Element E { get; }
        BoundingPlanes BP { get; }
    }

    /// <summary>Reads a beam or column from its geometry.</summary>
    public interface IBeamParserBase
    {
        /// <summary>Parses the element, its geometry mapped by <paramref name="transform"/>; null when it has no solid.</summary>
        IParsedElement Parse(Element element, Transform transform);
    }
}
