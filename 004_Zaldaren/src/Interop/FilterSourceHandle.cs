/*
 * Wraps an IFilterSource so that disposing the handle also disposes the source, if one is set.
 * op_MemberSelection exposes the source without giving up ownership.
 */
using System;
using Zaldaren.Replay.Platform;

namespace Interop
{
	internal class FilterSourceHandle : IDisposable
	{
		private IFilterSource _ptr;

		public FilterSourceHandle(IFilterSource _ptr)
		{
			this._ptr = _ptr;
		}

		public IFilterSource op_MemberSelection()
		{
			return _ptr;
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				IFilterSource current = _ptr;
				if (current != null)
					current.Dispose();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
