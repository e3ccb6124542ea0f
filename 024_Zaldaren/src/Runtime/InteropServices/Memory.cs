using System;

namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>Copies raw memory, as records of a metafile are read into structures.</summary>
    public static class Memory
    {
        public static unsafe void Copy(void* source, void* destination, int byteCount)
        {
            Buffer.MemoryCopy(source, destination, byteCount, byteCount);
        }
    }
}
