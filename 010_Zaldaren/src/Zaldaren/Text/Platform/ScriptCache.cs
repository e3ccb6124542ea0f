/*
 * Holds a Uniscribe font cache handle that starts at zero. It is exposed by reference for
 * Uniscribe calls and freed on dispose.
 */
using System;

namespace Zaldaren.Text.Platform
{
    internal sealed class ScriptCache : IDisposable
    {
        private IntPtr cache = IntPtr.Zero;

        internal ref IntPtr Cache
        {
            get { return ref cache; }
        }

        public void Dispose()
        {
            NativeMethods.ScriptFreeCache(ref cache);
        }
    }
}
