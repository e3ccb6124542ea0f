/*
 * Provides a group key for key-press triggers. Two keys are equal when both the Keys value and the
 * source object Guid match.
 */
using System;
using WinForms = System.Windows.Forms;
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class KeyPressedTriggerGroupKey : ITriggerGroupKey, IEquatable<ITriggerGroupKey>
{
    private readonly WinForms.Keys keys;
    private readonly Guid sourceObjectGuid;

    public KeyPressedTriggerGroupKey(WinForms.Keys keys, Guid sourceObjectGuid)
    {
        this.keys = keys;
        this.sourceObjectGuid = sourceObjectGuid;
    }

    public bool Equals(ITriggerGroupKey other)
    {
        return other is KeyPressedTriggerGroupKey otherKey && keys == otherKey.keys &&
               Equals(otherKey.sourceObjectGuid, this.sourceObjectGuid);
    }

    /// <summary>
    /// Requires the exact same runtime type, then defers to the typed comparison of keys and Guid.
    /// </summary>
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

        return obj.GetType() == GetType() && Equals((KeyPressedTriggerGroupKey)obj);
    }

    /// <summary>
    /// Only the keys are hashed, so keys differing only by Guid share a hash but still compare
    /// unequal.
    /// </summary>
    public override int GetHashCode()
    {
        unchecked
        {
            var hashCode = keys.GetHashCode();
            return hashCode;
        }
    }
}
