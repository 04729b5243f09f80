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
        /// <summary>The first coating layer of a floor, ceiling or roof: its top face.</summary>
        Coating1,
        Exterior,
        Interior,
        Outer,
        Inner,
        Top,
        Bottom
    }
}
