/*
 * Identifies a group of key-press triggers by the pressed key combination together with the guid
 * of the source object, so triggers that share both fall into one group.
 */
using System;
using System.Windows.Forms;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class KeyPressedTriggerGroupKey : ITriggerGroupKey, IEquatable<ITriggerGroupKey>
    {
        private readonly Keys keys;
        private readonly Guid sourceObjectGuid;

        public KeyPressedTriggerGroupKey(Keys keys, Guid sourceObjectGuid)
        {
            this.keys = keys;
            this.sourceObjectGuid = sourceObjectGuid;
        }

        public bool Equals(ITriggerGroupKey other)
        {
            KeyPressedTriggerGroupKey keyPressedTriggerGroupKey = other as KeyPressedTriggerGroupKey;

            // If other is null or another key type, the cast gives null, so the keys are compared
            // with null and the result is false; the guids must also match.
            return ((Keys?)keyPressedTriggerGroupKey?.keys ?? default(Keys?)) == keys && sourceObjectGuid.Equals(keyPressedTriggerGroupKey?.sourceObjectGuid);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;

            return Equals((KeyPressedTriggerGroupKey) obj);
        }

        public override int GetHashCode()
        {
            // Hashes only the keys, so equal keys always get equal hashes; keys that differ only
            // by guid share a hash and are told apart by Equals.
            return keys.GetHashCode();
        }
    }
}
