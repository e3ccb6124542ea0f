using Zaldaren.MemoryManagement.Platform.Details;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;

namespace Zaldaren.MemoryManagement.Platform 
{
    /// <summary>
    /// Wraps a native memory allocation obtained from the memory manager.
    /// </summary>
    public partial class MemoryAllocation : IDisposable, IMemoryAllocationInternal
    {
        /// <summary>
        /// Zero until the first release wins the compare-exchange in Disposing, then one; it is
        /// never reset.
        /// </summary>
        private int disposeCount = 0;

        /// <summary>
        /// The cached value of the pointer to the allocation.
        /// </summary>
        /// 
        private IntPtr allocationPtr = IntPtr.Zero;

        /// <summary>
        /// The underlying native allocation.
        /// </summary>
        private unsafe UnmanagedMemoryAllocationWrapper* unmanagedMemoryAllocation = null;

        /// <summary>
        /// The logger for tracking memory leaks.
        /// </summary>
        private readonly ILogger logger = null;

        /// <summary>
        /// Holds a stack trace that was captured by the MemoryAllocation's constructor.
        /// </summary>
        private readonly string allocationStack;

        /// <summary>
        /// Invocations of Dispose() add their own stack trace to help diagnose a problem
        /// in which MemoryAllocation.Dispose() is called more than once.
        /// </summary>
        private readonly List<string> disposalStacks;

        /// <summary>
        /// The owner used for reporting memory leaks.
        /// </summary>
        private WeakReference ownerReference;

        /// <summary>
        /// Returns the stack trace that was captured during construction of this MemoryAllocation.
        /// </summary>
        /// 
        public virtual string AllocationStack => allocationStack;

        /// <summary>
        /// The owner for tracking memory leaks.
        /// </summary>
        /// 
        public virtual WeakReference OwnerReference
        {
            get => ownerReference;
            set => ownerReference = value;
        }

        /// <summary>
        /// Returns the value (address) of the underlying native allocation.
        /// </summary>
        /// 
        public virtual unsafe IntPtr RawPtr
        {
            get
            {
                // Zero means "not fetched yet", so the native pointer is read once and cached on
                // later calls.
                if (allocationPtr == IntPtr.Zero)
                {
                    allocationPtr = new IntPtr(NativeMethods.UMMA_RawPtr(unmanagedMemoryAllocation));
                }

                // Keeps this object reachable until the native call has returned, so the finalizer
                // cannot free the block while it is being read.
                GC.KeepAlive(this);

                return allocationPtr;
            }
        }

        /// <summary>
        /// Returns the size (in bytes) of the allocation.
        /// </summary>
        /// 
        /// <returns> Returns the size (in bytes) of the data allocated. </returns>
        public virtual unsafe uint Size
        {
            get
            {
                var size = NativeMethods.UMMA_GetSize(unmanagedMemoryAllocation);

                // Same reason as in RawPtr: the finalizer must not run while the native size is
                // read.
                GC.KeepAlive(this);

                return size;
            }
        }

        #region IDisposable members

        private void OnDispose()
        {
            Disposing(true);

            System.GC.SuppressFinalize(this);
        }

        private void OnFinalize()
        {
            Disposing(false);
        }

        /// <summary>
        /// Copies the contents of the allocated memory into a byte-array.
        /// </summary>
        ///
        public virtual void CopyTo(byte[] destination)
        {
            Read(destination, 0, (int)Size, 0);
        }

        /// <summary>
        /// Explicit cast to native void* pointer, which gets around the problem
        /// of not being able to cast our MemoryAllocation class to explicit pointer
        /// values.
        /// </summary>
        /// 
        /// <param name="allocation">
        /// The allocation object to cast to a void pointer (without losing any information).
        /// </param>
        /// 
        public static unsafe explicit operator void*(MemoryAllocation allocation)
        {
            return allocation.RawPtr.ToPointer();
        }

        public static implicit operator IntPtr(MemoryAllocation allocation)
        {
            return allocation.RawPtr;
        }

        public static IntPtr operator +(MemoryAllocation allocation, int offset)
        {
            // The offset is added to the raw address with no check against Size.
            return allocation.RawPtr + offset;
        }

        /// <summary>
        /// Protected ctor provided for deriving types for testing (to avoid overhead of native allocation).
        /// </summary>
        protected unsafe MemoryAllocation()
        {
            // Leaves no native block, so deriving types should override the virtual members that
            // would otherwise pass a null wrapper to native code.
            disposeCount = 0;
            allocationPtr = IntPtr.Zero;
            unmanagedMemoryAllocation = null;
            logger = null;
            disposalStacks = new List<string>();
            ownerReference = null;
        }

        internal unsafe MemoryAllocation(UnmanagedMemoryAllocationWrapper* allocation, ILogger logger)
        {
            disposeCount = 0;
            allocationPtr = IntPtr.Zero;
            unmanagedMemoryAllocation = allocation;
            this.logger = logger;
            disposalStacks = new List<string>();
            ownerReference = null;
            uint allocationSize = NativeMethods.UMMA_GetSize(unmanagedMemoryAllocation);
            // AddMemoryPressure throws for values of zero or less, so empty blocks are skipped.
            // Disposing removes the same native size with the same zero check, so adds and removes
            // stay balanced.
            if (allocationSize != 0)
            {
                GC.AddMemoryPressure(allocationSize);
            }

            // Without tracking, allocationStack stays null and any leak record for this allocation
            // carries no stack.
            if (TrackMemoryAllocationsEnabled == true)
            {
                allocationStack = Environment.StackTrace;
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Actual cleanup work is left in the protected version of dispose, which
        /// is called either from Dispose() or Finalize(). It happens on seperate
        /// threads using different policies for calling this method.
        /// </summary>
        /// 
        protected virtual unsafe void Disposing([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Runs before the once-only guard, so every call is recorded, including repeated ones.
            TrackDisposal();

            // Make sure this method only executes once; this will happen whenever Dispose is explicitly called, by client code,
            // and also eventually when our finalizer runs:
            if ((disposeCount == 0) && (Interlocked.CompareExchange(ref disposeCount, 1, 0) == 0))
            {
                // Only the first call gets here. The plain read skips the interlocked call once
                // disposed, and CompareExchange picks a single winner if Dispose and the finalizer
                // race.
                byte allocationIsInitialized = (unmanagedMemoryAllocation != null) ? (byte)1 : (byte)0;
                Debug.Assert(allocationIsInitialized != 0);

                // Read before the native destructor runs, because the wrapper is gone afterwards.
                // This size feeds both the leak record and the pressure removal.
                uint allocationSize = (unmanagedMemoryAllocation != null) ? NativeMethods.UMMA_GetSize(unmanagedMemoryAllocation) : 0;
                // Only the finalizer path is recorded as a leak. An explicit Dispose means the
                // client released the block.
                if (!disposing)
                {
                    if(TrackMemoryAllocationsEnabled == true)
                        FinalizedAllocationList.SaveItemToList(new FinalizedMemoryAllocation(allocationStack, allocationSize, ownerReference));
                }

                if(unmanagedMemoryAllocation != null)
                {
                    NativeMethods.UMMA_Destructor(unmanagedMemoryAllocation);
                    // Destructor first, then the raw memory. Nulling the pointer afterwards makes
                    // later calls skip native code.
                    NativeMethods.delete((void*)unmanagedMemoryAllocation, 4);
                }
                unmanagedMemoryAllocation = null;

                try
                {
                    Debug.Assert(true, "allocationSize < 0"); // allocationSize is a u_int32
                    Int64 allocationSizeAsInt = allocationSize;
                    Debug.Assert(allocationSizeAsInt <= Int64.MaxValue, "allocationSize > Int64::MaxValue");

                    if (allocationSize != 0)
                    {
                        GC.RemoveMemoryPressure(allocationSizeAsInt);
                    }
                }
                catch (ArgumentOutOfRangeException oorex)
                {
                    // Records whether the AppDomain is unloading when RemoveMemoryPressure rejects
                    // the size.
                    logger.LogWarning($"IsFinalizingForUnload: {AppDomain.CurrentDomain.IsFinalizingForUnload()}");
                    Debug.Fail(oorex.Message);
                }
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Track the stack on the first disposal call
        /// </summary>
        private void TrackDisposal()
        {
            string disposalLogFile = null;
            try
            {
                // Disposal stacks are kept only in debug or developer builds. The list gains one
                // entry per call and is never cleared.
                if (Zaldaren.Configuration.BuildConfiguration.IsDebug || Zaldaren.Configuration.BuildConfiguration.IsDeveloper)
                {
                    disposalStacks.Add(Environment.StackTrace);
                    // A second entry means disposal or finalization ran more than once. All stacks
                    // so far go to a text file, and its path goes into the assertion text; the
                    // path is empty if the write failed.
                    if (disposalStacks.Count > 1)
                    {
                        disposalLogFile = string.Empty;
                        MemoryAllocationsExporter.LogDisposalStacks(disposalStacks, ref disposalLogFile);
                        Debug.Fail($"NativeMemoryAllocation already disposed and/or finalized - see {disposalLogFile} for stacks");
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are swallowed so that tracking can never stop the release that follows.
                logger.LogWarning("Failed to track native allocation disposal");
                logger.LogWarning($"{ex.ToString()}");
                Debug.Fail(ex.ToString());
            }
        }

        /// <summary>
        /// Releases the allocation, either explicitly by the client or through finalization.
        /// </summary>
        /// 
        /// <param name="disposing">
        /// Whether or not the method call originated from the client, and the caller is Dispose() or the finalizer.
        /// </param>
        [HandleProcessCorruptedStateExceptions]

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The true branch also suppresses finalization. The false branch is the finalizer
            // path, which records the allocation as leaked when tracking is on.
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
            System.GC.SuppressFinalize(this);
        }

        #endregion IDisposable members
    }
}
