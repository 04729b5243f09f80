/*
 * Holds the outcome of placing one opening: the created element, the size and shape applied to it,
 * and exclusion flags.
 */
using Autodesk.Revit.DB;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndForms;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models
{
    public class OpeningCreationResult
    {
        public Element Instance { get; set; }
        public DimensionsAndShape DimAndShape { get; set; }
        public ExcludeCategory CreationResultExcludeCategory { get; set; }
        public ExcludeReason CreationResultExcludeReason { get; set; }

        /// <summary>
        /// True only when an instance exists, the exclude category is None and the exclude reason
        /// is NotExcluded.
        /// </summary>
        internal bool IsValid()
        {
            return Instance != null
                && CreationResultExcludeCategory == ExcludeCategory.None
                && CreationResultExcludeReason == ExcludeReason.NotExcluded;
        }
    }
}
