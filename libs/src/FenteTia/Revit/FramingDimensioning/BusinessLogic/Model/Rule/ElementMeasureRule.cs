using Autodesk.Revit.DB;

namespace FenteTia.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>How an element is measured: the type of its dimensions.</summary>
    public class ElementMeasureRule
    {
        public DimensionType DimensionType { get; set; }
    }
}
