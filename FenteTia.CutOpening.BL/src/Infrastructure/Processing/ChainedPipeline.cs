/*
 * Runs one item processor, then a second one on its output. When set to stop on invalid results,
 * an item whose analysis result is invalid after the first step skips the second.
 */
using FenteTia.CutOpening.Domain.DataStructures.BimElements;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing
{
    public class ChainedPipeline : IInterferenceItemProcessing
    {
		IInterferenceItemProcessing _current;

		IInterferenceItemProcessing _next;

		bool _stopOnInValidResult;

		public ChainedPipeline(IInterferenceItemProcessing current, IInterferenceItemProcessing next)
		{
			_current = current;
			_next = next;

			if (_next == null)
				_next = DoNothing.Empty;
		}

		public ChainedPipeline SetToStopOnInvalidResult() { _stopOnInValidResult = true; return this; }

		public IInterferenceResult Process(IInterferenceResult item)
		{
			item = _current.Process(item);
			return _stopOnInValidResult && item.AnalysisResult.Invalid() ? item : _next.Process(item);
		}
    }
}
