using System;

namespace Zaldaren.Runtime.Remoting.MemoryMapping
{
  /// <summary>
  /// Interface defining simple unmanaged memory resource
  /// </summary>
  public interface IUnmanagedMemory
  {
    /// <summary>
    /// Gets the base address of memory block.
    /// </summary>
    /// <value>The base address.</value>
    nint BaseAddress { get; }

    /// <summary>
    /// Gets the size of memory.
    /// </summary>
    /// <value>The size of memory.</value>
    [CLSCompliant(false)]
    uint Length { get; }

    /// <summary>
    /// Gets a value indicating whether [memory can be written].
    /// </summary>
    /// <value><c>true</c> if [memory can be written]; otherwise, <c>false</c>.</value>
    bool CanWrite { get; }
  }
}
