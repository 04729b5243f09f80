using Autodesk.Revit.DB;

namespace FenteTia.ElementExtentions
{
    public static class ElementTransformExtensions
    {
        /// <summary>
        /// The element's own coordinate system: an instance's transform; for other elements a translation to their
        /// location point, or to the start of their location curve with X along it.
        /// </summary>
        public static Transform GetTransform(this Element element)
        {
            switch (element)
            {
                case Instance instance:
                    return instance.GetTransform();
                case { Location: LocationPoint lp }:
                    return Transform.CreateTranslation(lp.Point);
                case { Location: LocationCurve { Curve: Line line } }:
                    Transform t = Transform.CreateTranslation(line.GetEndPoint(0));
                    XYZ x = line.Direction;
                    XYZ y = XYZ.BasisZ.CrossProduct(x);
                    if (y.IsZeroLength())
                    {
                        y = XYZ.BasisY;
                    }

                    t.BasisX = x;
                    t.BasisY = y.Normalize();
                    t.BasisZ = x.CrossProduct(t.BasisY);
                    return t;
                default:
                    return Transform.Identity;
            }
        }
    }
}
