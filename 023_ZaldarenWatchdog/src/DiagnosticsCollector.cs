using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using Zaldaren.Watchdog.Inspection;
using Zaldaren.WatchdogClient;
using Serilog;

namespace Zaldaren.Watchdog;

/// <summary>
/// Collects detection-time diagnostics from the watchdog process environment.
/// The application cannot provide these details at the moment of a native deadlock, crash,
/// or forced exit, so the watchdog gathers them from cheap local sources.
/// </summary>
internal sealed partial class DiagnosticsCollector
{
    // Bounds the disk log tail payload size. Large logs have variable-length
    // lines, so the collector scans backward from the end of the file in
    // fixed-size chunks to count newline characters and find the start of
    // the last lineCount lines without reading the entire file into memory.
    private const int MaxTailBytes = 4096;

    private readonly string logsDirectoryPath;
    private readonly string crashDumpsDirectory;
    private readonly Func<DateTime> getUtcNow;
    private readonly ILogger logger;
    private readonly int? parentProcessId;

    /// <summary>
    /// Initializes a new instance of the <see cref="DiagnosticsCollector"/> class.
    /// </summary>
    /// <param name="logsDirectoryPath">The directory containing Storyline log files.</param>
    /// <param name="crashDumpsDirectory">
    /// The directory where Windows Error Reporting writes local crash dumps,
    /// defaulting to <c>%LOCALAPPDATA%\CrashDumps</c>.
    /// </param>
    /// <param name="getUtcNow">Provides the current UTC time. Defaults to <see cref="DateTime.UtcNow" />.</param>
    /// <param name="logger">Logger. Defaults to <see cref="Log.Logger" />.</param>
    /// <param name="parentProcessId">
    /// The supervised application process ID. When set, <see cref="WaitForCompletedWerDumpAsync"/>
    /// considers only the dump WER wrote for that exact process rather than any Storyline dump.
    /// </param>
    public DiagnosticsCollector(
        string logsDirectoryPath,
        string? crashDumpsDirectory = null,
        Func<DateTime>? getUtcNow = null,
        ILogger? logger = null,
        int? parentProcessId = null)
    {
        this.logsDirectoryPath = logsDirectoryPath;
        this.crashDumpsDirectory = crashDumpsDirectory
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CrashDumps");
        this.getUtcNow = getUtcNow ?? (() => DateTime.UtcNow);
        this.logger = logger ?? Log.Logger;
        this.parentProcessId = parentProcessId;
    }

    /// <summary>
    /// Collects all available diagnostics for a detected stuck, crashed, or lost application.
    /// </summary>
    /// <param name="detectionType">The type of detection: <c>Hang</c>, <c>Crash</c>, or <c>Lost</c>.</param>
    /// <param name="snapshot">The watchdog state snapshot at the moment of detection.</param>
    /// <param name="exitCode">The app process exit code, if available.</param>
    /// <returns>
    /// A dictionary of diagnostic key-value pairs. May be empty if no
    /// diagnostics could be collected from any source.
    /// </returns>
    public Dictionary<string, object?> Collect(
        string detectionType,
        WatchdogSnapshot snapshot,
        int? exitCode = null)
    {
        // Always populated, even when every later source fails, so a report carries at least the
        // detection type and heartbeat timing.
        var diagnostics = new Dictionary<string, object?>
        {
            ["detection-type"] = detectionType,
            ["detection-timestamp-utc"] = getUtcNow().ToString("O"),
            ["last-heartbeat-utc"] = snapshot.LastHeartbeatUtc.ToString("O"),
            ["time-since-last-heartbeat"] = TimeSpan.FromMilliseconds(snapshot.TimeSinceLastHeartbeatMs).ToString(),
            ["suspended-time-since-last-heartbeat"] = TimeSpan.FromMilliseconds(snapshot.SuspendedTimeSinceLastHeartbeatMs).ToString()
        };

        if (exitCode.HasValue)
        {
            // Record the exit code exactly as Windows reported it (hex), and the
            // well-known name when we recognise the fault code.
            diagnostics["exit-code"] = $"0x{exitCode.Value:X8}";
            // The cast reinterprets the bits rather than range-checking them, so a negative exit
            // code such as an NTSTATUS fault value maps to its unsigned form for the lookup.
            string? faultCodeName = FaultCodeNames.TryGetName((uint)exitCode.Value);
            if (faultCodeName != null)
            {
                diagnostics["exit-code-description"] = faultCodeName;
            }
        }

        var (clefTail, legacyTail) = ReadDiskLogTails();
        if (clefTail != null)
        {
            diagnostics["disk-log-tail-clef"] = clefTail;
        }

        if (legacyTail != null)
        {
            diagnostics["disk-log-tail-legacy"] = legacyTail;
        }

        if (snapshot.LastHeartbeatData != null)
        {
            diagnostics["working-set-bytes"] = snapshot.LastHeartbeatData.WorkingSetBytes;
            diagnostics["gdi-objects"] = snapshot.LastHeartbeatData.GdiObjectCount;
            diagnostics["user-objects"] = snapshot.LastHeartbeatData.UserObjectCount;
            diagnostics["handle-count"] = snapshot.LastHeartbeatData.HandleCount;
            diagnostics["thread-count"] = snapshot.LastHeartbeatData.ThreadCount;
            diagnostics["gen0-collections"] = snapshot.LastHeartbeatData.Gen0Collections;
            diagnostics["gen1-collections"] = snapshot.LastHeartbeatData.Gen1Collections;
            diagnostics["gen2-collections"] = snapshot.LastHeartbeatData.Gen2Collections;
        }

        if (snapshot.StartupContext != null)
        {
            // Startup keys are prefixed so they cannot overwrite the fixed diagnostic keys above;
            // a duplicate key within the context keeps its last value.
            foreach (var kvp in snapshot.StartupContext)
            {
                diagnostics["context." + kvp.Key] = kvp.Value;
            }
        }

        // Only looks for a dump that is already on disk; it does not wait, so a dump WER is still
        // writing may show up here partly written or not at all.
        FileInfo? crashDump = FindLatestWerDump(snapshot.LastHeartbeatUtc);
        if (crashDump != null)
        {
            diagnostics["wer-dump-path"] = crashDump.FullName;
            diagnostics["wer-dump-size-bytes"] = crashDump.Length;
        }

        return diagnostics;
    }

    /// <summary>
    /// Waits for a WER-produced crash dump to finish the CLR diagnostic IPC handshake.
    /// A matching dump can appear before the client connects. Copying it during that
    /// attach leaves the server in "waiting to start dump", so inspection observes
    /// the target as running even though its transport closed. The dump file is stable
    /// only after the writer releases it and the target process has exited.
    ///
    /// The wait is bounded by the caller's cancellation because upload is best-effort
    /// telemetry. A writer still holding the file when the wait is cancelled will not
    /// block the watchdog's own termination or event-log entry.
    /// </summary>
    /// <param name="lastHeartbeatUtc">
    /// The last successful heartbeat, since a WER dump older than this belongs to a
    /// previous unrelated crash rather than to the failure being reported.
    /// </param>
    /// <param name="cancellationToken">Ends the wait; the last dump seen is then returned as incomplete.</param>
    /// <returns>The completed dump, or <see langword="null"/> when no new dump appears.</returns>
    public async Task<WerDump?> WaitForCompletedWerDumpAsync(
        DateTime lastHeartbeatUtc,
        CancellationToken cancellationToken)
    {
        // Kept across polls so that cancellation can still return a dump seen earlier, even if a
        // later poll found nothing or failed to open it.
        FileInfo? lastSeen = null;
        while (true)
        {
            FileInfo? dump = FindLatestWerDump(lastHeartbeatUtc);
            if (dump != null)
            {
                lastSeen = dump;
                // A dump that stays locked keeps the loop polling until the token cancels, because
                // no timeout of its own exists here.
                if (IsWriterFinished(dump))
                {
                    return new WerDump(dump, IsComplete: true);
                }
            }

            try
            {
                // A 250 ms poll keeps the directory scan cheap while adding at most a quarter
                // second of delay after WER releases the file.
                await Task.Delay(250, cancellationToken).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // The wait is over. Hand back whatever dump was last seen, marked as incomplete.
                if (lastSeen != null)
                {
                    // The logged wait is a fixed constant, not the time actually spent; the real
                    // wait is whatever the caller's token allowed.
                    logger.Warning(
                        "Windows Error Reporting was still writing {DumpPath} after {WaitMs}ms; inspecting it anyway",
                        lastSeen.FullName, WerCompletionGraceMs);
                }

                return lastSeen is null ? null : new WerDump(lastSeen, IsComplete: false);
            }
        }
    }

    /// <summary>
    /// Finds the most recently written Storyline dump in the local Windows Error
    /// Reporting queue, provided it postdates the last successful heartbeat (so an
    /// older, unrelated dump is not attributed to this event).
    ///
    /// When the supervised process ID is known, only the <c>Storyline.exe.{pid}.dmp</c>
    /// dump WER wrote for that exact process is matched; otherwise any
    /// <c>Storyline*.dmp</c> dump qualifies.
    /// </summary>
    public FileInfo? FindLatestWerDump(DateTime lastHeartbeatUtc)
    {
        try
        {
            string crashDumpsDirectory = this.crashDumpsDirectory;
            if (!Directory.Exists(crashDumpsDirectory))
            {
                logger.Information(
                    "WER crash dump directory {CrashDumpsDirectory} does not exist; no crash dump will be attached",
                    crashDumpsDirectory);
                return null;
            }

            // A pattern with no wildcard matches one exact file name, so at most one candidate
            // exists when the process ID is known.
            string searchPattern = parentProcessId.HasValue
                ? $"Storyline.exe.{parentProcessId.Value}.dmp"
                : "Storyline*.dmp";

            return Directory.GetFiles(crashDumpsDirectory, searchPattern)
                .Select(f => new FileInfo(f))
                .Where(f => f.LastWriteTimeUtc >= lastHeartbeatUtc)
                .OrderByDescending(f => f.LastWriteTimeUtc)
                .FirstOrDefault();
        }
        catch (Exception ex)
        {
            // Any failure, such as access denied or a race with deletion, is treated the same as
            // finding no dump, so diagnostics collection never throws from here.
            logger.Debug(ex, "Failed to collect WER crash dumps");
            return null;
        }
    }

    private (string? clefTail, string? legacyTail) ReadDiskLogTails()
    {
        try
        {
            if (!Directory.Exists(logsDirectoryPath))
            {
                return (null, null);
            }

            string[] logFiles = Directory.GetFiles(logsDirectoryPath, "Storyline*.log");

            // CLEF files are ordered newest first so that a per-process search checks recent files
            // before older ones.
            var clefFiles = logFiles
                .Where(f => !LegacyLogFileRegex().IsMatch(Path.GetFileName(f)))
                .OrderByDescending(File.GetLastWriteTimeUtc)
                .ToList();

            string? legacyFile = logFiles
                .Where(f => LegacyLogFileRegex().IsMatch(Path.GetFileName(f)))
                .OrderByDescending(File.GetLastWriteTimeUtc)
                .FirstOrDefault();

            // The logs directory is shared by every Storyline process, so the newest
            // file is frequently not this one's. A hang or native crash that fires soon
            // after a sibling process wrote elsewhere would otherwise inherit that
            // process's trail, which is precisely what a tail exists to explain.
            string? clefTail = parentProcessId.HasValue
                ? ReadClefTailForProcess(clefFiles, parentProcessId.Value)
                : ReadLastLines(clefFiles.FirstOrDefault(), TailLines);

            // Legacy files carry no ProcessId field, so they cannot be attributed to a process.
            // They are dropped rather than risk showing a sibling's lines.
            string? legacyTail = parentProcessId is null && legacyFile != null
                ? ReadLastLines(legacyFile, TailLines)
                : null;

            return (clefTail, legacyTail);
        }
        catch (Exception ex)
        {
            logger.Debug(ex, "Failed to read disk log tails");
            return (null, null);
        }
    }

    private string? ReadClefTailForProcess(IEnumerable<string> filePaths, int processId)
    {
        // Stops at the first file whose tail contains any line from the process, so the result
        // never mixes lines from several files.
        foreach (string filePath in filePaths)
        {
            string? tail = ReadLastLines(filePath, TailLines);
            if (tail is null)
            {
                continue;
            }

            // Filter at the JSON level rather than searching for the literal property.
            // `"ProcessId":4120` written as text would also match process 41203 or any
            // occurrence of the number inside a message; parsing the field cannot.
            var fromProcess = tail
                .Split('\n')
                .Where(line => IsFromProcess(line, processId))
                .ToList();

            if (fromProcess.Count > 0)
            {
                return string.Join("\n", fromProcess);
            }
        }

        return null;
    }

    private static bool IsFromProcess(string clefLine, int processId)
    {
        try
        {
            using JsonDocument document = JsonDocument.Parse(clefLine);
            // TryGetInt32 rejects fractional and out-of-range numbers, and a string-typed
            // ProcessId is skipped by the kind check, so neither can match by accident.
            return document.RootElement.TryGetProperty("ProcessId", out JsonElement value)
                && value.ValueKind == JsonValueKind.Number
                && value.TryGetInt32(out int handled)
                && handled == processId;
        }
        catch (JsonException)
        {
            // Torn or non-JSON lines, such as a partial final flush, are skipped rather than
            // aborting the whole tail.
            return false;
        }
    }

    private string? ReadLastLines(string? filePath, int lineCount)
    {
        if (filePath is null)
        {
            return null;
        }

        try
        {
            // Never open the writer's sink read-write: a shared write handle changes
            // what the next flush is allowed to do. Read-only with full share keeps
            // this a pure observer.
            using var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            // An empty file gives null rather than an empty string, so the caller omits the key
            // instead of uploading a blank tail.
            if (stream.Length == 0)
            {
                return null;
            }

            long start = FindTailPosition(stream, lineCount);

            // The byte cap can still cut a line in two when lines are unusually long, so
            // the window is widened to the next character boundary rather than decoding
            // a split multi-byte sequence into a replacement glyph.
            if (stream.Length - start > MaxTailBytes)
            {
                // Example: for a 10,000-byte tail, reading starts near byte length − 4096, moved
                // forward by up to 3 bytes. The result is therefore at most 4096 bytes and may
                // begin partway through a line.
                start = SkipUtf8ContinuationBytes(stream, stream.Length - MaxTailBytes);
            }

            stream.Position = start;
            var bytes = new byte[stream.Length - start];
            stream.ReadExactly(bytes, 0, bytes.Length);

            // TrimEnd drops the final newline and trailing blanks, so splitting on '\n' later does
            // not produce an empty last line.
            return Encoding.UTF8.GetString(bytes).TrimEnd();
        }
        catch (Exception ex)
        {
            logger.Debug(ex, "Failed to read last lines from {FilePath}", filePath);
            return null;
        }
    }

    /// <summary>
    /// Returns where the last <paramref name="lineCount"/> lines of <paramref name="stream"/> begin.
    /// Walks backwards in fixed chunks and counts newlines rather than loading the file, so the cost
    /// is bounded by the tail we return instead of the log's size. A buffered Serilog file grows to
    /// several megabytes, and even a synchronous one accumulates far more history than the handful of
    /// trailing lines that ever reach the upload.
    /// </summary>
    private static long FindTailPosition(FileStream stream, int lineCount)
    {
        var newlines = 0;
        long position = stream.Length;

        while (position > 0)
        {
            // The cast is safe because the value is capped at 8 KB first; the final chunk near the
            // file start is shorter.
            int length = (int)Math.Min(ScanChunkBytes, position);
            position -= length;
            stream.Position = position;

            var chunk = new byte[length];
            stream.ReadExactly(chunk, 0, length);

            // A trailing newline terminates its line rather than opening a new one; counting it
            // would make the tail come up one line short on every file that has been closed.
            for (int i = length - 1; i >= 0; i--)
            {
                // The newline that is lineCount+1 from the end marks the end of the line before
                // the tail. Example: with 40 lines, the tail begins just after the 41st newline
                // counted backward.
                if (chunk[i] == '\n' && ++newlines > lineCount)
                {
                    return position + i + 1;
                }
            }
        }

        // Fewer newlines than requested means the whole file is the tail.
        return 0;
    }

    /// <summary>
    /// Moves forward past UTF-8 continuation bytes so a windowed read starts at a whole
    /// character. At most three bytes are skipped, which is all any single code point can add.
    /// </summary>
    private static long SkipUtf8ContinuationBytes(FileStream stream, long offset)
    {
        stream.Position = offset;

        var window = new byte[3];
        // May read fewer than 3 bytes near the end of the file. The loop is bounded by `read`, so
        // it never inspects bytes that were not read.
        int read = stream.Read(window, 0, window.Length);

        int skipped = 0;
        // 10xxxxxx bytes continue a character that began earlier; lead bytes and ASCII stop the
        // skip.
        while (skipped < read && (window[skipped] & 0b1100_0000) == 0b1000_0000)
        {
            skipped++;
        }

        return offset + skipped;
    }

    /// <summary>
    /// Matches legacy Storyline log files, which follow the pattern
    /// <c>Storyline_yyyyMMdd_HHmmss.log</c> rather than the new CLEF format.
    ///
    /// This uses a source-generated regex instead of a <c>static readonly
    /// Regex</c> field because the watchdog runs under Native AOT publishing,
    /// which does not support Reflection.Emit and would otherwise emit an
    /// IL3050 trim warning at build time.
    /// </summary>
    [GeneratedRegex(@"_\d{8}_\d{6}\.log$")]
    private static partial Regex LegacyLogFileRegex();

    /// <summary>Bytes moved per backward scan step. Large enough that a long tail is a handful of reads.</summary>
    private const int ScanChunkBytes = 8 * 1024;

    /// <summary>The wait, in milliseconds, reported when WER is still writing a dump at cancellation.</summary>
    private const int WerCompletionGraceMs = 30000;

    /// <summary>An exclusive WER dump is not copyable until the writer releases it.</summary>
    private static bool IsWriterFinished(FileInfo dump)
    {
        try
        {
            // A share mode of Read fails while any writer holds the file open for writing, which
            // is what makes this open work as a "writer finished" probe.
            using var ignored = dump.Open(FileMode.Open, FileAccess.Read, FileShare.Read);
            return true;
        }
        catch (IOException)
        {
            return false;
        }
        catch (UnauthorizedAccessException)
        {
            return false;
        }
    }

    /// <summary>How many trailing log lines accompany an uploaded report.</summary>
    private const int TailLines = 40;
}
