/*
 * Groups state-change triggers by a key. Two keys match only when they name the same state, list
 * the same source object Guids in the same order, and carry the same include and are-not wizard
 * options. The Guid sequence is stored as passed in and enumerated on every Equals and GetHashCode
 * call, so a deferred query is re-run each time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class StateChangeGroupKey : ITriggerGroupKey, IEquatable<ITriggerGroupKey>
    {
        private readonly IEnumerable<Guid> sourceObjectGuids;
        private readonly string stateName;
        private readonly Zaldaren.Design.Triggers.UI.TriggerWizardInclude stateInclude;
        private readonly Zaldaren.Design.Triggers.UI.TriggerWizardAreNot statesAreNot;

        public StateChangeGroupKey(string stateName, IEnumerable<Guid> sourceObjectGuids, Zaldaren.Design.Triggers.UI.TriggerWizardInclude stateInclude, Zaldaren.Design.Triggers.UI.TriggerWizardAreNot statesAreNot)
        {
            this.sourceObjectGuids = sourceObjectGuids;
            this.stateName = stateName;
            this.stateInclude = stateInclude;
            this.statesAreNot = statesAreNot;
        }

        public bool Equals(ITriggerGroupKey other)
        {
            // A null argument or any other ITriggerGroupKey implementation yields false.
            var otherStateGroupKey = other as StateChangeGroupKey;
            if (otherStateGroupKey == null)
            {
                return false;
            }

            // SequenceEqual is order-sensitive, so sources [A, B] and [B, A] give different keys.
            bool sequncesEqual = sourceObjectGuids.SequenceEqual(otherStateGroupKey.sourceObjectGuids);
            bool statesEqual = stateName == otherStateGroupKey.stateName;
            bool includeEqual = stateInclude == otherStateGroupKey.stateInclude;
            bool notsEqual = statesAreNot == otherStateGroupKey.statesAreNot;

            return sequncesEqual && statesEqual && includeEqual && notsEqual;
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
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            return Equals((StateChangeGroupKey)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Starts from 0 when there is no state name, then folds in each field by
                // multiplying by 397 and xoring, wrapping on overflow inside unchecked; Guids are
                // folded in order, matching the order-sensitive equality.
                int hash = stateName != null ? stateName.GetHashCode() : 0;
                hash = (hash * 397) ^ stateInclude.GetHashCode();
                hash = (hash * 397) ^ statesAreNot.GetHashCode();
                foreach (Guid guid in sourceObjectGuids)
                {
                    hash = (hash * 397) ^ guid.GetHashCode();
                }
                return hash;
            }
        }
    }
}
