namespace FenteTia.Geometry.Curves
{
    /// <summary>Angle conversions.</summary>
    public static class UtilsAg
    {
        public static double DegToRad(double degrees) => degrees * Math.PI / 180;
    }
}
