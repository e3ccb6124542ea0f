/*
 * Builds a string key from a trigger's action and its action-specific settings, so that triggers
 * that would do the same thing compare and hash equal and can be grouped. The constructor picks
 * the fields by action type and hands variable adjustments to GetAdjustVarGroupKey. Both Equals
 * overloads and GetHashCode look only at that string.
 */
using System;
using Zaldaren.Design.Triggers;
using Action = Zaldaren.Design.Triggers.Action;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal class TriggerActionGroupKey : ITriggerGroupKey
    {
        private readonly string key;

        public TriggerActionGroupKey(ITrigger trigger)
        {
            // A fresh Guid gives each custom-action trigger a key no other trigger shares, so it
            // lands in a group of its own.
            if (trigger.Action == Action.ExecuteCustomAction)
            {
                key = Guid.NewGuid().ToString();
                return;
            }

            if (trigger.Action == Action.Email)
            {
                key = $"{trigger.Action}{trigger.Email}";
                return;
            }

            if (trigger.Action == Action.Website)
            {
                key = $"{trigger.Action}{trigger.Open}";
                return;
            }

            if (trigger.Action == Action.AdjustVariable)
            {
                key = GetAdjustVarGroupKey(trigger);
                return;
            }

            if (trigger.Action == Action.SetShapeState)
            {
                key = $"{trigger.Action}{trigger.SetShapeStateName}";
                return;
            }

            if (trigger.Action == Action.PlayMotionPath)
            {
                key = $"{trigger.Action}{trigger.MotionPathGuid}";
                return;
            }

            // Storyline actions also add the custom action name, while every other action keys on
            // its name alone, so all such triggers with the same action share one group.
            key = trigger.Action == Action.ExecuteStorylineAction ? $"{trigger.Action}{trigger.CustomActionName}" : trigger.Action.ToString();
        }

        public bool Equals(ITriggerGroupKey other)
        {
            // Any other key type casts to null and compares unequal, so an action key never equals
            // an event key.
            TriggerActionGroupKey b = other as TriggerActionGroupKey;
            if (b == null)
            {
                return false;
            }

            return string.Equals(key, b.key);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((TriggerActionGroupKey) obj);
        }

        public override int GetHashCode()
        {
            return (key != null ? key.GetHashCode() : 0);
        }

        private string GetAdjustVarGroupKey(ITrigger trigger)
        {
            // When UseVariable1 is set, only Variable1Guid counts and the value settings below are
            // ignored.
            if (trigger.UseVariable1)
            {
                return $"{trigger.Action}{trigger.Variable1Guid}";
            }

            IVariable variable = trigger.GetVariable(trigger.VariableGuid);
            // A variable that cannot be found falls back to one fixed key shared by all such
            // triggers.
            if (variable == null)
            {
                return $"{trigger.Action}{Guid.Empty}";
            }

            switch (variable.VariableDataType)
            {
                case VariableDataType.Bool:
                    return $"{trigger.Action}{trigger.BoolValue}";
                case VariableDataType.String:
                    return $"{trigger.Action}{trigger.StringValue}";
                case VariableDataType.Number:
                    // Numeric adjustments need both operator and value to match, so the same
                    // operator with 5 and 5 groups, but 5 and 10 do not.
                    return $"{trigger.Action}{trigger.VariableOperator}{trigger.DoubleValue}";
                default:
                    // Any data type other than the three above throws.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
