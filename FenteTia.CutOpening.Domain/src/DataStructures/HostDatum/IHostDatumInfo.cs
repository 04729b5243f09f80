/*
 * Host data gathered for analysis: the wrapped element, its faces, bounding planes, a joined Revit
 * solid and a free-form data dictionary.
 */
using FenteTia.BimCore.Models.BimElement;
using FenteTia.GeometryAnalyzer.Models;
using FenteTia.GeometryAnalyzer.ValueObjects;

namespace FenteTia.CutOpening.Domain.DataStructures.HostDatum
{
    public interface IHostDatumInfo
    {
        IBimElement E { get; set; }
        List<FaceInfo> Faces { get; set; }
        Dictionary<string, object> AdditionalData { get; set; }
        BoundingPlanes Bp { get; set; }
        Autodesk.Revit.DB.Solid JoinedSolid { get; set; }
        /// <summary>
        /// Lets callers check the gathered data before they use it.
        /// </summary>
        bool IsValid();
    }
}
