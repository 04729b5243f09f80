/*
 * Converts cutter size information into a serializable position record and compares two records
 * within a fixed tolerance of 0.0001. Create copies the vectors and the bounding outline, then
 * adds either a location curve or a location point depending on which cutter interface the input
 * implements. SizeVectorsDto wraps the W, H and L vectors as XYZPoint values and converts them
 * back to SizeVectors. The position's AreEqual hands its final vector check to
 * SizeVectorsDto.AreEqual.
 */
using FenteTia.CutOpening.Domain.DataStructures.CuttingElementGeometry;
using FenteTia.ElementUtils.StorageClasses;
using FenteTia.Geometry;
using FenteTia.Geometry.Extensions;
using FenteTia.GeometryAnalyzer.ValueObjects;

namespace FenteTia.CutOpening.Domain.DTO;

public class PositionInformationDto
{
    public PlacementType Placement { get; set; }

    public XYZPoint LocationPoint { get; set; }
    public LinePoints LocationCurve { get; set; }
    public SizeVectorsDto Vectors { get; set; }
    public BoundingBoxDto BoundingOutline { get; set; }

    public static PositionInformationDto Create(ICutterSizeInformation initialSizeInformation)
    {
        // Invalid input yields an empty DTO with every property left null.
        if (initialSizeInformation is InvalidCutterSizeInformation)
        {
            return new PositionInformationDto
            {
            };
        }

        PositionInformationDto dto = new PositionInformationDto()
        {
            Vectors = SizeVectorsDto.CreateFromSizeVectors(initialSizeInformation.Vectors),
            BoundingOutline = new BoundingBoxDto(initialSizeInformation.BoundingOutline)
        };

        // The curve-based interface is tested first, so an input implementing both interfaces gets
        // only LocationCurve, and an input implementing neither keeps both location properties
        // null.
        if (initialSizeInformation is ICurveBasedCutterSizeInformation curveBased)
        {
            dto.LocationCurve = new LinePoints(curveBased.Lc);
        }
        else if (initialSizeInformation is IPointBasedCutterSizeInformation point)
        {
            dto.LocationPoint = new XYZPoint(point.Lp);
        }

        return dto;
    }

    /// <summary>
    /// Checks presence before values. A point or curve set on one side but not the other means
    /// unequal, while two nulls pass on to the next check. Curves match in either direction, and
    /// vectors follow checkVectorsInAnyDir.
    /// </summary>
    public bool AreEqual(PositionInformationDto other, bool checkVectorsInAnyDir)
    {
        const double tolerance = 0.0001;
        if (LocationPoint != null && other.LocationPoint == null ||  LocationPoint == null && other.LocationPoint != null)
        {
            return false;
        }
        
        if (LocationPoint != null && other.LocationPoint != null && !LocationPoint.XYZ.ArePointsEqual(other.LocationPoint.XYZ, tolerance))
        {
            return false;
        }

        if (LocationCurve != null && other.LocationCurve == null || LocationCurve == null && other.LocationCurve != null)
        {
            return false;
        }
        
        if (LocationCurve != null && other.LocationCurve != null && !LocationCurve.GetGeometryLine().AreEqualInAnyDirection(other.LocationCurve.GetGeometryLine(), tolerance))
        {
            return false;
        }

        if (!Vectors.AreEqual(other.Vectors, checkVectorsInAnyDir))
        {
            return false;
        }

        return true;
    }
}
    
public class SizeVectorsDto
{
    public XYZPoint W { get; set; }
    public XYZPoint H { get; set; }
    public XYZPoint L { get; set; }

    /// <summary>
    /// The parameterless constructor is private, so outside code creates instances through the
    /// public constructor or CreateFromSizeVectors.
    /// </summary>
    private SizeVectorsDto()
    {
    }

    public SizeVectorsDto(Autodesk.Revit.DB.XYZ w, Autodesk.Revit.DB.XYZ h, Autodesk.Revit.DB.XYZ l)
    {
        W = new XYZPoint(w);
        H = new XYZPoint(h);
        L = new XYZPoint(l);
    }

    public static SizeVectorsDto CreateFromSizeVectors(SizeVectors sizeVectors)
    {
        return new SizeVectorsDto(sizeVectors.W, sizeVectors.H, sizeVectors.L);
    }

    public SizeVectors GetSizeVectors()
    {
        return new SizeVectors(W.XYZ, H.XYZ, L.XYZ);
    }

    public bool AreEqual(SizeVectorsDto sv, bool checkVectorsInAnyDir)
    {
        const double tolerance = 0.0001;
        // With checkVectorsInAnyDir set, each vector is compared with AreEqualInAnyDirection
        // instead of ArePointsEqual, and all three must match in either mode.
        if (checkVectorsInAnyDir)
        {
            return W.XYZ.AreEqualInAnyDirection(sv.W.XYZ, tolerance) &&
                   H.XYZ.AreEqualInAnyDirection(sv.H.XYZ, tolerance) &&
                   L.XYZ.AreEqualInAnyDirection(sv.L.XYZ, tolerance);
        }
        
        return W.XYZ.ArePointsEqual(sv.W.XYZ, tolerance) &&
               H.XYZ.ArePointsEqual(sv.H.XYZ, tolerance) &&
               L.XYZ.ArePointsEqual(sv.L.XYZ, tolerance);
    }
}
