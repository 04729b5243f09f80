using Autodesk.Revit.DB;

namespace FenteTia.Geometry.SolidUtils
{
    public static class SolidUtilities
    {
        private const int Sides = 48;

        /// <summary>
        /// A cylinder of <paramref name="radius"/> on the plane (centred at <paramref name="center"/>) extruded by
        /// <paramref name="depth"/> along the plane's normal; its round side is made of many flat faces.
        /// </summary>
        public static Solid CreateCylinder(XYZ center, Plane plane, double radius, double depth)
        {
            var profile = new List<XYZ>();
            for (int i = 0; i < Sides; i++)
            {
                double a = 2 * Math.PI * i / Sides;
                profile.Add(center + plane.XVec * (radius * Math.Cos(a)) + plane.YVec * (radius * Math.Sin(a)));
            }

            return Solid.CreateExtrusion(profile, plane.Normal, depth);
        }
    }
}
