/*
 * Works out the size of a cutting element as a DimensionsInfo, together with where the values came
 * from. IFC elements use their two stored dimensions, in an order chosen by shape. Revit
 * structural framing uses beam height and width with a solid-based fallback, and fittings use
 * solid dimensions from fitting geometry. Other MEP elements try pipe diameters first, then duct
 * sizes, then cable tray sizes. Each method catches exceptions and returns null, or the default
 * source, instead of throwing.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.FittingsInfoProviders;
using FenteTia.CutOpening.Structural.Models.CuttingElements;
using FenteTia.ElementUtils;
using FenteTia.MepUtils;
using FenteTia.Revit.Extentions.Common.StorageClasses;
using FenteTia.Utilities;
using FenteTia.Utilities.Extensions;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers.DimensionsInfoProviders {
    public class DimensionsInfoProvider {
        private CoBimCoreManager _coCore;

        public DimensionsInfoProvider(CoBimCoreManager coCore) {
            _coCore = coCore;
        }

        public DimensionsInfo Provide(CuttingElement ce) {
            if (!ce.IsIFCElement) {
                return GetDimmensions(ce);
            }

            return InitDimentions(ce.IFCElementData);
        }

        /// <summary>
        /// A cylinder keeps Dimention0 first, and any other shape swaps the two so Dimention1 comes
        /// first. The third argument is always zero.
        /// </summary>
        public DimensionsInfo InitDimentions(InsertElementData insertElementData) {
            try {
                var dimensionsSource = DefineDimensionsSourceForIfcByCategory(insertElementData);
                if (insertElementData.Shape == Shape.Cylinder)
                    return new DimensionsInfo(insertElementData.Dimention0, insertElementData.Dimention1, 0,
                        dimensionsSource);
                return new DimensionsInfo(insertElementData.Dimention1, insertElementData.Dimention0, 0,
                    dimensionsSource);
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Defaults to SolidGeometry, and a fitting category wins over a structural framing
        /// category. An exception keeps whatever value was already set.
        /// </summary>
        private DimensionsSource DefineDimensionsSourceForIfcByCategory(InsertElementData insertElementData) {
            var dimensionsSource = DimensionsSource.SolidGeometry;
            try {
                if (GlobalParametersOpenings.PredefinedFittingsCuttingCategories.Any(c =>
                        c == (int) insertElementData.Category))
                    dimensionsSource = DimensionsSource.FromIfcFitting;
                else if (GlobalParametersOpenings.PredefinedStructuralFramingCategoriesCutting.Any(c =>
                             c == (int) insertElementData.Category))
                    dimensionsSource = DimensionsSource.FromIfcStructure;
            }
            catch { }

            return dimensionsSource;
        }

        /// <summary>
        /// Returns null for a null element or a missing Revit element, and also when no branch
        /// finds enough values. Called directly with an IFC element, it takes the IFC path.
        /// </summary>
        public DimensionsInfo GetDimmensions(CuttingElement cuttingElement) {
            DimensionsInfo res = null;
            try {
                if (cuttingElement != null && cuttingElement.oElement != null) {
                    if (!cuttingElement.IsIFCElement) {
                        double? dimH = null, dimW = null, dimOD = null;
                        if (cuttingElement.oElement.Category.Id.IntOrLong() ==
                            (int) Revit.Extentions.CoBuiltInCategory.OST_StructuralFraming) {
                            dimH = cuttingElement.oElement.GetH();
                            dimW = cuttingElement.oElement.GetB();
                            // A missing or zero height or width triggers a solid-based
                            // measurement. That measurement is used only if both measured values
                            // are non-zero; otherwise the original values, which may be zero or
                            // null, stay.
                            if (dimH.GetValueOrDefault().IsDoubleEqual(0) || dimW.GetValueOrDefault().IsDoubleEqual(0)) {
                                double w = 0, h = 0;
                                cuttingElement.oElement.GetBeamWHbySolid(ref w, ref h);
                                if (!w.IsDoubleEqual(0) && !h.IsDoubleEqual(0)) {
                                    dimH = h;
                                    dimW = w;
                                }
                            }

                            // Framing dimensions are tagged SolidGeometry even when they came from
                            // parameters.
                            res = new DimensionsInfo(dimH, dimW, 0, DimensionsSource.SolidGeometry);
                        }
                        else if (GlobalParametersOpenings.IsFittingCuttingElement(cuttingElement.oElement)) {
                            res = IntiDimensionsForFitting(cuttingElement);
                        }
                        else {
                            // Fabrication hangers read the outer diameter and the reference
                            // diameter from parameters, and the reference diameter later overrides
                            // DimOD.
                            if (cuttingElement.oElement.Category.Id.IntOrLong() ==
                                (int) Revit.Extentions.CoBuiltInCategory.OST_FabricationHangers) {
                                dimOD = cuttingElement.oElement.GetParameterValue(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER) as double?;
                                dimH = cuttingElement.oElement.GetParameterValue(BuiltInParameter.FABRICATION_HANGER_REFERENCE_DIAMETER) as double?;
                            }
                            else {
                                dimOD = MepCurveUtils.GetPipeOuterDiameter(cuttingElement.oElement, false);
                            }

                            // The inner diameter is read for every element here, but the duct
                            // branch replaces it.
                            dimW = MepCurveUtils.GetPipeInnerDiameter(cuttingElement.oElement);

                            // With no outer diameter the element is treated as a duct, and as a
                            // cable tray when neither duct size exists. A duct needs width, height
                            // and calculated insulation. A cable tray needs only width and height
                            // and gets zero insulation. Any other case leaves the result null.
                            if (!dimOD.HasValue) {
                                dimOD = cuttingElement.oElement.GetParameterValue(BuiltInParameter.RBS_DUCT_WIDTH_PARAM) as double?;
                                dimW = cuttingElement.oElement.GetParameterValue(BuiltInParameter.RBS_DUCT_HEIGHT_PARAM) as double?;
                                if (!dimOD.HasValue && !dimW.HasValue && cuttingElement.oElement is CableTray) {
                                    dimOD = cuttingElement.oElement.GetParameterValue(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM) as double?;
                                    dimW = cuttingElement.oElement.GetParameterValue(BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM) as double?;
                                }

                                double? dimIns = cuttingElement.oElement.GetParameterValue(BuiltInParameter.RBS_CALCULATED_INSULATION_THICKNESS) as double?;
                                if (dimOD.HasValue && dimW.HasValue && dimIns.HasValue) {
                                    res = new DimensionsInfo(dimOD, dimW, dimIns, DimensionsSource.Parameters);
                                }
                                else if (dimOD.HasValue && dimW.HasValue && cuttingElement.oElement is CableTray) {
                                    res = new DimensionsInfo(dimOD, dimW, 0, DimensionsSource.Parameters);
                                }
                            }
                            else {
                                // Insulation is half the difference between the diameters: an
                                // outer of 0.5 and an inner of 0.4 give (0.5 - 0.4) / 2 = 0.05.
                                // With no inner diameter, width becomes 0 and insulation stays 0.
                                // Abs keeps the result non-negative if the inner value exceeds the
                                // outer.
                                double insulTH = 0;
                                if (dimW.HasValue) {
                                    insulTH = ((dimOD.Value - dimW.Value) / 2d);
                                }
                                else {
                                    dimW = 0;
                                }

                                res = new DimensionsInfo(dimOD, dimW, System.Math.Abs(insulTH), DimensionsSource.Parameters);
                                if (dimH.HasValue) {
                                    res.DimOD = dimH.Value;
                                }
                            }
                        }
                    }
                    else {
                        res = InitDimentions(cuttingElement.IFCElementData);
                    }
                }
            }
            catch { }

            return res;
        }

        /// <summary>
        /// Constructs a fitting geometry provider with null in place of the shared core manager and
        /// returns the fitting's solid dimensions, or null on failure.
        /// </summary>
        private DimensionsInfo IntiDimensionsForFitting(CuttingElement cuttingElement) {
            DimensionsInfo dims = null;
            try {
                FittingGeometryInfo info = new FittingGeometryInformationProvider(null).Provide(
                    FenteTia.BimCore.Models.BimElement.ElementAndDocInstance.Create(cuttingElement.oElement,
                        cuttingElement.DocInfo));
                if (info != null)
                    dims = info.SolidDimensions;
            }
            catch (System.Exception) { }

            return dims;
        }
    }
}
