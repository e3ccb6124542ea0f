/*
 * Identifies a trigger group by a source object and an animation together. Two keys are equal only
 * when both are AnimationGroupKey instances and both GUIDs match, and the hash code mixes the same
 * two GUIDs so hashed collections stay consistent with that equality.
 */
using System;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal class AnimationGroupKey : ITriggerGroupKey
    {
        private readonly Guid sourceObjectGuid;
        private readonly Guid animationGuid;

        public AnimationGroupKey(Guid sourceObjectGuid, Guid animationGuid)
        {
            this.sourceObjectGuid = sourceObjectGuid;
            this.animationGuid = animationGuid;
        }

        public bool Equals(ITriggerGroupKey other)
        {
            // A null argument or a key of any other implementation fails the cast and compares
            // unequal.
            var key = other as AnimationGroupKey;

            if (key == null)
                return false;
            return sourceObjectGuid.Equals(key.sourceObjectGuid) && animationGuid.Equals(key.animationGuid);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Subclasses never compare equal to this class, even with matching GUIDs.
            if (obj.GetType() != GetType()) return false;
            return Equals((AnimationGroupKey) obj);
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so this computes (source hash * 397) ^
            // animation hash, and swapping the two GUIDs usually changes the result.
            return sourceObjectGuid.GetHashCode() * 397 ^ animationGuid.GetHashCode();
        }
    }
}
