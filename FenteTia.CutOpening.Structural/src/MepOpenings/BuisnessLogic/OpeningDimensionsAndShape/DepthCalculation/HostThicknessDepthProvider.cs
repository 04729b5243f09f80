/*
 * Returns the "HostThickness" value from the host datum's additional data, or 0.0 when the item,
 * insertion data, host datum or dictionary is null.
 */
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndShape.DepthCalculation
{
    public class HostThicknessDepthProvider : IValueProvider<OpeningCreationData, double>
    {
        public double Provide(OpeningCreationData item)
        {
            return (double)(item?.InsertionData?.HostDatum?.AdditionalData?["HostThickness"] ?? 0.0);
        }
    }
}
