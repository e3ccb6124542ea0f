using System;

namespace Zaldaren.IO;

public static partial class ScratchFile
{
    [ThreadStatic]
    private static byte[]? _scratchBytes;

    /// <summary>
    /// A copy buffer for the current thread. Callers use it and hand nothing back, so it must not
    /// be held across a call that may use it too.
    /// </summary>
    public static byte[] ScratchBytes => _scratchBytes ??= new byte[81920];
}
