namespace FenteTia.CutOpening.Domain.DataStructures.BimElements
{
    /// <summary>
    /// A part of a clash result: its host, its crossing element or its opening.
    /// </summary>
    public interface IInterferenceComponent : ISubComponent<IInterferenceResult>
    {
    }

    /// <summary>
    /// A clash result read from an import, with the matching results already in the model.
    /// </summary>
    public interface IInterferenceResultImport : IInterferenceResult
    {
        List<IInterferenceResult> Existing { get; set; }
    }
}
