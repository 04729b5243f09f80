using FenteTia.CutOpening.Domain.DataStructures.BimElements;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing
{
    /// <summary>
    /// One rule applied to one interference result: it reads or changes the item and returns it, so rules can be
    /// chained (Then, ThenStopOnInvalid).
    /// </summary>
    public interface IInterferenceItemProcessing
    {
        IInterferenceResult Process(IInterferenceResult item);
    }
}
