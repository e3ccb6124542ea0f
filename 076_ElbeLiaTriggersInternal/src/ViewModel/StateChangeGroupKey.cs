/*
 * Key that groups state-change triggers by state name, include mode, are/are-not mode and source
 * object Guids.
 */
using Zaldaren.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.Triggers.Internal.ViewModel
{
	internal sealed class StateChangeGroupKey : ITriggerGroupKey
	{
		private readonly IEnumerable<Guid> sourceObjectGuids;
		private readonly string stateName;
		private readonly TriggerWizardInclude stateInclude;
		private readonly TriggerWizardAreNot statesAreNot;

		public StateChangeGroupKey(string stateName, IEnumerable<Guid> sourceObjectGuids,
			TriggerWizardInclude stateInclude, TriggerWizardAreNot statesAreNot)
		{
			this.sourceObjectGuids = sourceObjectGuids;
			this.stateName = stateName;
			this.stateInclude = stateInclude;
			this.statesAreNot = statesAreNot;
		}

		/// <summary>
		/// Source Guids are compared in order with SequenceEqual, so [a, b] and [b, a] are
		/// different keys; a null or different key type gives false.
		/// </summary>
		public bool Equals(ITriggerGroupKey other)
		{
			if (!(other is StateChangeGroupKey that))
			{
				return false;
			}

			return (this.sourceObjectGuids).SequenceEqual(that.sourceObjectGuids) &&
			       this.stateName == that.stateName && this.stateInclude == that.stateInclude &&
			       this.statesAreNot == that.statesAreNot;
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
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

			return Equals((StateChangeGroupKey) obj);
		}

		/// <summary>
		/// Mixes the same four fields in the same order that Equals uses, so equal keys always hash
		/// the same.
		/// </summary>
		public override int GetHashCode()
		{
			int hashCode = this.stateName != null ? this.stateName.GetHashCode() : 0;
			hashCode = (hashCode * 397) ^ this.stateInclude.GetHashCode();
			hashCode = (hashCode * 397) ^ this.statesAreNot.GetHashCode();
			// Folding the Guids in sequence keeps the hash order-dependent, which matches the
			// ordered comparison in Equals.
			hashCode = this.sourceObjectGuids.Aggregate(hashCode, (current, guid) => (current * 397) ^ guid.GetHashCode());
			return hashCode;
		}
	}
}
