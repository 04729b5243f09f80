using Autodesk.Revit.DB;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.GeometryAnalyzer.ValueObjects;

namespace FenteTia.GeometryAnalyzer.Providers.FrameVectorsProviders
{
    /// <summary>
    /// The frame of a wall seen from its exterior side: the normal is the wall's orientation (towards the exterior),
    /// bottom to top is up and left to right is what a viewer facing the wall from outside has on the right, so that
    /// left to right, bottom to top and the normal make a right-handed frame. An arc wall takes its orientation at
    /// the middle of its curve.
    /// </summary>
    public class WallFrameVectorsProvider : IValueProvider<Element, FrameVectorBase>
    {
        public FrameVectorBase Provide(Element item)
        {
            if (!(item is Wall wall))
            {
                return null;
            }

            XYZ normal = wall.Orientation.Normalize();
            XYZ bottomToTop = XYZ.BasisZ;
            XYZ leftToRight = bottomToTop.CrossProduct(normal).Normalize();
            return FrameVectorBase.Create(normal, leftToRight, bottomToTop);
        }
    }
}
