using System;

namespace Zaldaren.Runtime.Remoting.MemoryMapping
{
  /// <summary>
  /// Unmanaged memory block that its user releases by disposing it.
  /// </summary>
  public interface IUnmanagedMemoryResource : IUnmanagedMemory, IDisposable
  {
  }
}
