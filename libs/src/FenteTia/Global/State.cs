namespace FenteTia.Global
{
    /// <summary>
    /// Three-way toggle state: enabled, disabled, or not known yet.
    /// </summary>
    public enum State
    {
        Enabled,
        Disabled,
        Unknown
    }
}
