/*
 * Runs a fixed list of collection processors in array order, each receiving the previous one's
 * output. With no processors, the input collection is returned unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing
{
	public class CollectionPipeline : ICollectionProcessing
	{
		private readonly IEnumerable<ICollectionProcessing> _processors;

		public CollectionPipeline( params ICollectionProcessing[] processors )
		{
			_processors = processors;
		}

		public IEnumerable<IInterferenceResult> Process( IEnumerable<IInterferenceResult> items )
		{
			return _processors.Aggregate( items, ( processed, processor ) =>
			{
				return processor.Process( processed );
			} );
		}
	}
}
