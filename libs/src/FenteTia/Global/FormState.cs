namespace FenteTia.Global
{
    /// <summary>
    /// How a configuration window is opened: on a new configuration (it picks the current one of its repository)
    /// or to edit the configuration its caller gives.
    /// </summary>
    public enum FormState
    {
        New,
        Edit
    }
}
