/*
 * Allocation flags plus a disposable allocator whose overloads add an allocation type and then an
 * owner.
 */
using System;

namespace Zaldaren.MemoryManagement.Platform
{
    /// <summary>
    /// These are [Flags] values that combine bitwise; Default is zero, so it means no flag is set.
    /// </summary>
    [Flags]
    public enum AllocationType
    {
        Default = 0x0,
        Contiguous = 0x1
    }

    public interface IMemoryManager: IDisposable
    {
        MemoryAllocation AllocateMemory(int size);

        MemoryAllocation AllocateMemory(int size, AllocationType allocationType);

        MemoryAllocation AllocateMemory(int size, AllocationType allocationType, object owner);
    }
}
