/*
 * Holds the line, direction, Revit references and category for one dimension measurement; a new
 * instance starts with an empty reference array, an empty duplicate map and a zero direction.
 */
using Autodesk.Revit.DB;

using FenteTia.Geometry.Extensions;
using FenteTia.Revit.FramingDimensioning.BusinessLogic.Measure.Enums;

namespace FenteTia.Revit.FramingDimensioning.BusinessLogic.Measure {
    public class MeasurementBase {
        public XYZ RealMeasurementDirectionInSlopedStrFraming { get; set; }
        public XYZ PerpendicularToRealMeasurementDirectionInSlopedStrFraming { get; set; }
        public bool FlipDimension { get; set; }
        public virtual Line MeasureLine { get; set; }
        public virtual ReferenceArray References { get; set; }
        public virtual Dictionary<string, Reference> DuplicateReferences { get; set; }
        public virtual XYZ Direction { get; set; }
        public MeasurementCategory MeasurementCategoryType { get; set; }
        public string Tag { get; set; }

        public MeasurementBase() {
            Initialize();
        }

        /// <summary>
        /// Assigns through the virtual setters, so a derived override runs here, before the derived
        /// constructor body.
        /// </summary>
        private void Initialize() {
            References = new ReferenceArray();
            DuplicateReferences = [];
            Direction = XYZ.Zero;
        }

        /// <summary>
        /// Replaces MeasureLine with the line the MoveTo extension returns; the constructor leaves
        /// MeasureLine unset.
        /// </summary>
        public virtual void MoveTo(XYZ point) => MeasureLine = MeasureLine.MoveTo(point);

        /// <summary>
        /// True only for the Sloped category.
        /// </summary>
        public bool IsSlopedStrFraming()
            => MeasurementCategoryType is MeasurementCategory.Sloped;
    }
}
