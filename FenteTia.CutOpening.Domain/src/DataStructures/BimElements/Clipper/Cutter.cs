/*
 * Wraps the BIM element that cuts through a host, the cutter side of an interference, together
 * with its source category and type, opening shape, MEP system data, position and dimensions.
 * Create copies category, type, shape and profile shape from a CutterDto; every other property
 * keeps its default until a caller sets it. The cutter links back to the interference result that
 * owns it through SetMaster, and GetTopMostMaster resolves one level up from there. HasElement
 * guards any use of the wrapped model element.
 */
using System;
using System.Runtime.CompilerServices;
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.Domain.DataStructures.CuttingElementGeometry;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementUtils;
using FenteTia.Geometry.Extensions;
using FenteTia.GeometryAnalyzer.ValueObjects;
using FenteTia.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace FenteTia.CutOpening.Domain.DataStructures.BimElements.Clipper
{
    public class Cutter : BimElementAdapter, ICutter
    {
        private IInterferenceResult _master;
        public CutterDto ElementDto { get; set; }
        public bool FullIntersection { get; set; } = true;
        public ElementCategory SourceCategory { get; set; }
        public CuttingElementType SourceType { get; set; }
        public OpeningShape Shape { get; set; } = OpeningShape.Rectangle;
        /// <summary>
        /// Stays -1 unless Create or a caller assigns a value from the DTO.
        /// </summary>
        public int ProfileShape { get; set; } = -1;
        public MepSystemInformation SystemInfo { get; set; } = new();

        /// <summary>
        /// Read from the element's reference insulation thickness parameter on every access and
        /// never cached, so it follows later edits to the model.
        /// </summary>
        public double InsulationThickness =>
            ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(E, BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS);

        public PositionInformationDto PositionInfo { get; set; }
        public DimensionsInfo Dimensions { get; set; }
        public bool IsIfc { get; set; }

        public Cutter(IBimElement bimElement)
        {
            _bim = bimElement;
        }

        public static ICutter Create(IBimElement bimElement, CutterDto dto)
        {
            return new Cutter(bimElement)
            {
                ElementDto = dto,
                SourceCategory = dto.SourceCategory,
                SourceType = dto.SourceType,
                Shape = dto.Shape,
                ProfileShape = dto.ProfileShape
            };
        }
       
        /// <summary>
        /// Returns true only when an element is wrapped and its id converts to something other than
        /// -1. If reading the element throws, the adapter's element is cleared with
        /// SetElement(null) and false is returned.
        /// </summary>
        public bool HasElement()
        {
            try
            {
                return _bim != null && _bim.E != null && _bim.E.Id.IntOrLong() != -1;
            }
            catch (Exception)
            {
                _bim?.SetElement(null);
            }

            return false;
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
        /// Requires SetMaster to have been called, because _master.Parent is read without a null
        /// check. Only one level is climbed: a master with a parent yields GetParent(), otherwise
        /// the master itself.
        /// </summary>
        public IInterferenceResult GetTopMostMaster()
        {
            return _master.Parent != null ? _master.GetParent() : _master;
        }
    }
}
