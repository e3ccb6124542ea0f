/*
 * Groups triggers by a source guid plus an unordered set of shape guids. Keys built from the same
 * shapes compare equal, whatever the order or repeats.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal class MultipleShapeGroupKey : ITriggerGroupKey, IEquatable<ITriggerGroupKey>
    {
        private readonly Guid sourceGuid;
        private readonly HashSet<Guid> shapeGuids;

        public MultipleShapeGroupKey(Guid sourceGuid, IEnumerable<Guid> shapeGuids)
        {
            this.sourceGuid = sourceGuid;
            // Copying into a HashSet drops duplicates and order, which lets SetEquals below
            // compare the shape lists as sets.
            this.shapeGuids = new HashSet<Guid>(shapeGuids);
        }

        public bool Equals(ITriggerGroupKey other)
        {
            MultipleShapeGroupKey multipleShapeTriggerGroupKey = other as MultipleShapeGroupKey;

            if (multipleShapeTriggerGroupKey == null) return false;

            return sourceGuid.Equals(multipleShapeTriggerGroupKey.sourceGuid) && multipleShapeTriggerGroupKey.shapeGuids.SetEquals(shapeGuids);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;

            return Equals((MultipleShapeGroupKey) obj);
        }

        public override int GetHashCode()
        {
            // The shape hashes are combined with XOR, which ignores order just as SetEquals does.
            // For example, the shapes {A, B} and {B, A} give the same hash. The source hash is
            // then multiplied by 397 and XORed with that result.
            return sourceGuid.GetHashCode() * 397 ^ (shapeGuids != null ? shapeGuids.Aggregate(0, (xorResult, guid) => xorResult ^ guid.GetHashCode()) : 0);
        }
    }
}
