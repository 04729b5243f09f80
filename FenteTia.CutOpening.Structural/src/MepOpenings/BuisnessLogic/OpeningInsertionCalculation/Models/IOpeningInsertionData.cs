using System.Collections.Generic;

using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Models;

using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Models;

/// <summary>
/// Interface representing opening insertion data.
/// </summary>
public interface IOpeningInsertionData {
    /// <summary>
    /// Datum information for the host element.
    /// </summary>
    public IHostDatumInfo HostDatum { get; set; }

    /// <summary>
    /// Category of the insertion status for the element.
    /// </summary>
    public ExcludeCategory InsertionStatusCategory { get; set; }

    /// <summary>
    /// Insert status for the element.
    /// </summary>
    public ExcludeReason InsertionStatus { get; set; }

    /// <summary>
    /// If true, indicates that the cutting element fully intersects the host element;
    /// in that case, the inserted opening should not have size.
    /// </summary>
    public bool FullIntersection { get; set; }

    /// <summary>
    /// Face used for creating the opening and standard point.
    /// </summary>
    public Face InsertionFace { get; set; }
    /// <summary>
    /// Paired with InsertionFace; no comment here says which side it lies on.
    /// </summary>
    public Face InsertionOppositeFace { get; set; }

    /// <summary>
    /// Reference of the InsertionFace, used for creating the opening.
    /// </summary>
    public Reference InsertionReference { get; set; }

    /// <summary>
    /// Insertion point of the opening.
    /// </summary>
    public XYZ InsertionPoint { get; set; }

    /// <summary>
    /// Intersection points from each host element (FaceInfo) where intersection with CuttingElementInfo was calculated.
    /// </summary>
    public XYZ IntersectionPoint { get; set; }
    /// <summary>
    /// Paired with IntersectionPoint and taken from the opposite face, so both points should come
    /// from the same host face pair.
    /// </summary>
    public XYZ IntersectionOppositePoint { get; set; }

    /// <summary>
    /// Width and height vectors from the host element.
    /// </summary>
    public XYZ WVonHost { get; set; }
    /// <summary>
    /// HVonHost pairs with WVonHost; the two are width and height directions taken from the host.
    /// </summary>
    public XYZ HVonHost { get; set; }

    /// <summary>
    /// Normal of the InsertionFace.
    /// </summary>
    public XYZ InsertionPointNormal { get; set; }

    /// <summary>
    /// Additional data associated with the datum.
    /// </summary>
    public Dictionary<string, object> AdditionalData { get; set; }

    ///<summary>
    /// Datum point on the CuttingElementInfo used for creating an opening through the min-max algorithm.
    /// </summary>
    /// <remarks>
    /// InsertionPointNearest is calculated from the CuttingElementInfo as the closest point to the HostElementInfo.
    /// Min-max algorithm for creating an opening requires only LocationPoint and Direction,
    /// but in some cases, point direction does not point to the HostElementInfo, i.e., the direction is 180 degrees off the host element.
    /// This property contains the centroid point of the face on the CuttingElementInfo,
    /// which is close enough to the host element.
    /// </remarks>
    public XYZ InsertionPointNearest { get; set; }

    /// <summary>
    /// Checks if the opening insertion data is valid.
    /// </summary>
    /// <returns>True if the data is valid, false otherwise.</returns>
    public bool IsValid();
}
