/*
 * Holds one RenderableMedia object and manages its lifetime like a scoped pointer. reset swaps in
 * a new object and disposes the old one when it implements IDisposable. release hands the object
 * back without disposing it and leaves the handle empty. Dispose disposes whatever is still held.
 * Get and op_MemberSelection only read the reference and do not change ownership.
 */
using System;
using msclr;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Zaldaren.Replay.Platform;

namespace Interop
{
	internal class RenderableMediaHandle : IDisposable
	{
		private RenderableMedia ptr;

		public RenderableMediaHandle(RenderableMedia _ptr)
		{
			this.ptr = _ptr;
		}

		public RenderableMediaHandle()
		{
			this.ptr = null;
		}

		public RenderableMedia Get()
		{
			return this.ptr;
		}

		[SpecialName]
		public RenderableMedia op_MemberSelection()
		{
			return this.ptr;
		}

		[SpecialName]
		public string op_Implicit()
		{
			// Returns one of two marker values, chosen by whether an object is currently held, so
			// callers can test the handle for truth.
			return (this.ptr != null ? _detail_class._safe_true : _detail_class._safe_false);
		}

		public void reset(RenderableMedia _new_ptr)
		{
			// Resetting to the object already held is skipped, so the handle does not dispose the
			// object it is about to keep.
			if (this.ptr != _new_ptr)
			{
				if (this.ptr != null)
				{
					IDisposable disposable = this.ptr as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}
				// The new object is stored only after the old one has been disposed, so a null
				// argument simply empties the handle.
				this.ptr = _new_ptr;
			}
		}

		/// <summary>
		/// Ownership passes to the caller: the handle forgets the object, so a later reset or
		/// Dispose will not touch it.
		/// </summary>
		public RenderableMedia release()
		{
			RenderableMedia result = this.ptr;
			this.ptr = null;
			return result;
		}

		private void DisposeMedia()
		{
			if (this.ptr != null)
			{
				IDisposable disposable = this.ptr as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}

		/// <summary>
		/// U1 marshals the bool as a single byte for native callers.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		private bool HasMedia()
		{
			return this.ptr != null;
		}

		/// <summary>
		/// Held media is disposed only on the disposing path and only when it implements
		/// IDisposable; a finalizer call with false does nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.ptr != null)
				{
					IDisposable disposable = this.ptr as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}


}
