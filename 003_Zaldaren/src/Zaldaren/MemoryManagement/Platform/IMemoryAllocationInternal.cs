using System;


namespace Zaldaren.MemoryManagement.Platform
{
	internal interface IMemoryAllocationInternal
	{
		/// <summary>
		/// A reference to managed or unmanaged object that owns this memory allocation.
		/// 
		/// May be null.
		/// </summary>
		WeakReference OwnerReference { get; set; }
		/// <summary>
		/// Read-only allocation details; the owner reference above may be null.
		/// </summary>
		string AllocationStack { get; }
		uint Size { get; }
	}
}
