using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Zaldaren.Replay.Platform;

namespace Interop {

	/// <summary>
	/// Owns a <see cref="RenderableBlend"/> and disposes it when disposed itself.
	/// </summary>
	internal class OwnedBlendHandle : IDisposable
	{
		private RenderableBlend blend;

		public OwnedBlendHandle (RenderableBlend _ptr) {
			blend = _ptr;
		}

		/// <summary>
		/// Returns the owned instance without giving up ownership.
		/// </summary>
		[SpecialName]
		public RenderableBlend op_MemberSelection () {
			return blend;
		}

		/// <summary>
		/// Gives up ownership and returns the instance without disposing it.
		/// </summary>
		public RenderableBlend release () {
			RenderableBlend owned = blend;
			// Clearing the field means a later Dispose finds null and skips the instance, so the
			// caller now owns it and must dispose it.
			blend = null;
			return owned;
		}

		/// <summary>
		/// Releases the owned instance when <paramref name="disposing"/> is true.
		/// </summary>
		protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing) {
				if (blend != null) {
					// The cast is implicit, so RenderableBlend must implement IDisposable.
					IDisposable owned = blend;
					if (owned != null) {
						owned.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Releases resources used by the object.
		/// </summary>
		public void Dispose ()
		{
			Dispose(true);
			// No finalizer is declared here, so this only matters for subclasses that add one.
			GC.SuppressFinalize(this);
		}
	}
}
