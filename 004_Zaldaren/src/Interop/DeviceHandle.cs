/*
 * Holds at most one Device and disposes it when it is replaced, cleared or the handle is disposed.
 * Callers read it through Get or op_MemberSelection, and op_LogicalNot reports whether the handle
 * is empty.
 */
using System;
using msclr;
using Zaldaren.Replay.Platform;

namespace Interop
{
	internal class DeviceHandle : IDisposable
	{
		private Device _ptr;

		public DeviceHandle()
		{
			_ptr = null;
		}

		public Device Get()
		{
			return _ptr;
		}

		public Device op_MemberSelection()
		{
			return _ptr;
		}

		public void reset(Device _new_ptr)
		{
			Device current = _ptr;
			// Resetting to the instance already held does nothing, so the device is not disposed
			// while it is still in use.
			if (current != _new_ptr)
			{
				if (current != null)
					((IDisposable)current).Dispose();

				_ptr = _new_ptr;
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				Device current = _ptr;
				if (current != null)
					((IDisposable)current).Dispose();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public DeviceHandle(Device _ptr)
		{
			this._ptr = _ptr;
		}

		public string op_Implicit()
		{
			return _ptr != null ? _detail_class._safe_true : _detail_class._safe_false;
		}

		public bool op_LogicalNot()
		{
			return _ptr == null;
		}

		public void reset()
		{
			Device current = _ptr;
			if (current != null)
			{
				((IDisposable)current).Dispose();
				_ptr = null;
			}
		}
	}
}
