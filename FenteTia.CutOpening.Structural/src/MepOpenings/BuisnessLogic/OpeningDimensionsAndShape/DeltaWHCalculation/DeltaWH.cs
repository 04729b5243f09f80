/*
 * Plain holder for the W and H deltas; both start at zero.
 */
namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndShape.DeltaWHCalculation
{
    public class DeltaWH
    {
        public double W { get; set; }
        public double H { get; set; }
    }
}
