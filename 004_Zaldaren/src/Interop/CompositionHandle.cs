/*
 * Owns an IComposition and disposes it, if one is set, when the handle is disposed. Get and
 * op_MemberSelection both return that same reference without giving up ownership.
 */
using System;
using Zaldaren.Replay.Platform;

namespace Interop
{
	internal class CompositionHandle : IDisposable
	{
		private IComposition _ptr;

		public CompositionHandle(IComposition _ptr)
		{
			this._ptr = _ptr;
		}

		public IComposition op_MemberSelection()
		{
			return _ptr;
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				IComposition current = _ptr;
				if (current != null)
					current.Dispose();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public IComposition Get()
		{
			return _ptr;
		}
	}
}
