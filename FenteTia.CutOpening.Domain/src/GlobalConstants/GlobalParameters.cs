namespace FenteTia.CutOpening.Domain.GlobalConstants
{
    /// <summary>Names of the opening columns of the grids (also the keys of their captions).</summary>
    public static class GlobalParameters
    {
        public const string ParameterNameShapeType = "globalCaptionOpeningShape";
        public const string ParameterNameCalculationSystem = "globalElevationCalculationType";
        public const string ParameterNameCalculationPosition = "globalElevationCalculationPosition";
    }
}
