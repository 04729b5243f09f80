using Autodesk.Revit.DB;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.GeometryAnalyzer.ValueObjects;

namespace FenteTia.GeometryAnalyzer.Providers.FrameVectorsProviders
{
    /// <summary>
    /// The frame of a floor, ceiling or roof seen from above: the normal points up, left to right is the project X
    /// axis and bottom to top the project Y axis.
    /// </summary>
    public class HorizontalHostFrameVectorsProvider : IValueProvider<Element, FrameVectorBase>
    {
        public FrameVectorBase Provide(Element item)
        {
            if (!(item is CeilingAndFloor) && !(item is RoofBase))
            {
                return null;
            }

            return FrameVectorBase.Create(XYZ.BasisZ, XYZ.BasisX, XYZ.BasisY);
        }
    }
}
