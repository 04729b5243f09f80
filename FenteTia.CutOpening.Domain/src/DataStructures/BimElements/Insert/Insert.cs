/*
 * Wraps an opening insert, either a model element or a placeholder that has no element. Shape and
 * Dimensions forward to ShapeInformation, so replacing ShapeInformation changes both at once.
 * SetBimElement fills FamilyName and TypeName from a family instance's symbol, and GetFamilyName
 * and GetTypeName fall back to the DTO when those are blank. Size vectors come from the element's
 * transform when an element exists and from the DTO's geometry info otherwise. The master link
 * uses the same set-then-resolve pattern as cutters and hosts.
 */
using System.Runtime.CompilerServices;
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Mui;
using FenteTia.ElementExtentions;
using FenteTia.GeometryAnalyzer.ValueObjects;
using FenteTia.Geometry.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert
{
    public class Insert : BimElementAdapter, IInsert
    {
        private IInterferenceResult _master;
        private Solid _solid;
        private Solid _searchSolid;
        public InsertDto ElementDto { get; set; }
        public string FamilyName { get; set; }
        public string TypeName { get; set; }
        public ItemState CurrentState { get; set; }
        public string Marking { get; set; }
        public bool AutoJoin { get; set; }
        public double AutoJoinInterferenceTolerance { get; set; }

        /// <summary>
        /// ShapeInformation must stay non-null, because both Shape accessors dereference it.
        /// </summary>
        public OpeningShape Shape
        {
            get => ShapeInformation.Shape;
            set => ShapeInformation.Shape = value;
        }

        public ItemDimensions Dimensions
        {
            get => ShapeInformation.Dimensions;
            set => ShapeInformation.Dimensions = value;
        }

        public ShapeAndDimensions ShapeInformation { get; set; } = new();
        public InsertElevation ElevationInfo { get; set; } = new();
        public ApprovalInformation ApprovalInfo { get; set; } = new();

        protected Insert()
        {
        }

        private Insert(IBimElement bimElement)
        {
            _bim = bimElement;
        }

        /// <summary>
        /// Placeholder with no wrapped element, only document info. Both family and type name get
        /// the localized "labelClash" string, with "Clash" as the fallback.
        /// </summary>
        public static Insert CreateEmpty(DocumentInfo docInfo)
        {
            return new Insert
            {
                DocInfo = docInfo,
                FamilyName = CutOpeningMui.GetString("labelClash", "Clash"),
                TypeName = CutOpeningMui.GetString("labelClash", "Clash")
            };
        }

        /// <summary>
        /// Same as Create but leaves ElementDto null.
        /// </summary>
        public static Insert Init(IBimElement bimElement)
        {
            return new Insert(bimElement);
        }

        public static Insert Create(IBimElement bimElement, InsertDto elementDto)
        {
            return new Insert(bimElement) { ElementDto = elementDto };
        }

        /// <summary>
        /// Always replaces the element. Names change only for a FamilyInstance with a symbol; for
        /// any other element the earlier FamilyName and TypeName stay. For example, a wall passed
        /// here keeps the "Clash" names set by CreateEmpty.
        /// </summary>
        public void SetBimElement(IBimElement bimElement)
        {
            _bim = bimElement;
            if (bimElement.E is not FamilyInstance familyInstance || familyInstance.Symbol == null)
            {
                return;
            }

            TypeName = familyInstance.Symbol.Name;
            FamilyName = familyInstance.Symbol.Family.Name;
        }

        public Solid GetSolid()
        {
            return _solid;
        }

        public void SetSolid(Solid s)
        {
            _solid = s;
        }

        public Solid GetSearchSolid()
        {
            return _searchSolid;
        }

        public void SetSearchSolid(Solid s)
        {
            _searchSolid = s;
        }

        /// <summary>
        /// Whitespace-only names count as blank. If the name is blank and there is no DTO, the
        /// result is null.
        /// </summary>
        public string GetFamilyName()
        {
            if (!string.IsNullOrWhiteSpace(FamilyName))
            {
                return FamilyName;
            }
            return ElementDto?.FamilyName;
        }

        public string GetTypeName()
        {
            if (!string.IsNullOrWhiteSpace(TypeName))
            {
                return TypeName;
            }
            return ElementDto?.TypeName;
        }

        /// <summary>
        /// Uses the element's transform when HasElement is true. Otherwise it uses the DTO's
        /// geometry info, and returns null when the DTO or its GeometryInfo is missing.
        /// </summary>
        public SizeVectors GetSizeVectors()
        {
            return this.HasElement() ? SizeVectors.Create(_bim.E.GetTransform()) : ElementDto?.GeometryInfo?.GetSizeVectors();
        }

        public IInterferenceResult GetMaster()
        {
            return _master;
        }

        public void SetMaster(IInterferenceResult master)
        {
            _master = master;
        }

        /// <summary>
        /// SetMaster must run first; a null _master throws when Parent is read.
        /// </summary>
        public IInterferenceResult GetTopMostMaster()
        {
            if (_master.Parent != null)
            {
                return _master.GetParent();
            }
            return _master;
        }
    }
}
