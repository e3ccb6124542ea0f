using System.Globalization;

namespace Zaldaren.Watchdog.Inspection;

/// <summary>
/// Copies an <see cref="InspectionResult"/> into the <see cref="DiagnosticBundle"/> report-data map, so the fetched worker's stacks,
/// vitals, and fault data land in the crash submission (and in its Seq event data).
/// </summary>
internal static class InspectionDiagnostics
{
    /// <summary>
    /// Caps the module lines. Only the first 25 referenced modules, in the order of the result's
    /// module list, are written, and nothing marks the cut.
    /// </summary>
    private const int MaxModulesReported = 25;

    /// <summary>
    /// Adds this inspection to the bundle's report data. Does nothing when there is nothing to add. <paramref name="digest"/> defaults
    /// to the digest already on the result, but a caller whose <see cref="StackDigestRenderer"/> carries its own provenance (the
    /// leak-safe stack rewriter, or the caller's frame extractor) passes that one in so it wins; it must already be flattened.
    /// </summary>
    public static void Add(Dictionary<string, object?> data, InspectionResult? result, StackDigestResult? digest)
    {
        // A null result leaves the map untouched, including the mechanism and outcome keys.
        if (result is null)
        {
            return;
        }

        // These keys are always written for a non-null result and overwrite any value already in
        // the map.
        data["inspection.mechanism"] = result.Mechanism;
        data["inspection.outcome"] = result.Outcome.ToString();
        data["inspection.elapsed-ms"] = result.ElapsedMs;
        if (!string.IsNullOrEmpty(result.FailureReason))
        {
            data["inspection.failure-reason"] = result.FailureReason;
        }

        // Each entry reads mechanism=outcome(reason)@ms, with the reason part only when there is
        // one. For example, dbgshim=Ok@40ms.
        if (result.Attempts.Count > 0)
        {
            data["inspection.attempts"] = string.Join(
                "; ",
                result.Attempts.Select(a => $"{a.Mechanism}={a.Outcome}{(string.IsNullOrEmpty(a.FailureReason) ? string.Empty : "(" + a.FailureReason + ")")}@{a.ElapsedMs}ms"));
        }

        AddVitals(data, result.Vitals);
        AddFault(data, result.Fault);

        // Without a digest, vitals and fault are still reported, but thread counts, stacks and the
        // module list are not.
        if (digest is null)
        {
            return;
        }

        data["threads.total"] = digest.ThreadsTotal;
        data["threads.distinct-stacks"] = digest.DistinctStacks;
        data["threads.rendered"] = digest.ThreadsRendered;
        // The key is absent rather than false when nothing was cut.
        if (digest.WasTruncated)
        {
            data["threads.truncated"] = true;
        }

        if (!string.IsNullOrEmpty(digest.Text))
        {
            data["thread-stacks"] = digest.Text;
        }

        AddReferencedModules(data, result);
    }

    /// <summary>
    /// Adds the modules this inspection's frames and faulting module resolve to, in the <c>name version pdb-id</c> fingerprint form
    /// the bundle's module list uses.
    /// </summary>
    /// <remarks>
    /// The thread stacks carry raw RVAs, and reserved processes have Zaldaren's PDBs locally, so the operator — and the bundle's own
    /// Seq data — gets symbolicated output from the bundle alone, without re-fetching anything. Only modules a rendered thread or the
    /// fault actually references are listed, so the list stays small and every entry has meaning.
    /// </remarks>
    private static void AddReferencedModules(Dictionary<string, object?> data, InspectionResult result)
    {
        if (result.Modules.Count == 0)
        {
            return;
        }

        // Names match ignoring case, and Contains below uses this comparer, so module-list names
        // match frame names that differ only in case.
        var referenced = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (var frame in result.Threads.SelectMany(thread => thread.Frames))
        {
            if (!string.IsNullOrEmpty(frame.ModuleName))
            {
                referenced.Add(frame.ModuleName);
            }
        }

        if (!string.IsNullOrEmpty(result.Fault?.FaultingModule))
        {
            referenced.Add(result.Fault.FaultingModule!);
        }

        // Modules that no frame or fault names produce no key at all, even when the module list is
        // non-empty.
        if (referenced.Count == 0)
        {
            return;
        }

        // Filtering comes before the cap, so the 25 slots go only to referenced modules. A missing
        // version or PDB id becomes unknown-version or no-pdb-id.
        var lines = result.Modules
            .Where(module => referenced.Contains(module.Name))
            .Take(MaxModulesReported)
            .Select(module => $"{module.Name} {Or(module.Version, "unknown-version")} {Or(module.PdbSignature, "no-pdb-id")}")
            .ToList();

        if (lines.Count > 0)
        {
            data["modules"] = string.Join("\n", lines);
        }
    }

    private static string Or(string? value, string fallback)
        => string.IsNullOrEmpty(value) ? fallback : value!;

    private static void AddVitals(Dictionary<string, object?> data, RuntimeVitals? vitals)
    {
        // With every counter null, no vitals key is written.
        if (vitals is null || !vitals.HasAnyValue)
        {
            return;
        }

        AddIfPresent(data, "vitals.thread-count", vitals.ThreadCount);
        AddIfPresent(data, "vitals.threadpool-worker-count", vitals.ThreadPoolWorkerCount);
        AddIfPresent(data, "vitals.threadpool-queue-length", vitals.ThreadPoolQueueLength);
        AddIfPresent(data, "vitals.threadpool-starved", vitals.IsThreadPoolStarved);
        AddIfPresent(data, "vitals.gc-in-progress", vitals.IsGcInProgress);
        AddIfPresent(data, "vitals.gc-heap-bytes", vitals.GcHeapBytes);
        AddIfPresent(data, "vitals.finalizer-queue-length", vitals.FinalizerQueueLength);
    }

    private static void AddFault(Dictionary<string, object?> data, FaultInfo? fault)
    {
        if (fault is null)
        {
            return;
        }

        // Always eight uppercase hex digits. For example, code 255 becomes 0x000000FF.
        data["fault.code"] = $"0x{fault.ExceptionCode:X8}";
        if (!string.IsNullOrEmpty(fault.ExceptionCodeName))
        {
            data["fault.code-name"] = fault.ExceptionCodeName;
        }

        if (fault.FaultingAddress is { } address)
        {
            data["fault.address"] = $"0x{address:X}";
        }

        if (!string.IsNullOrEmpty(fault.AccessType))
        {
            data["fault.access-type"] = fault.AccessType;
        }

        // A zero or negative id is treated as absent. Unlike the other hex fields, this one is
        // lowercase.
        if (fault.FaultingOsThreadId > 0)
        {
            data["fault.os-thread-id"] = $"0x{fault.FaultingOsThreadId:x}";
        }

        // The RVA and site are written only with a module name. For example, RVA 6699 in mod.dll
        // gives fault.site mod.dll+0x1A2B.
        if (!string.IsNullOrEmpty(fault.FaultingModule))
        {
            data["fault.module"] = fault.FaultingModule;
            data["fault.module-rva"] = $"0x{fault.FaultingRva:X}";
            data["fault.site"] = string.Create(CultureInfo.InvariantCulture, $"{fault.FaultingModule}+0x{fault.FaultingRva:X}");
        }
    }

    /// <summary>
    /// Only null leaves the key out, so a counter of zero is still reported.
    /// </summary>
    private static void AddIfPresent<T>(Dictionary<string, object?> data, string key, T? value)
        where T : struct
    {
        if (value is not null)
        {
            data[key] = value.Value;
        }
    }
}
