using System;

namespace Zaldaren.MemoryManagement.Platform
{
    /// <summary>
    /// Defines a .NET wrapper for unmanaged (native) HRESULT error codes.
    /// </summary>
    [Serializable]
    public sealed class MemoryManagerException : Exception
    {
        public MemoryManagerException(string message, int hr) : base(message)
        {
            // HResult carries the native error code so callers can tell native failures apart.
            this.HResult = hr;
        }

        public MemoryManagerException(string message) : base(message)
        {
        }
    }
}
