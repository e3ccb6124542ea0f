/*
 * A transition screen that owns a wipe resource; disposal releases the base first, and the finally
 * block still disposes the wipe resource if that throws.
 */
using System.Runtime.InteropServices;

namespace Zaldaren.Replay.Platform
{
	class DissolveScreen : TransitionScreen
	{
		readonly global::WipeResource wipeResource;

		public void ResetDissolve()
		{
		}

		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					base.Dispose(true);
				}
				finally
				{
					this.wipeResource.Dispose();
				}
			}
			else
				base.Dispose(false);
		}
	}
}
