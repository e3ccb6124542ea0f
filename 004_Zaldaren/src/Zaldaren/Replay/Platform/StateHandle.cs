/*
 * Holds one counted reference to a Composition.State. Taking a state adds one to its count and
 * releasing or replacing it subtracts one, so several handles can share a state.
 */
using System;

namespace Zaldaren.Replay.Platform
{
	internal partial class StateHandle : IDisposable
	{
		public StateHandle(Composition.State value)
		{
			Reset(value);
		}

		private void Release()
		{
			if (!ReferenceEquals(state, null))
			{
				state.AdjustReferenceCount(-1);
				state = null;
			}
		}

		public void Reset()
		{
			if (!ReferenceEquals(state, null))
			{
				state.AdjustReferenceCount(-1);
				state = null;
			}
		}

		public void Reset(Composition.State newValue)
		{
			// Assigning the state already held changes no counts. Otherwise the new state gains
			// its reference before the old one loses its reference.
			if (!ReferenceEquals(state, newValue))
			{
				if (newValue != null)
					newValue.AdjustReferenceCount(1);

				if (state != null)
					state.AdjustReferenceCount(-1);

				state = newValue;
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
				Release();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public StateHandle()
		{
		}

		public StateHandle op_Assign(Composition.State newValue)
		{
			Reset(newValue);
			return this;
		}

		public Composition.State Get()
		{
			return state;
		}

		public static Composition.State op_MemberSelection(StateHandle reference)
		{
			return reference.state;
		}

		/// <summary>
		/// Both accessors return the held state without changing its count.
		/// </summary>
		public static implicit operator Composition.State(StateHandle reference)
		{
			return reference.state;
		}
	}
}
