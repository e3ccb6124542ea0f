namespace Zaldaren.Text.Platform
{
	using System;

	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.InteropServices;
	using System.Threading;

	/// <summary>
	/// Base for objects held by several owners. The count starts at zero, and reaching zero through
	/// AdjustReferenceCount releases the object.
	/// </summary>
	public abstract class ReferenceCounted : IReferenceCounted, IDisposable
	{
		public virtual void AdjustReferenceCount(
			int delta)
		{
			if(0 != delta)
			{
				int currentReferenceCount;
				int currentReferenceCountPlusDelta;
				do
				{
					currentReferenceCount = this.referenceCount;
					currentReferenceCountPlusDelta = currentReferenceCount + delta;
				} while(Interlocked.CompareExchange(ref this.referenceCount, currentReferenceCountPlusDelta, currentReferenceCount) != currentReferenceCount);

				// Only the one call that moves the count to exactly zero deallocates, whether the
				// delta was negative or positive.
				if(0 == currentReferenceCountPlusDelta)
				{
					this.Deallocate();
				}
			}
		}

		public virtual bool IsReferenced
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return 0 < this.referenceCount;
			}
		}

		public virtual bool IsShared
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return 1 < this.referenceCount;
			}
		}

		public virtual bool IsDisposed
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				// Disposal stores a sentinel value in the count, so this test needs no separate
				// field.
				return this.referenceCount == DisposedFlag;
			}
		}

		protected ReferenceCounted()
		{
			// We want to start with a referece count of zero so that
			// it's easy and robust to use with COM interop. The subtle 
			// behavior that you need to understand wihth COM interop is that
			// when you expose an interface, the COM framework will increment 
			// your reference count and just before you return the interface 
			// to your caller, it will decrement your reference count 
			// (if you want more information about this see Inside COM)
			// therefore if you start with a reference count
			// initialized to zero, you end up in a situation like this
			//
			// new (ref count == 0)
			// expose (ref count == 1)
			// give to caller (ref count == 0)
			//
			// if you start with the ref count set to one,
			// you end up in a situation like this where your ref count is left
			// to float independantly of the GC or any live references to your object
			//
			// 
			// new (ref count == 1)
			// expose (ref count == 2)
			// give to caller (ref count == 1)

			this.referenceCount = 0;
		}

		void MarkDisposed()
		{
			// The sentinel replaces the count only when it is zero, so disposing a
			// still-referenced object leaves its count unchanged.
			Interlocked.CompareExchange(
				ref referenceCount,
				DisposedFlag,
				0);
		}

		/// <summary>
		/// Releasing through Dispose sets the disposed sentinel, because the count is zero at this
		/// point.
		/// </summary>
		protected virtual void Deallocate()
		{
			((IDisposable)this).Dispose();
		}

		protected virtual void Dispose(
			[MarshalAs(UnmanagedType.U1)]bool disposing)
		{
			if(disposing)
			{
				this.MarkDisposed();
			}
		}

		public virtual void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		[SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields",
			Justification = "False Positive")]
		static int DisposedFlag = unchecked((int)0xDEADBEEF);

		int referenceCount;

	}
}
