/*
 * Extension methods that join processors into chains while dropping pass-through placeholders.
 * Chaining onto an empty step returns the other step unchanged instead of adding a link.
 */
using System.Collections.Generic;
using FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Updaters;
using FenteTia.Common.Processing.SingleItem;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing
{
    internal static class ChainedConstructionExtension
    {
	    public static ICollectionProcessing Then( this ICollectionProcessing current, ICollectionProcessing next )
	    {
			// Placeholders are recognised by type, not by reference, because DoNothing.Empty and
			// EmptyCollectionProcessor.DoNothing create a new instance on each call.
			return next is EmptyCollectionProcessor ? current : current is EmptyCollectionProcessor ? next : new ChainedCollectionPipeline( current, next );
	    }

		public static IInterferenceItemProcessing Then(this IInterferenceItemProcessing current, IInterferenceItemProcessing next)
		{
			return next is DoNothing ? current : current is DoNothing ? next : new ChainedPipeline(current, next);
		}

		public static IInterferenceItemProcessing ThenStopOnInvalid(this IInterferenceItemProcessing current, 
			IInterferenceItemProcessing next)
		{
			return next is DoNothing ? current : current is DoNothing ? next : 
				new ChainedPipeline(current, next).SetToStopOnInvalidResult();
		}

		public static ItemUpdater Then(this ItemUpdater current, ItemUpdater next)
		{
			return next is DoNothingUpdater ? current : current is DoNothingUpdater ? next : new ChainedItemUpdater(current, next);
		}

		/// <summary>
		/// Starting from DoNothing, the first rule becomes the chain and each later rule is nested
		/// after it, so rules run in enumeration order. With addNullProcessor set, each link stops
		/// once the result is invalid. An empty list gives DoNothing.
		/// </summary>
		public static IInterferenceItemProcessing ToProcessingPipeline( this IEnumerable<IInterferenceItemProcessing> rules, 
			bool addNullProcessor = false )
		{
			IInterferenceItemProcessing result = DoNothing.Empty;
			foreach ( var r in rules )
				result = !addNullProcessor ? result.Then(r) : result.ThenStopOnInvalid(r);

			return result;
		}
	}
}
