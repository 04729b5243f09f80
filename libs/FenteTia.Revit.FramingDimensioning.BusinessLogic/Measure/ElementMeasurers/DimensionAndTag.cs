/*
 * Pairs a Revit dimension with an independent tag, so both travel together as one value.
 */
using Autodesk.Revit.DB;


namespace FenteTia.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
    /// <summary>
    /// Arguments are stored unchecked, so either property may hold null.
    /// </summary>
    public class DimensionAndTag(Dimension dimension, IndependentTag tag)
    {
        public Dimension Dimension { get; set; } = dimension;
        public IndependentTag Tag { get; set; } = tag;
    }
}
