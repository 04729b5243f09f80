/*
 * Contract for an opening insert placed at an interference. It holds family and type names, shape
 * and dimensions, marking, elevation, auto-join settings and approval data. It also keeps two
 * solids, its own and a search solid, each set and read through paired methods. Names and size
 * vectors come from the live element or from its DTO.
 */
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.GeometryAnalyzer.ValueObjects;


using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert
{
    public interface IInsert : IBimElement, IInterferenceComponent, ISubComponent<IInterferenceResult>
    {
        InsertDto ElementDto { get; set; }
        string FamilyName { get; set; }
        string TypeName { get; set; }
        ShapeAndDimensions ShapeInformation { get; set; }
        OpeningShape Shape { get; set; }
        ItemDimensions Dimensions { get; set; }
        string Marking { get; set; }
        InsertElevation ElevationInfo { get; set; }
        bool AutoJoin { get; set; }
        double AutoJoinInterferenceTolerance { get; set; }
        ApprovalInformation ApprovalInfo { get; set; }
        /// <summary>
        /// Replaces the wrapped element after the insert has been built.
        /// </summary>
        void SetBimElement(IBimElement element);
        Solid GetSearchSolid();
        void SetSearchSolid(Solid s);
        Solid GetSolid();
        void SetSolid(Solid s);
        string GetFamilyName();
        string GetTypeName();
        SizeVectors GetSizeVectors();
    }
}
