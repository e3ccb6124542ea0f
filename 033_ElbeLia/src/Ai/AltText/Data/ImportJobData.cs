using Zaldaren.BackgroundJobs;
using System;

namespace ElbeLia.Ai.AltText.Data;

/// <summary>
///     Holds bookkeeping data used to track the progress of an alt text generation operation triggered by imports.
/// </summary>
public abstract class ImportJobData(string operationName, string source, IBackgroundJob backgroundJob)
{
    /// <summary>
    /// Below any real percentage, so the first report, even 0, always advances.
    /// </summary>
    private const int NoProgressReported = -1;

    /// <summary>
    /// A fresh Guid per job makes ToString unique, so two imports from one source do not collide as
    /// job keys.
    /// </summary>
    public Guid Id { get; } = Guid.NewGuid();
    public string OperationName { get; } = operationName;
    public string Source { get; } = source;
    public IBackgroundJob BackgroundJob { get; } = backgroundJob;

    private readonly object progressUpdateLock = new();
    private int lastProgressPercentage = NoProgressReported;

    /// <summary>
    /// Serves as the job key, bulk operation name and id; changing the format affects the
    /// OperationName filter on progress messages.
    /// </summary>
    public override string ToString() => $"{Id} - {OperationName} - {Source}";

    /// <summary>
    ///     Advances the progress only if the new percentage is higher than the last one.
    /// </summary>
    /// <param name="progressPercentage">The latest progress percentage.</param>
    /// <returns><c>true</c> if progress was advanced; otherwise <c>false</c>.</returns>
    internal bool TryAdvanceProgress(int progressPercentage)
    {
        // Lock makes compare-and-set atomic across progress messages arriving on different
        // threads.
        lock (progressUpdateLock)
        {
            if (progressPercentage <= lastProgressPercentage)
            {
                return false;
            }

            lastProgressPercentage = progressPercentage;
            return true;
        }
    }
}
