/*
 * Builds the equality key that groups animation triggers. Two keys match only when both are
 * AnimationGroupKey instances that hold the very same trigger event object (compared by reference)
 * and equal source-object and animation Guids.
 */
using System;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal class AnimationGroupKey : ITriggerGroupKey, IEquatable<ITriggerGroupKey>
    {
        private readonly Zaldaren.Design.Triggers.TriggerEvent triggerEvent;
        private readonly Guid sourceObjectGuid;
        private readonly Guid animationGuid;

        public AnimationGroupKey(
            Zaldaren.Design.Triggers.TriggerEvent triggerEvent,
            Guid sourceObjectGuid,
            Guid animationGuid)
        {
            this.triggerEvent = triggerEvent;
            this.sourceObjectGuid = sourceObjectGuid;
            this.animationGuid = animationGuid;
        }

        public bool Equals(ITriggerGroupKey other)
        {
            var key = other as AnimationGroupKey;
            return key != null
                && ReferenceEquals(triggerEvent, key.triggerEvent)
                && sourceObjectGuid.Equals(key.sourceObjectGuid)
                && animationGuid.Equals(key.animationGuid);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact same runtime type, so an instance of a derived class never equals
            // a base-class instance.
            if (obj.GetType() != GetType()) return false;
            return Equals((ITriggerGroupKey)(AnimationGroupKey)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Leaves out the trigger event, which still holds for equality: keys that are
                // equal always share both Guids and so hash alike.
                return (sourceObjectGuid.GetHashCode() * 397) ^ animationGuid.GetHashCode();
            }
        }
    }
}
