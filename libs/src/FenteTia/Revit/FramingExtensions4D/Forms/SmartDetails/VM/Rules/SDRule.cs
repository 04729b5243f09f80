namespace FenteTia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>A smart-detail rule: how far from its host an element may be to be connected (feet).</summary>
    public class SDRule
    {
        public double IntersectionMaxDistance { get; set; }
    }
}
