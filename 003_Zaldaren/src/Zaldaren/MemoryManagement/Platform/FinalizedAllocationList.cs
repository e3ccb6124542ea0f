using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Zaldaren.MemoryManagement.Platform
{
    /// <summary>
    /// Contains a global, look-aside list of allocations that were finalized without being explicitly disposed.
    /// </summary>
    /// 
    /// <remarks>
    /// Allocations are disposed through a call to <see cref="MemoryAllocation.Dispose()"/> or are
    /// collected during garbage collection, triggered by the GC finalizer thread.
    /// 
    /// Allocations that are collected by the GC have no owner object to track back to, they are items
    /// that were inadvertently allocated and not disposed by the client.
    /// 
    /// These are the allocations we're interested in tracking, because the client forgot to
    /// manually dispose them.
    /// 
    /// When an allocation object gets finalized by garbage collection, the instance is added to this
    /// unbounded <see cref="ConcurrentBag{T}"/> concurrent collection, so we can trace back to the
    /// memory allocation representing an entry in the collection, and get its original allocation stack.
    /// </remarks>
    internal static class FinalizedAllocationList
    {
        /// <summary>
        /// The bag is never cleared or trimmed, so it grows by one entry for every allocation
        /// finalized while tracking is on, and entries stay until the process ends.
        /// </summary>
        private static readonly ConcurrentBag<IMemoryAllocationInternal> allocationsList =
            new ConcurrentBag<IMemoryAllocationInternal>();

        /// <summary>
        /// Called by <see cref="MemoryAllocation.Disposing"/> to save the memory allocation object info that is being finalized.
        /// </summary>
        /// <param name="allocation"> The memory allocation object being finalized through GC. </param>
        public static void SaveItemToList(IMemoryAllocationInternal allocation)
        {
            // ConcurrentBag.Add is thread-safe, so the finalizer thread can record entries while
            // other threads read the bag, with no extra lock.
            allocationsList.Add(allocation);
        }

        /// <summary>
        /// Exposes a collection view of the entire list.
        /// </summary>
        /// <returns> Returns all items finalized. </returns>
        public static IEnumerable<IMemoryAllocationInternal> GetFinalizedMemoryAllocations()
        {
            // Returns the live bag, not a copy. Enumerating it works on a snapshot, so entries
            // added during a leak scan are not seen by that scan.
            return allocationsList;
        }
    }
}
