/*
 * Declares a disposable memory manager contract. Allocations take an int or uint size, optional
 * AllocationType flags and an optional owner object, and return a MemoryAllocation. The manager
 * can also report usage statistics.
 */
using System;

namespace Zaldaren.MemoryManagement.Platform
{
[Flags]
public enum AllocationType
{
	Default = 0,
	/// <summary>
	/// The values are flags, so they can be combined; Default (zero) sets none.
	/// </summary>
	Contiguous = 1,
}

public interface IMemoryManager : IDisposable
{
	MemoryAllocation AllocateMemory(uint size, AllocationType allocationCharacteristics, object owner);
	MemoryAllocation AllocateMemory(uint size, AllocationType allocationCharacteristics);
	MemoryAllocation AllocateMemory(uint size, object owner);
	MemoryAllocation AllocateMemory(uint size);

	MemoryAllocation AllocateMemory(int size, AllocationType allocationCharacteristics, object owner);
	MemoryAllocation AllocateMemory(int size, AllocationType allocationCharacteristics);
	MemoryAllocation AllocateMemory(int size, object owner);
	MemoryAllocation AllocateMemory(int size);

	IMemoryManagerStatistics GetMemoryUsageStatistics();
}
}
