/*
 * An empty disposable base class: the public Dispose calls the virtual Dispose(true) for
 * subclasses to override.
 */
namespace Zaldaren.Replay.Platform
{
	using System;

	internal class ScreenBase : IDisposable
    {
		private void InitializeComponent()
		{
		}

		public ScreenBase()
		{
		}

        protected virtual void Dispose(bool disposing)
		{
		}

		public void Dispose()
		{
			this.Dispose(true);
            // Stops any finalizer from running, since Dispose(true) has already released
            // everything.
            GC.SuppressFinalize(this);
		}
	}
}
