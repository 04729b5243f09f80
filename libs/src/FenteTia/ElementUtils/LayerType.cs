namespace FenteTia.ElementUtils
{
    /// <summary>The kind of a host's layer or face: structure, finishes, and the sides of the host.</summary>
    public enum LayerType
    {
        Core,
        CoreBoundary,
        Finish,
        Finish1,
        Finish2,
        Coating,
        Exterior,
        Interior,
        Outer,
        Inner,
        Top,
        Bottom
    }
}
