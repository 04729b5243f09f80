namespace FenteTia.Revit.FramingDimensioning.BusinessLogic.Measure.Enums
{
    /// <summary>How a framing member lies: level, or sloped.</summary>
    public enum MeasurementCategory
    {
        Straight,
        Sloped
    }
}
