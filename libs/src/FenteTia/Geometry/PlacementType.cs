namespace FenteTia.Geometry
{
    /// <summary>How an element's position is given: by its location curve, by its centre point or by its bounds.</summary>
    public enum PlacementType
    {
        Curve,
        Centered,
        Bounds
    }
}
