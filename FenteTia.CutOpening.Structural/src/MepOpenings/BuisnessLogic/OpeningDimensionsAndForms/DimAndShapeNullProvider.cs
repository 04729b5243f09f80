/*
 * Fits the same provider interface as the geometric size calculation, but yields no size, shape or
 * depth at all.
 */
using Ac.Mui;
using Autodesk.Revit.DB;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Models;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndShape.DepthCalculation;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndShape.DeltaWHCalculation;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models;
using FenteTia.ElementUtils;
using FenteTia.Geometry;
using FenteTia.Geometry.Curves;
using FenteTia.Geometry.Extensions;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndForms
{
    /// <summary>
    /// Returns no dimensions for any input. Callers must allow for a null result.
    /// </summary>
    public class DimAndShapeNullProvider : IValueProvider<OpeningCreationData, DimensionsAndShape>
    {
        /// <summary>
        /// The item is never read, so even a null item returns null without throwing.
        /// </summary>
        public DimensionsAndShape Provide(OpeningCreationData item)
        {
            // A null result has no SetDimensions or AssignInsertionDimensions to call, so any
            // caller must check for null before using those instance methods.
            return null;
        }
    }
}
