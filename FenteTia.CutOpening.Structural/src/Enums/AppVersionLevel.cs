namespace FenteTia.CutOpening.Structural.Enums
{
    /// <summary>
    /// Edition of the add-in the commands run in (GlobalParametersOpenings.AppVersion).
    /// </summary>
    public enum AppVersionLevel
    {
        Free,
        Pro,
    }
}
