/*
 * Returns "HostThickness" from the insertion data's own additional data rather than the host
 * datum's. It returns 0.0 when the item, insertion data or dictionary is null or when the key is
 * missing.
 */
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndShape.DepthCalculation
{
    public class StructuralHostThicknessDepthProvider : IValueProvider<OpeningCreationData, double>
    {
        public double Provide(OpeningCreationData item)
        {
            bool? containsKey = item?.InsertionData?.AdditionalData?.ContainsKey("HostThickness");
            if (containsKey ?? false)
            {
                return (double)item.InsertionData.AdditionalData["HostThickness"];
            }
            return 0.0;
        }
    }
}
