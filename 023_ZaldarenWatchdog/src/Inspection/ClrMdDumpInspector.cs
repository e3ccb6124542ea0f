/*
 * Reads a crash dump file offline and reports its threads, runtime vitals, modules and fault.
 * InspectAsync refuses targets without a dump path and otherwise runs the blocking read on the
 * thread pool. Inspect opens the dump with ClrMdExtractor's options and extracts the data. It then
 * attaches the exception record from MiniDumpExceptionReader, rebased onto the module that
 * contains its address. Errors become failed results with an outcome category instead of
 * propagating.
 */
using System.Threading;
using Serilog;

namespace Zaldaren.Watchdog.Inspection;

internal sealed class ClrMdDumpInspector(ILogger logger) : IProcessInspector
{
    public string Mechanism => "clrmd-dump";

    public bool CanInspect(InspectionTarget target) => !string.IsNullOrEmpty(target.DumpPath);

    public Task<InspectionResult> InspectAsync(
        InspectionTarget target,
        CancellationToken cancellationToken)
    {
        if (!CanInspect(target))
        {
            return Task.FromResult(
                InspectionResult.Failed(Mechanism, InspectionOutcome.NotApplicable, "no-dump-path", 0));
        }

        // Task.Run checks the token only before the work starts; once Inspect is running,
        // cancellation is not observed.
        return Task.Run(() => Inspect(target.DumpPath!), cancellationToken);
    }

    private InspectionResult Inspect(string dumpPath)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();

        if (!File.Exists(dumpPath))
        {
            return InspectionResult.Failed(Mechanism, InspectionOutcome.Unavailable, "dump-not-found", 0);
        }

        try
        {
            using var dataTarget = Microsoft.Diagnostics.Runtime.DataTarget.LoadDump(
                dumpPath,
                ClrMdExtractor.CreateOptions());

            var result = ClrMdExtractor.Extract(dataTarget, Mechanism, logger);
            // A failed result from Extract, such as one for a dump with no CLR, also passes
            // through here and still gets the fault and the real elapsed time.
            return result with
            {
                Fault = ResolveFaultModule(MiniDumpExceptionReader.TryRead(dumpPath), result.Modules),
                ElapsedMs = clock.ElapsedMilliseconds,
            };
        }
        catch (Exception ex) when (ex is UnauthorizedAccessException or IOException)
        {
            // I/O and access errors are reported as AccessDenied under the exception's type name
            // and are not logged.
            return InspectionResult.Failed(Mechanism, InspectionOutcome.AccessDenied, ex.GetType().Name, clock.ElapsedMilliseconds);
        }
        catch (Exception ex)
        {
            logger.Debug(ex, "Failed to read dump {DumpPath}", dumpPath);
            return InspectionResult.Failed(Mechanism, InspectionOutcome.Faulted, ex.GetType().Name, clock.ElapsedMilliseconds);
        }
    }

    private static FaultInfo? ResolveFaultModule(FaultInfo? fault, IReadOnlyList<InspectedModule> modules)
    {
        if (fault is null)
        {
            return null;
        }

        foreach (var module in modules)
        {
            // Example: a module at base 0x1000 with size 0x500 and a faulting address of 0x1234
            // gives that module's name and an RVA of 0x234. Modules of size 0 never match, and an
            // address outside every module leaves the fault unchanged.
            if (module.Size > 0
                && fault.FaultingRva >= module.BaseAddress
                && fault.FaultingRva < (ulong)((long)module.BaseAddress + module.Size))
            {
                return fault with
                {
                    FaultingModule = module.Name,
                    FaultingRva = fault.FaultingRva - module.BaseAddress,
                };
            }
        }

        return fault;
    }
}
