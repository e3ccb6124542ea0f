/*
 * Owns at most one IRenderable. reset swaps in a new renderable and disposes the old one, and
 * disposing the handle disposes whatever it still holds.
 */
using System;
using msclr;
using Zaldaren.Replay.Platform;

namespace Interop
{
	internal class RenderableHandle : IDisposable
	{
		private IRenderable _ptr;

		public IRenderable op_MemberSelection()
		{
			return _ptr;
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				IRenderable current = _ptr;
				if (current != null)
					current.Dispose();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public RenderableHandle(IRenderable _ptr)
		{
			this._ptr = _ptr;
		}

		public RenderableHandle()
		{
			_ptr = null;
		}

		public IRenderable Get()
		{
			return _ptr;
		}

		public string op_Implicit()
		{
			return _ptr != null ? _detail_class._safe_true : _detail_class._safe_false;
		}

		/// <summary>
		/// Same as reset(null): disposes any held renderable and leaves the handle empty.
		/// </summary>
		public void reset()
		{
			reset(null);
		}

		public void reset(IRenderable _new_ptr)
		{
			IRenderable current = _ptr;
			// Skipping an unchanged instance keeps a reset to the same object from disposing it.
			if (current != _new_ptr)
			{
				if (current != null)
					current.Dispose();

				_ptr = _new_ptr;
			}
		}
	}
}
