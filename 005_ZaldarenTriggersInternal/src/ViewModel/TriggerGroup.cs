/*
 * Holds one group of trigger items with its header lines and key. Equality and hashing use only
 * the group key, so two groups with equal keys count as the same group whatever their items or
 * header.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class TriggerGroup : ITriggerGroup
    {
        public IReadOnlyList<ILineItem> Header { get; }

        /// <summary>
        /// True if at least one item is enabled; false for an empty group.
        /// </summary>
        public bool HeaderEnabled => Items.Any(item => item.Enabled);

        public IReadOnlyList<ITriggerItem> Items { get; }

        public ITriggerGroupKey TriggerGroupKey { get; }

        public TriggerGroup(
            ITriggerGroupKey triggerGroupKey,
            IReadOnlyList<ILineItem> header,
            IReadOnlyList<ITriggerItem> triggerItems)
        {
            TriggerGroupKey = triggerGroupKey;
            Header = header;
            Items = triggerItems;
        }

        /// <summary>
        /// Forwards to the first item; First() throws if the group has no items, and FocusHeader
        /// does the same.
        /// </summary>
        public void EditHeader()
        {
            Items.First().Edit();
        }

        public void FocusHeader()
        {
            Items.First().Focus();
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Any ITriggerGroup implementation is compared by key, not only this class.
            return obj is ITriggerGroup && Equals((ITriggerGroup) obj);
        }

        public override int GetHashCode()
        {
            return TriggerGroupKey?.GetHashCode() ?? 0;
        }

        private bool Equals(ITriggerGroup other)
        {
            return object.Equals(TriggerGroupKey, other.TriggerGroupKey);
        }

        public delegate ITriggerGroup Factory(
            ITriggerGroupKey triggerGroupKey,
            IReadOnlyList<ILineItem> header,
            IReadOnlyList<ITriggerItem> triggerItems);
    }
}
