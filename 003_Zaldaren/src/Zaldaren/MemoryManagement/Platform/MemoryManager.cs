using System.Linq;
using System;
using Zaldaren.MemoryManagement.Platform.Details;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using Microsoft.Extensions.Logging;

namespace Zaldaren.MemoryManagement.Platform 
{
    /// <summary>
    /// Implements a collection of convenient methods for allocating and deallocating unmanaged memory.
    /// </summary>
    public sealed partial class MemoryManager : IMemoryManager
    {
        /// <summary>
        /// The logger instance which emits the warnings.
        /// </summary>
        private readonly ILogger logger = null;

        /// <summary>
        /// Stores a list of weak references to all allocations for tracking memory leaks.
        /// </summary>
        private List<WeakReference> allocations = null;

        /// <summary>
        /// Locks access to the allocations list.
        /// </summary>
        private readonly object allocationsLock = null;

        /// <summary>
        /// Keeps track of allocations between calls to purge expired allocations.
        /// </summary>
        private int allocationsSinceLastTrackingCleanup;

        /// <summary>
        /// Tracks how many times this memory manager has bee initialized.
        /// </summary>
        private int featureFlagsSetCount;

        /// <summary>
        /// Holds a pointer to the native memory manager.
        /// </summary>
        private unsafe UnmanagedMemoryManagerWrapper* unmanagedMemoryManager = null;

        /// <summary>
        /// Instantiates a new memory manager backed by a native memory manager.
        /// </summary>
        /// 
        /// <param name="logger"> The logger which emits the warnings. </param>
        public unsafe MemoryManager(ILogger logger)
        {
            this.logger = logger;
            allocations = new List<WeakReference>();
            allocationsLock = new object();
            allocationsSinceLastTrackingCleanup = 0;
            featureFlagsSetCount = 0;

            // Raw native memory is obtained first and the native constructor then runs on it. If
            // @new returns null, no constructor runs and the manager pointer stays null.
            UnmanagedMemoryManagerWrapper* ptr = (UnmanagedMemoryManagerWrapper*)NativeMethods.@new(4);
            {
                bool isDeallocationOnExceptionDisabled = false;
                try
                {
                    unmanagedMemoryManager = (ptr != null) ? NativeMethods.UMM_Constructor(ptr) : null;
                    isDeallocationOnExceptionDisabled = true; // if the above succeeds, don't delete!
                }
                finally
                {
                    // Delete the local managed pointer if the constructor throws:
                    if (!isDeallocationOnExceptionDisabled)
                    {
                        // Runs only if the constructor threw, so the raw block is not lost.
                        NativeMethods.delete(ptr, 4);
                    }
                }
            }

            // This will prevent the garbage collector from collecting the object during the above constructor.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Allocates the requested amount of bytes from the MemoryManager.
        /// </summary>
        /// 
        /// <param name="size"> The number of bytes to be allocated.</param>
        /// <param name="allocationCharacteristics"> The characteristics of the memory that is being allocated. </param>
        /// 
        /// <returns> Returns a MemoryAllocation object that holds a native pointer to the allocated memory. </returns>
        public MemoryAllocation AllocateMemory(uint size, AllocationType allocationCharacteristics)
        {
            return AllocateMemory(size, allocationCharacteristics, null);
        }

        public MemoryAllocation AllocateMemory(uint size, object owner)
        {
            return AllocateMemory(size, AllocationType.Default, owner);
        }

        public MemoryAllocation AllocateMemory(uint size)
        {
            return AllocateMemory(size, AllocationType.Default, null);
        }

        public MemoryAllocation AllocateMemory(int size, AllocationType allocationCharacteristics, object owner)
        {
            // Convert.ToUInt32 throws OverflowException for negative sizes instead of wrapping, so
            // -1 fails rather than requesting 4294967295 bytes.
            return AllocateMemory(System.Convert.ToUInt32(size), allocationCharacteristics, owner);
        }

        public MemoryAllocation AllocateMemory(int size, AllocationType allocationCharacteristics)
        {
            return AllocateMemory(System.Convert.ToUInt32(size), allocationCharacteristics, null);
        }

        public MemoryAllocation AllocateMemory(int size, object owner)
        {
            return AllocateMemory(System.Convert.ToUInt32(size), AllocationType.Default, owner);
        }

        public MemoryAllocation AllocateMemory(int size)
        {
            return AllocateMemory(System.Convert.ToUInt32(size), AllocationType.Default, null);
        }

        private void OnDispose()
        {
            // Without tracking there is no leak scan, and tracked allocations are not disposed
            // here.
            if (TrackMemoryAllocationsEnabled == true)
            {
                // Remove any stale allocations that were untracked without explicitly being disposed.
                UntrackExpiredAllocations(true);

                // if `allocations` is non-empty, then memory leaks are present
                List<IMemoryAllocationInternal> leakedObjects = allocations.Select(NativeMethods.GetMemoryAllocation).Concat(FinalizedAllocationList.GetFinalizedMemoryAllocations()).Where(NativeMethods.IsAllocationNotNull).ToList();
                // Leaks are the tracked allocations still alive after the forced collection, plus
                // every allocation the finalizer recorded without a Dispose, keeping only those
                // NativeMethods.IsAllocationNotNull accepts.
                if (leakedObjects.Count > 0)
                {
                    string message = $"{leakedObjects.Count} memory leak(s) detected! Inspect `allocations` list for complete list with allocation stacks.";

                    string filePath = null;
                    // An empty path means the export failed, so the message leaves the location
                    // out.
                    MemoryAllocationsExporter.ZipAllocationStacks(leakedObjects, ref filePath);
                    if (!String.IsNullOrEmpty(filePath))
                    {
                        message += $" The stack trace for each allocation has been exported to {filePath}.";
                    }

                    logger.LogWarning(message);
                    // Trace.Assert, unlike Debug.Assert, stays in any build that defines TRACE.
                    System.Diagnostics.Trace.Assert(false, message);
                }

                // Live allocations are disposed before OnFinalize destroys the native manager, so
                // no block outlives the manager that issued it.
                foreach (var allocation in allocations)
                {
                    if (allocation.Target is IDisposable disposable) {
                        // dispose for the client
                        disposable.Dispose();
                    }
                }
            }

            (allocations as IDisposable)?.Dispose();
            (allocationsLock as IDisposable)?.Dispose();
            OnFinalize();

            // We're releasing resources that back managed objects, so we're gonna want to tell the GC not to call our finalizer next
            // (assuming Dispose() was explicitly called and not as a result of a CLR-initiated Finalize event)
            GC.SuppressFinalize(this);
        }

        private unsafe void OnFinalize()
        {
            // Copy, then clear. A second call sees null and skips the native teardown.
            UnmanagedMemoryManagerWrapper* wrapper = unmanagedMemoryManager;
            if (wrapper != null)
            {
                NativeMethods.UMM_Destructor(wrapper); 
                NativeMethods.delete(wrapper, 4);
            }

            unmanagedMemoryManager = null;

            GC.KeepAlive(this);
        }

        private void UntrackExpiredAllocations([MarshalAs(UnmanagedType.U1)] bool isShutdown)
        {
            using (var allocationsLockGuard = new msclr.@lock(allocationsLock, msclr.lock_when.do_not_lock))
            {
                // At shutdown waits up to five seconds for the lock, otherwise not at all. If the
                // lock is not taken, nothing is purged and the counter is not reset.
                if (allocationsLockGuard.try_acquire(isShutdown ? TimeSpan.FromSeconds(5.0) : TimeSpan.FromSeconds(0.0)))
                {
                    if (isShutdown)
                    {
                        // A forced full collection plus the finalizer wait moves unreferenced
                        // allocations into FinalizedAllocationList before the leak scan. Without
                        // it, garbage not yet collected would show up as live leaks.
                        GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
                        GC.WaitForPendingFinalizers();
                    }

                    // Immediately clear references to any allocations that have already been finalized.
                    List<WeakReference> finalizedLists = allocations.Where(NativeMethods.IsWeakReferenceIsExpired).ToList();
                    // Except uses set semantics with reference equality, so the rebuilt list also
                    // loses any duplicate references.
                    allocations = allocations.Except(finalizedLists).ToList();

                    System.Threading.Interlocked.Exchange(ref allocationsSinceLastTrackingCleanup, 0);
                }
            }
        }

        /// <summary>
        /// Actual cleanup work is left in the protected version of dispose, which
        /// is called either from Dispose() or Finalize(). It happens on seperate
        /// threads using different policies for calling this method.
        /// </summary>
        /// 
        /// <param name="disposing"> Whether or not to explicitly dispose, or rely on Garbage Collector's implicit disposal. </param>
        /// 
        [HandleProcessCorruptedStateExceptions]
        
        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                OnDispose();
            }
            else
            {
                OnFinalize();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // We're releasing resources that back managed objects, so we're gonna want to tell the GC not to call our finalizer next
            // (assuming Dispose() was explicitly called and not as a result of a CLR-initiated Finalize event)
            System.GC.SuppressFinalize(this);
        }
    }
}
