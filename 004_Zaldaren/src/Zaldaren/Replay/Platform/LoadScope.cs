/*
 * Calls Load on the given loadable when the scope is created and Unload when it is disposed, so a
 * using block brackets the loaded period.
 */
using System;

namespace Zaldaren.Replay.Platform
{
	class LoadScope<T> : IDisposable where T : ILoadable
	{
		private T loadable;
		public T Loadable { get { return loadable; } }
		
		public LoadScope(T b)
		{
			loadable = b;

			if (b != null)
				b.Load();
		}

		private void Unload()
		{
			if (loadable != null)
			{
				loadable.Unload();
				// Clearing the field makes a repeated Dispose skip Unload.
				loadable = default(T);
			}
		}
		protected virtual void Dispose(Boolean b)
		{
			if (b)
				Unload();
		}

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		#endregion
	}
}
