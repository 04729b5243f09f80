/*
 * Runs one collection processor and feeds its output to a second one, so the two act as a single
 * processor. A null second processor is replaced by a pass-through.
 */
using System.Collections.Generic;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing
{
	public class ChainedCollectionPipeline : ICollectionProcessing
	{
		private ICollectionProcessing _current;

		private ICollectionProcessing _next;

		public ChainedCollectionPipeline( ICollectionProcessing current, ICollectionProcessing next )
		{
			_current = current;
			_next = next;

			if ( _next == null )
				_next = new EmptyCollectionProcessor();
		}

		public IEnumerable<IInterferenceResult> Process( IEnumerable<IInterferenceResult> items )
		{
			return _next.Process( _current.Process( items ) );
		}
	}
}
