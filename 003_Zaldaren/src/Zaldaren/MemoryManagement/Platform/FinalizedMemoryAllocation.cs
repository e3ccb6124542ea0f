using System;

namespace Zaldaren.MemoryManagement.Platform
{
    /// <summary>
    /// Holds the information of a memory allocation that was finalized without being explicitly disposed.
    /// </summary>
    internal sealed class FinalizedMemoryAllocation : IMemoryAllocationInternal
    {
        private uint allocationSize;
        private string allocationStack;
        /// <summary>
        /// Weak, so a leak record never keeps its owner object alive.
        /// </summary>
        private WeakReference ownerReference;

        /// <summary>
        /// The stack trace that was captured when the allocation was made.
        /// </summary>
        public string AllocationStack
        {
            get => allocationStack;
        }

        /// <summary>
        /// The size (in bytes) of the allocation.
        /// </summary>
        public uint Size
        {
            get => allocationSize;
        }

        /// <summary>
        /// The owner for tracking memory leaks.
        /// </summary>
        public WeakReference OwnerReference
        {
            get => ownerReference;
            set => ownerReference = value;
        }

        /// <summary>
        /// Holds only copied values and the weak owner, never the native block, so the record stays
        /// usable after that block is freed.
        /// </summary>
        internal FinalizedMemoryAllocation(string stack, uint size, WeakReference owner)
        {
            allocationSize = size;
            allocationStack = stack;
            ownerReference = owner;
        }
    }
}
