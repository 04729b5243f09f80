/*
 * Pass-through item processor that returns its input unchanged. Empty is the only way to get one,
 * and it builds a new instance on each call.
 */
using FenteTia.CutOpening.Domain.DataStructures.BimElements;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing
{
    public class DoNothing : IInterferenceItemProcessing
    {
		DoNothing() { }

        public IInterferenceResult Process(IInterferenceResult item)
        {
            return item;
        }

        public static IInterferenceItemProcessing Empty => new DoNothing();
    }
}
