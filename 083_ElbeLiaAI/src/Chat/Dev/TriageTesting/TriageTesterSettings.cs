using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Configuration;

namespace ElbeLia.AI.Chat.Dev.TriageTesting;

/// <summary>
///     Persists the triage tester's per-install preferences (which suites are selected, the minimum sample count)
///     in the product settings registry location.
/// </summary>
internal static class TriageTesterSettings
{
    private const string SelectedSuitesKeyName = "AiChatTriageTesterSelectedSuites";
    private const string MinimumSampleCountKeyName = "AiChatTriageTesterMinimumSampleCount";
    private const char SuiteSeparator = ';';

    // Registry writes are queued on a background lane, serialized so they land in the order they were made.
    private static readonly Lock PendingWriteLock = new();
    private static Task pendingWrite = Task.CompletedTask;

    /// <summary>
    ///     Returns the file names of the suites the user last checked, or null when nothing has been saved yet
    ///     (callers should default every suite to checked in that case).
    /// </summary>
    public static ISet<string>? ReadSelectedSuiteFileNames()
    {
        // A missing or non-string value means nothing was saved; an empty string instead yields an
        // empty set, meaning the user cleared every suite.
        if (RegistryHelper.ReadFromProductSettingsRegistryPath(SelectedSuitesKeyName) is not string stored)
        {
            return null;
        }

        return stored
            .Split(SuiteSeparator)
            .Select(name => name.Trim())
            .Where(name => name.Length > 0)
            .ToHashSet(StringComparer.OrdinalIgnoreCase);
    }

    public static void WriteSelectedSuiteFileNames(IEnumerable<string> fileNames)
    {
        QueueWrite(SelectedSuitesKeyName, string.Join(SuiteSeparator, fileNames));
    }

    /// <summary>
    /// Missing, unparsable, zero or negative stored values fall back to defaultValue.
    /// </summary>
    public static int ReadMinimumSampleCount(int defaultValue) =>
        int.TryParse(RegistryHelper.ReadFromProductSettingsRegistryPath(MinimumSampleCountKeyName)?.ToString(),
            NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) && value > 0
            ? value
            : defaultValue;

    public static void WriteMinimumSampleCount(int value) =>
        QueueWrite(MinimumSampleCountKeyName, value.ToString(CultureInfo.InvariantCulture));

    /// <summary>
    ///     Queues a registry write on the background lane, serialized after any previously-queued
    ///     write.
    /// </summary>
    private static void QueueWrite(string keyName, string value)
    {
        using Lock.Scope lockScope = PendingWriteLock.EnterScope();
        // Each write chains onto the previous task under the lock, so writes run one at a time in
        // call order off the calling thread. TaskContinuationOptions.None makes a faulted write
        // still let later writes run.
        pendingWrite = pendingWrite.ContinueWith(
            _ => RegistryHelper.WriteToProductSettingsRegistryPath(keyName, value),
            System.Threading.CancellationToken.None,
            TaskContinuationOptions.None,
            TaskScheduler.Default);
    }
}
