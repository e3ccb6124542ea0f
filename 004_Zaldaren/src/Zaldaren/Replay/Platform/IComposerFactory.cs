/*
 * Creates a composer bound to the native window identified by the given handle.
 */
using System;

namespace Zaldaren.Replay.Platform
{
	public interface IComposerFactory
	{
		IComposer Create(IntPtr windowHandle);
	}
}
