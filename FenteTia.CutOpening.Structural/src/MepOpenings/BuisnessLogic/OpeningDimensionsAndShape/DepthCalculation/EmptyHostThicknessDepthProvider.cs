/*
 * Depth provider that ignores its input and returns 0.0. ThicknessChainedProviderFactory places it
 * at the end of its chain, for when no host check matches.
 */
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndShape.DepthCalculation
{
    public class EmptyHostThicknessDepthProvider : IValueProvider<OpeningCreationData, double>
    {
        public double Provide(OpeningCreationData item)
        {
            return 0.0;
        }
    }
}
