using System.Collections.Generic;

using FenteTia.ElementExtentions;
using FenteTia.GeometryAnalyzer.Models;
using FenteTia.GeometryAnalyzer.ValueObjects;

using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Models;

/// <summary>
/// Interface representing host datum information.
/// </summary>
public interface IHostDatumInfo {
    /// <summary>
    /// Document information of the datum.
    /// </summary>
    public DocumentInfo DocInfo { get; set; }

    /// <summary>
    /// Datum element.
    /// </summary>
    public Element E { get; set; }

    /// <summary>
    /// List of faces on the datum element.
    /// </summary>
    public List<FaceInfo> Faces { get; set; }

    /// <summary>
    /// Additional data associated with the datum.
    /// </summary>
    public Dictionary<string, object> AdditionalData { get; set; }

    /// <summary>
    /// Bounding planes of the datum.
    /// </summary>
    public BoundingPlanes Bp { get; set; }

    /// <summary>
    /// Gets a value indicating whether the datum information is valid.
    /// </summary>
    /// <returns>True if the datum is valid, false otherwise.</returns>
    public bool IsValid();
}
