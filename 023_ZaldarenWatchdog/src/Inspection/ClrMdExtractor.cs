/*
 * Turns a loaded dump into an InspectionResult for the first CLR it contains. Modules are read
 * first, because native frames are named by finding the module whose address range covers the
 * instruction pointer. Live threads are then walked, and their frames are rendered, compressed and
 * capped; each thread is classified by runtime flags and frame text. Vitals come from the heap and
 * thread pool, and each value is read under its own guard, so one failed read leaves only that
 * value null. Queue depth is counted by walking the runtime's own queue objects, and impossible
 * data throws InvalidDataException, which the caller turns into an unknown length.
 */
using Microsoft.Diagnostics.Runtime;
using Microsoft.Diagnostics.Runtime.Interfaces;
using Serilog;

namespace Zaldaren.Watchdog.Inspection;

internal static class ClrMdExtractor
{
    /// <summary>
    /// This cap is passed to the compressor and is also the Take limit in CompressAndLimitFrames.
    /// </summary>
    private const int MaxFramesPerThread = 200;
    /// <summary>
    /// Classify matches these ordinally as substrings of rendered frame text, and only for threads
    /// flagged as single-threaded apartment.
    /// </summary>
    private static readonly string[] MessageLoopMarkers =
    [
        "System.Windows.Forms.Application.Run",
        "FPushMessageLoop",
        "RunMessageLoop",
    ];

    /// <summary>
    /// Builds DataTarget options that never touch the network.
    /// </summary>
    public static DataTargetOptions CreateOptions() => new()
    {
        FileLocator = new OfflineFileLocator(),
        SymbolPaths = System.Array.Empty<string>(),
    };

    /// <summary>
    /// Extracts modules, threads and vitals through CLRMD's thread enumeration.
    /// </summary>
    public static InspectionResult Extract(DataTarget dataTarget, string mechanism, ILogger logger)
    {
        // Only the first CLR in the dump is inspected. With none, the failure carries 0 ms, which
        // Inspect then overwrites with the measured time.
        var clrInfo = dataTarget.ClrVersions.FirstOrDefault();
        if (clrInfo is null)
        {
            return InspectionResult.Failed(mechanism, InspectionOutcome.Unavailable, "no-clr-in-target", 0);
        }

        // The runtime is disposed when Extract returns, so threads and vitals are fully built into
        // lists and records before that.
        using var runtime = clrInfo.CreateRuntime();
        // Modules must come before threads, because RenderNative resolves native frames against
        // this list.
        var modules = ExtractModules(dataTarget, logger);
        // Threads come before vitals because ThreadCount is taken from this list of live threads.
        var threads = ExtractThreads(runtime, modules, logger);
        return new InspectionResult
        {
            Mechanism = mechanism,
            Outcome = InspectionOutcome.Ok,
            Threads = threads,
            Vitals = ExtractVitals(runtime, threads, logger),
            Modules = modules,
        };
    }

    /// <summary>
    /// The checks run in a fixed order: finalizer, main, GC, thread-pool worker, background,
    /// unknown. A thread with managed id 1 is Main even outside a message pump, and a background
    /// thread-pool worker counts as ThreadPoolWorker.
    /// </summary>
    internal static WatchdogThreadKind Classify(IClrThread thread, IReadOnlyList<InspectedFrame> frames)
    {
        if (thread.IsFinalizer)
        {
            return WatchdogThreadKind.Finalizer;
        }

        // A single-threaded-apartment thread parked in a UI message pump is
        // the UI thread.
        var inUiLoop = (thread.State & ClrThreadState.TS_InSTA) != 0
            && frames.Any(f => MessageLoopMarkers.Any(marker =>
                f.Display.Contains(marker, StringComparison.Ordinal)));
        if (inUiLoop || thread.ManagedThreadId == 1)
        {
            return WatchdogThreadKind.Main;
        }

        if (thread.IsGc)
        {
            return WatchdogThreadKind.GarbageCollector;
        }

        if ((thread.State & ClrThreadState.TS_TPWorkerThread) != 0)
        {
            return WatchdogThreadKind.ThreadPoolWorker;
        }

        if ((thread.State & ClrThreadState.TS_Background) != 0)
        {
            return WatchdogThreadKind.Background;
        }

        return WatchdogThreadKind.Unknown;
    }

    internal static List<InspectedFrame> CompressAndLimitFrames(IReadOnlyList<InspectedFrame> frames)
    {
        var compressed = RecursiveStackTraceCompressor.Compress(frames, MaxFramesPerThread);
        // When compression produced a RepeatedSequence frame, one frame more than the cap is kept.
        // For example, 201 frames including such a marker are all kept, while 201 plain frames are
        // cut to 200.
        var limit = compressed.Any(frame => frame.Kind == StackFrameKind.RepeatedSequence)
            ? MaxFramesPerThread + 1
            : MaxFramesPerThread;
        return compressed.Take(limit).ToList();
    }

    internal static List<InspectedFrame> PrepareSignatureFrames(IReadOnlyList<InspectedFrame> frames)
    {
        // Only frames with a stable identity feed the signature.
        return CompressAndLimitFrames([.. frames.Where(frame => frame.HasStableIdentity)]);
    }

    internal static RuntimeVitals ExtractVitals(IClrRuntime runtime, List<InspectedThread> threads, ILogger logger)
    {
        var (gcHeapBytes, isGcInProgress, finalizerQueueLength) =
            ExtractHeapVitals(runtime, logger);
        var (threadPoolWorkerCount, threadPoolQueueLength) =
            ExtractThreadPoolVitals(runtime, logger);
        // Starvation stays null unless both the worker count and the queue length are known.
        var isThreadPoolStarved = threadPoolWorkerCount is null || threadPoolQueueLength is null
            ? (bool?)null
            : IsThreadPoolStarved(threadPoolWorkerCount.Value, threadPoolQueueLength.Value);

        return new RuntimeVitals
        {
            ThreadCount = threads.Count,
            ThreadPoolWorkerCount = threadPoolWorkerCount,
            ThreadPoolQueueLength = threadPoolQueueLength,
            IsGcInProgress = isGcInProgress,
            GcHeapBytes = gcHeapBytes,
            FinalizerQueueLength = finalizerQueueLength,
            IsThreadPoolStarved = isThreadPoolStarved,
        };
    }

    internal static bool IsThreadPoolStarved(int workerCount, long queueLength)
    {
        // Example: with 8 processors the threshold is 16 workers. A non-empty queue with 16
        // workers counts as starved; with 15 workers it does not.
        var processorBoundWorkerCount = 2 * Environment.ProcessorCount;
        return queueLength > 0 && workerCount >= processorBoundWorkerCount;
    }

    internal static int GetConcurrentQueueSegmentLength(
        int head,
        int tail,
        int capacity,
        bool isFrozen)
    {
        if (capacity <= 0)
        {
            throw new InvalidDataException("A portable thread pool queue has no capacity");
        }

        // A frozen segment's tail is reduced by twice the capacity before the length is taken.
        // Example: capacity 32, head 10 and frozen tail 74 give 74 - 64 - 10 = 0. An unfrozen
        // segment with head 10 and tail 15 gives 5. Lengths outside 0..capacity throw, and checked
        // subtraction throws on overflow.
        var unclampedTail = isFrozen ? checked(tail - capacity * 2) : tail;
        var length = unclampedTail - head;
        if (length < 0 || length > capacity)
        {
            throw new InvalidDataException("A portable thread pool queue has invalid bounds");
        }

        return length;
    }

    private static List<InspectedThread> ExtractThreads(
        ClrRuntime runtime,
        List<InspectedModule> modules,
        ILogger logger)
    {
        var threads = new List<InspectedThread>();

        foreach (var thread in runtime.Threads)
        {
            // A failure on one thread logs it and drops only that thread; the loop goes on with
            // the rest.
            try
            {
                if (!thread.IsAlive)
                {
                    // Skip threads that are no longer alive.
                    continue;
                }

                var (frames, signatureFrames) = ExtractFrames(thread, modules);

                // The OS thread id is cast to int. A lock count of uint.MaxValue becomes null
                // rather than a count.
                threads.Add(new InspectedThread
                {
                    OsThreadId = (int)thread.OSThreadId,
                    ManagedThreadId = thread.ManagedThreadId,
                    IsBackground = (thread.State & ClrThreadState.TS_Background) != 0,
                    Kind = Classify(thread, frames),
                    LockCount = thread.LockCount == uint.MaxValue ? null : (int)thread.LockCount,
                    CurrentException = DescribeException(thread),
                    Frames = frames,
                    SignatureFrames = signatureFrames,
                });
            }
            catch (Exception ex)
            {
                logger.Debug(ex, "Failed to read thread {OsThreadId}", thread.OSThreadId);
            }
        }

        return threads;
    }

    private static (List<InspectedFrame> Frames, List<InspectedFrame> SignatureFrames) ExtractFrames(
        ClrThread thread,
        List<InspectedModule> modules)
    {
        var frames = thread
            .EnumerateStackTrace(false)
            .Select(frame => Render(frame, modules))
            .ToList();
        var bounded = CompressAndLimitFrames(frames);
        // When every frame has a stable identity, the signature reuses the same bounded list
        // instance. Otherwise the filtered frames are compressed and capped separately.
        var signatureFrames = frames.All(frame => frame.HasStableIdentity)
            ? bounded
            : PrepareSignatureFrames(frames);

        return (bounded, signatureFrames);
    }

    private static InspectedFrame Render(ClrStackFrame frame, List<InspectedModule> modules)
    {
        // Managed frames read as Type.Method(), with "?" for an unknown type, runtime frames are
        // bracketed, and anything else is resolved as native.
        if (frame.Method is { } method)
        {
            var type = method.Type?.Name ?? "?";
            return new InspectedFrame(StackFrameKind.Managed, type + "." + method.Name + "()");
        }

        if (!string.IsNullOrEmpty(frame.FrameName))
        {
            return new InspectedFrame(StackFrameKind.Runtime, "[" + frame.FrameName + "]");
        }

        return RenderNative(frame.InstructionPointer, modules);
    }

    internal static InspectedFrame RenderNative(ulong instructionPointer, List<InspectedModule> modules)
    {
        // The first module whose range covers the pointer wins, and modules of size 0 never match.
        // Example: base 0x400000, size 0x2000 and pointer 0x401a2b render as the module name plus
        // +0x1a2b, with offset 0x1a2b.
        var module = modules.FirstOrDefault(m =>
            m.Size > 0
            && instructionPointer >= m.BaseAddress
            && instructionPointer < (ulong)((long)m.BaseAddress + m.Size));

        if (module is null)
        {
            // With no module, the pointer is printed as 16 zero-padded hex digits and carries no
            // module name or offset. InvariantCulture keeps the text independent of the machine's
            // culture.
            return new InspectedFrame(
                StackFrameKind.Native,
                string.Create(System.Globalization.CultureInfo.InvariantCulture, $"0x{instructionPointer:x16}"));
        }

        var offset = instructionPointer - module.BaseAddress;
        return new InspectedFrame(
            StackFrameKind.Native,
            string.Create(
                System.Globalization.CultureInfo.InvariantCulture, $"{module.Name}+0x{offset:x}"),
            module.Name,
            offset);
    }

    private static string? DescribeException(ClrThread thread)
    {
        try
        {
            var exception = thread.CurrentException;
            if (exception is null)
            {
                return null;
            }

            // The message is cut to 300 characters. Any read error yields null, so the thread
            // itself is still recorded.
            var typeName = exception.Type.Name ?? "Exception";
            var message = exception.Message;
            return string.IsNullOrEmpty(message)
                ? typeName
                : typeName + ": " + Truncate(message, 300);
        }
        catch (Exception)
        {
            return null;
        }
    }

    private static (long? GcHeapBytes, bool? IsGcInProgress, int? FinalizerQueueLength) ExtractHeapVitals(
        IClrRuntime runtime,
        ILogger logger)
    {
        IClrHeap heap;
        try
        {
            heap = runtime.Heap;
        }
        catch (Exception ex)
        {
            logger.Debug(ex, "Failed to read GC heap");
            // If the heap cannot be read at all, default gives null for all three values. Each
            // read below has its own guard, so one failure nulls only its own value.
            return default;
        }

        long? gcHeapBytes = null;
        bool? isGcInProgress = null;
        int? finalizerQueueLength = null;

        try
        {
            // Segment lengths are widened to long before summing.
            gcHeapBytes = heap.Segments.Sum(segment => (long)segment.Length);
        }
        catch (Exception ex)
        {
            logger.Debug(ex, "Failed to read GC heap size");
        }

        try
        {
            // CanWalkHeap is false while the runtime has the heap in an
            // unwalkable state, which is taken as a GC in progress.
            isGcInProgress = !heap.CanWalkHeap;
        }
        catch (Exception ex)
        {
            logger.Debug(ex, "Failed to read GC state");
        }

        try
        {
            // The pointer size comes from the dump's data reader, not from the inspecting process.
            finalizerQueueLength = GetFinalizerQueueLength(heap, runtime.DataTarget.DataReader.PointerSize);
        }
        catch (Exception ex)
        {
            logger.Debug(ex, "Failed to read finalizer queue length");
        }

        return (gcHeapBytes, isGcInProgress, finalizerQueueLength);
    }

    private static (int? WorkerCount, long? QueueLength) ExtractThreadPoolVitals(
        IClrRuntime runtime,
        ILogger logger)
    {
        IClrThreadPool? threadPool;
        try
        {
            threadPool = runtime.ThreadPool;
        }
        catch (Exception ex)
        {
            logger.Debug(ex, "Failed to read thread pool");
            // An unreadable or absent thread pool gives null for both the worker count and the
            // queue length.
            return default;
        }

        if (threadPool is null)
        {
            return default;
        }

        int? workerCount = null;
        long? queueLength = null;

        try
        {
            // Active/idle break down the CLR pool only: a Windows-pool
            // process has neither, so their sum would be zero.
            var count = threadPool.UsingWindowsThreadPool
                ? threadPool.WindowsThreadPoolThreadCount
                : checked(threadPool.ActiveWorkerThreads + threadPool.IdleWorkerThreads);
            // Negative counts are discarded as unknown. An overflowing checked sum throws, is
            // caught below and also leaves the count null.
            if (count >= 0)
            {
                workerCount = count;
            }
        }
        catch (Exception ex)
        {
            logger.Debug(ex, "Failed to read thread pool worker count");
        }

        try
        {
            // A portable pool keeps its queued work in a global queue and
            // one queue per local worker, so count those queues directly
            // when they are present.
            if (threadPool.UsingPortableThreadPool
                && runtime is ClrRuntime clrRuntime)
            {
                queueLength = GetPortableThreadPoolQueueLength(clrRuntime);
            }
            else if (threadPool.HasLegacyData && !threadPool.UsingWindowsThreadPool)
            {
                // Legacy work requests are counted only off the Windows pool. If neither branch
                // applies, the queue length stays null, and so does starvation.
                queueLength = threadPool.EnumerateLegacyWorkRequests().LongCount();
            }
        }
        catch (Exception ex)
        {
            logger.Debug(ex, "Failed to read thread pool queue length");
        }

        return (workerCount, queueLength);
    }

    private static long GetPortableThreadPoolQueueLength(ClrRuntime runtime)
    {
        // The domain is the shared domain, then the system domain, then the first app domain.
        // First throws when there is none, and ExtractThreadPoolVitals catches it.
        var domain = runtime.SharedDomain
            ?? runtime.SystemDomain
            ?? runtime.AppDomains.First();

        var workQueueField = runtime.BaseClassLibrary
            .GetTypeByName("System.Threading.ThreadPool")
            ?.GetStaticFieldByName("s_workQueue");
        if (workQueueField is null)
        {
            throw new InvalidDataException("The portable thread pool work queue is unavailable");
        }

        // workItems is required. A high-priority field that exists but holds null throws, making
        // the whole length unknown, while a null low-priority field is skipped.
        var workQueue = workQueueField.ReadObject(domain);
        long queueLength = GetConcurrentQueueLength(
            workQueue.ReadObjectField("workItems"));
        if (workQueue.TryReadObjectField("highPriorityWorkItems", out var highPriority))
        {
            queueLength = checked(queueLength + GetConcurrentQueueLength(highPriority));
        }

        if (workQueue.TryReadObjectField("lowPriorityWorkItems", out var lowPriority)
            && !lowPriority.IsNull)
        {
            queueLength = checked(queueLength + GetConcurrentQueueLength(lowPriority));
        }

        // Every element of the assignable queue array is added, and a null element throws.
        if (workQueue.TryReadObjectField("_assignableWorkItemQueues", out var assignableQueues))
        {
            var queues = assignableQueues.AsArray();
            for (int index = 0; index < queues.Length; index++)
            {
                queueLength = checked(
                    queueLength + GetConcurrentQueueLength(queues.GetObjectValue(index)));
            }
        }

        var localQueuesField = runtime.BaseClassLibrary
            .GetTypeByName("System.Threading.ThreadPoolWorkQueue+WorkStealingQueueList")
            ?.GetStaticFieldByName("_queues");
        if (localQueuesField is null)
        {
            throw new InvalidDataException("The portable thread pool local queues are unavailable");
        }

        // Null slots are skipped, and each local queue adds tail minus head, clamped at zero.
        // Example: tail 7 and head 3 add 4, while tail 3 and head 7 add 0.
        var localQueues = localQueuesField.ReadObject(domain).AsArray();
        for (int index = 0; index < localQueues.Length; index++)
        {
            var queue = localQueues.GetObjectValue(index);
            if (queue.IsNull)
            {
                continue;
            }

            int tail = queue.ReadField<int>("m_tailIndex");
            int head = queue.ReadField<int>("m_headIndex");
            queueLength = checked(queueLength + Math.Max(0, tail - head));
        }

        return queueLength;
    }

    private static long GetConcurrentQueueLength(ClrObject queue)
    {
        // A null or invalid queue throws instead of counting as empty, so the caller reports an
        // unknown length rather than zero.
        if (queue.IsNull || !queue.IsValid)
        {
            throw new InvalidDataException("A portable thread pool queue is unavailable");
        }

        // Checked arithmetic makes an overflowing total throw instead of wrapping.
        checked
        {
            long queueLength = 0;
            var segment = queue.ReadObjectField("_head");
            // Tracking segment addresses stops a cyclic _nextSegment chain: a repeated address
            // throws instead of looping forever.
            var seenSegments = new HashSet<ulong>();
            if (segment.IsNull)
            {
                throw new InvalidDataException("A portable thread pool queue has no head segment");
            }

            while (!segment.IsNull)
            {
                if (!segment.IsValid || !seenSegments.Add(segment.Address))
                {
                    throw new InvalidDataException("A portable thread pool queue is corrupt");
                }

                var slots = segment.ReadObjectField("_slots").AsArray();
                var headAndTail = segment.ReadValueTypeField("_headAndTail");
                // Each segment uses its _slots array length as the capacity for the bounds check.
                queueLength += GetConcurrentQueueSegmentLength(
                    headAndTail.ReadField<int>("Head"),
                    headAndTail.ReadField<int>("Tail"),
                    slots.Length,
                    segment.ReadField<bool>("_frozenForEnqueues"));
                segment = segment.ReadObjectField("_nextSegment");
            }

            return queueLength;
        }
    }

    private static int? GetFinalizerQueueLength(IClrHeap heap, int pointerSize)
    {
        // Each subheap owns a pointer-sized root array. Treat any impossible
        // range as unknown rather than rounding untrusted dump contents into
        // a count.
        if (pointerSize <= 0 || heap.SubHeaps.IsDefaultOrEmpty)
        {
            return null;
        }

        checked
        {
            ulong byteLength = 0;
            foreach (var subHeap in heap.SubHeaps)
            {
                var range = subHeap.FinalizerQueueRoots;
                // Example: with 8-byte pointers, subheaps holding 0x40 and 0x18 bytes total 0x58
                // bytes, or 11 entries. A zero start, a reversed range or a length that is not a
                // multiple of the pointer size gives null.
                if (range.Start == 0
                    || range.End < range.Start
                    || range.Length % (ulong)pointerSize != 0)
                {
                    return null;
                }

                byteLength = byteLength + range.Length;
            }

            // Overflow in the sum or in the cast to int throws, and ExtractHeapVitals catches it,
            // leaving the length null.
            return (int)(byteLength / (ulong)pointerSize);
        }
    }

    private static List<InspectedModule> ExtractModules(DataTarget dataTarget, ILogger logger)
    {
        var modules = new List<InspectedModule>();

        try
        {
            foreach (var module in dataTarget.EnumerateModules())
            {
                // Only the file name is kept, and IndexFileSize serves as the module size for
                // address matching. An error partway through keeps the modules already added.
                modules.Add(new InspectedModule(
                    Path.GetFileName(module.FileName),
                    module.ImageBase,
                    module.IndexFileSize,
                    module.Version.ToString(),
                    DescribePdb(module)));
            }
        }
        catch (Exception ex)
        {
            logger.Debug(ex, "Failed to enumerate modules");
        }

        return modules;
    }

    private static string? DescribePdb(ModuleInfo module)
    {
        try
        {
            var pdb = module.Pdb;
            // The PDB identity is the GUID as 32 hex digits without dashes, followed by the
            // revision. Any error gives null.
            return pdb is null ? null : $"{pdb.Guid:N}{pdb.Revision}";
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Longer strings keep maxLength - 3 characters plus "...", so the result is exactly maxLength.
    /// Example: a 400-character message becomes 297 characters plus the ellipsis.
    /// </summary>
    private static string Truncate(string value, int maxLength) =>
        value.Length <= maxLength ? value : value[..(maxLength - 3)] + "...";

    /// <summary>
    /// Resolves nothing: empty symbol paths plus a null locator keep CLRMD
    /// fully offline.
    /// </summary>
    private sealed class OfflineFileLocator : IFileLocator
    {
        public string? FindPEImage(string fileName, int buildTimeStamp, int imageSize, bool checkProperties) => null;

        public string? FindPEImage(string fileName, SymbolProperties archivedUnder, System.Collections.Immutable.ImmutableArray<byte> buildIdOrUUID, System.Runtime.InteropServices.OSPlatform originalPlatform, bool checkProperties) => null;
    }
}
