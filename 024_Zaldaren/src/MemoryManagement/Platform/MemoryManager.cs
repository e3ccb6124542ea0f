/*
 * Implements IMemoryManager, where each overload returns a new MemoryAllocation built from the
 * requested size.
 */
using Microsoft.Extensions.Logging;

namespace Zaldaren.MemoryManagement.Platform;

internal sealed class MemoryManager : IMemoryManager
{
    public MemoryManager(ILogger logger)
    {
    }

    public void Dispose()
    {
    }

    /// <summary>
    /// The uint overloads pass the size straight through; they sit alongside the int overloads that
    /// the interface requires.
    /// </summary>
    public MemoryAllocation AllocateMemory(uint size, AllocationType allocationCharacteristics, object owner)
    {
        return new MemoryAllocation(size);
    }

    public MemoryAllocation AllocateMemory(uint size, AllocationType allocationCharacteristics)
    {
        return new MemoryAllocation(size);
    }

    public MemoryAllocation AllocateMemory(uint size, object owner)
    {
        return new MemoryAllocation(size);
    }

    public MemoryAllocation AllocateMemory(uint size)
    {
        return new MemoryAllocation(size);
    }

    /// <summary>
    /// Under the default unchecked context, the cast maps a negative int size such as -1 to
    /// 4294967295 instead of failing.
    /// </summary>
    public MemoryAllocation AllocateMemory(int size, AllocationType allocationCharacteristics, object owner)
    {
        return new MemoryAllocation((uint)size);
    }

    public MemoryAllocation AllocateMemory(int size, AllocationType allocationCharacteristics)
    {
        return new MemoryAllocation((uint)size);
    }

    public MemoryAllocation AllocateMemory(int size, object owner)
    {
        return new MemoryAllocation((uint)size);
    }

    public MemoryAllocation AllocateMemory(int size)
    {
        return new MemoryAllocation((uint)size);
    }
}
