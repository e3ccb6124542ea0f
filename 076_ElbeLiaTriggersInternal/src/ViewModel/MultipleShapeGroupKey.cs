/*
 * Group key for triggers that track several shapes. Two keys match when they share the same
 * trigger event instance, the same source Guid and the same set of shape Guids, regardless of
 * order or repeats.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    /// <summary>
    /// <see cref="ITriggerGroupKey"/> for triggers that track multiple shapes.
    /// </summary>
    internal sealed class MultipleShapeGroupKey : ITriggerGroupKey
    {
        private readonly TriggerEvent triggerEvent;
        private readonly Guid sourceGuid;
        private readonly HashSet<Guid> shapeGuids;

        public MultipleShapeGroupKey(TriggerEvent triggerEvent, Guid sourceGuid, IEnumerable<Guid> shapeGuids)
        {
            this.triggerEvent = triggerEvent;
            this.sourceGuid = sourceGuid;
            // Stored as a set, so shape order and duplicate Guids do not affect equality.
            this.shapeGuids = new HashSet<Guid>(shapeGuids);
        }

        public bool Equals(ITriggerGroupKey other)
        {
            return other is MultipleShapeGroupKey key && ReferenceEquals(triggerEvent, key.triggerEvent)
                                                      && sourceGuid.Equals(key.sourceGuid)
                                                      && key.shapeGuids.SetEquals(shapeGuids);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((MultipleShapeGroupKey) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = sourceGuid.GetHashCode();
                // Shape hashes are combined with XOR, which ignores order, so keys with equal sets
                // get equal hashes; the trigger event is left out of the hash, so keys that differ
                // only in event share a hash.
                hashCode = hashCode * 397 ^ (shapeGuids != null ? shapeGuids.Aggregate(0, (xorResult, guid) => xorResult ^ guid.GetHashCode()) : 0);
                return hashCode;
            }
        }
    }
}
