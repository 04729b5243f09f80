/*
 * Provides the updater base type and two helpers for composing updaters. Each updater picks its
 * items through ValidForUpdate, and Predicate decides whether it runs on a list at all.
 * ChainedItemUpdater runs its current updater and then its next, handing the list that current
 * returns on to next. Nested chains are entered without the Predicate gate. DoNothingUpdater
 * stands in for a missing next.
 */
using System.Collections.Generic;
using System.Linq;
using FenteTia.CollectionExtensions;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.ElementExtentions;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Updaters
{
    public abstract class ItemUpdater
    {
        /// <summary>
        /// Shared with subclasses. Both ChainedItemUpdater and DoNothingUpdater pass null here.
        /// </summary>
        protected DocumentContainer _docH;

        protected ItemUpdater(DocumentContainer docH)
        {
            _docH = docH;
        }

        public virtual List<IInterferenceResult> Apply(List<IInterferenceResult> items)
        {
            return items;
        }

        public virtual List<IInterferenceResult> Undo(List<IInterferenceResult> items)
        {
            return items;
        }

        /// <summary>
        /// Returns false for an empty list, otherwise true if at least one item qualifies. Because
        /// the base ValidForUpdate returns false, an updater that does not override it never runs
        /// inside a chain.
        /// </summary>
        public virtual bool Predicate(List<IInterferenceResult> items) 
        {
            if (items.IsEmpty())
                return false;

            return items.Any(ValidForUpdate);
        }

        public virtual bool ValidForUpdate(IInterferenceResult item)
        {
            return false;
        }

        public virtual void ClearCash() {}
    }

    public class ChainedItemUpdater : ItemUpdater
    {
        private ItemUpdater _current;
        private ItemUpdater _next;

        /// <summary>
        /// A null next is replaced with DoNothingUpdater, so Apply and Undo can call _next without
        /// checking for null.
        /// </summary>
        public ChainedItemUpdater(ItemUpdater current, ItemUpdater next) : base(null)
        {
            _current = current;
            _next = next;
            if (_next == null)
            {
                _next = DoNothingUpdater.Empty;
            }
        }

        #region Overrides of ItemUpdater

        public override List<IInterferenceResult> Apply(List<IInterferenceResult> items)
        {
            // Chains skip Predicate because ChainedItemUpdater keeps the base ValidForUpdate. Its
            // Predicate would always be false and would silently skip the whole sub-chain.
            if (_current is ChainedItemUpdater)
            {
                items = _current.Apply(items);
            }
            else if (_current.Predicate(items))
            {
                // For example, in a chain of DimensionChangeUpdater then ElevationChangeUpdater,
                // the dimension step adds the Elevation flag. The elevation step's Predicate then
                // sees that flag on the returned list and runs in the same pass.
                items = _current.Apply(items);
            }
            if (_next is ChainedItemUpdater)
            {
                return _next.Apply(items);
            }
            else if (_next.Predicate(items))
            {
                return _next.Apply(items);
            }

            return items;
        }

        /// <summary>
        /// Undo visits updaters in the same order as Apply, current before next, not in reverse.
        /// </summary>
        public override List<IInterferenceResult> Undo(List<IInterferenceResult> items)
        {
            if (_current is ChainedItemUpdater)
            {
                items = _current.Undo(items);
            }
            else if (_current.Predicate(items))
            {
                items = _current.Undo(items);
            }

            if (_next is ChainedItemUpdater)
            {
                return _next.Undo(items);
            }
            else if (_next.Predicate(items))
            {
                return _next.Undo(items);
            }

            return items;
        }

        #endregion
    }

    public class DoNothingUpdater : ItemUpdater
    {
        private DoNothingUpdater()
            : base(null)
        {
        }

        /// <summary>
        /// Every access builds a new instance. Its Predicate is always false, so as a chain's next
        /// it never runs and the list is returned unchanged.
        /// </summary>
        public static DoNothingUpdater Empty => new DoNothingUpdater();
    }
}
