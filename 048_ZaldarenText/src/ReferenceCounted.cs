using System.Threading;
using Zaldaren.Text;
using Zaldaren.Runtime.Serialization;

// ReSharper disable once CheckNamespace
namespace Zaldaren.Text
{
	/// <summary>Provides a simple implementation of a reference counting for <see cref="IReferenceCounted"/>.</summary>
	/// <remarks>This class is not thread-safe.</remarks>
	public class ReferenceCounted: IReferenceCounted
	{
		/// <summary>Flag that is used to mark an object as disposed.</summary>
		private const int DisposedFlag = unchecked((int) 0xDEADBEEF);

		/// <summary>The current number of references.</summary>
		[SerializationTestIgnore]
		private int referenceCount;

		/// <summary>
		/// Returns <c>true</c> if there is at least one reference held.
		/// </summary>
		public bool IsReferenced => referenceCount > 0;

		/// <summary>
		/// Returns <c>true</c> if there the reference count is greater than 1.
		/// </summary>
		public bool IsShared => referenceCount > 1;
		
		/// <summary>Returns <c>true</c> if this object has been disposed.</summary>
		public bool IsDisposed => referenceCount == DisposedFlag;

		/// <summary>Initializes a new instance of the <see cref="ReferenceCounted"/> class.</summary>
		public ReferenceCounted()
		{
			// A new object holds no references and is not marked disposed.
			referenceCount = 0;
		}

		/// <summary>Adjust the reference count of this object. Will dispose of this object if the reference count reaches 0.</summary>
		/// <param name="delta">The change to adjust the reference count by.</param>
		public virtual void AdjustReferenceCount(int delta)
		{
			// A zero change is skipped so it can never trigger Dispose on an unreferenced object.
			if(delta == 0)
				return;

			int oldValue;
			int newValue;
			// Retry until no other thread changed the count between the read and the swap.
			do
			{
				// Just copying 'referenceCount' to a local seems easier than doing a Interlocked.CompareExchange, but this is required
				// because we don't know when 'referenceCount' will be placed in a register.
				oldValue = referenceCount;
				newValue = oldValue + delta;
			} while(Interlocked.CompareExchange(ref referenceCount, newValue, oldValue) != oldValue);

			// Only the call that lands exactly on zero disposes; a negative count never does.
			if(newValue == 0)
				Dispose();
		}

		/// <summary>Clean up and remove the object from the system.</summary>
		public virtual void Dispose()
		{
			// Except under exceptional circumstances, we should never attempt to
			// dispose an already disposed object. Doing so means that we will
			// attempt to release disposed native resources, which might result
			// in serious application errors / corruption later!
			if(IsDisposed)
				// This will popup for eg. repeatedly calling LoseDirect3DResources when there are no resources to lose due to device loss. So
				// this is not a good test.
				return;

			// Set the flag to marked as disposed, when there isn't already someone holding a reference to this object.
			Interlocked.CompareExchange(ref referenceCount, DisposedFlag, 0);
		}
	}
}
