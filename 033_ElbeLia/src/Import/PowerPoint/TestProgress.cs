/*
 * Reports progress to the console, printing each step at most once and never signalling
 * cancellation.
 */
using System;
using Zaldaren.Threading;
using Zaldaren;

namespace ElbeLia.Import.PowerPoint;

public sealed class TestProgress : IProgress
{
    private int lastProgress;

    public void UpdateProgress(int progressPercentage)
    {
        // The rounded value must be greater than the last one printed. So repeated or falling
        // values print nothing, and a value that rounds to 0 never prints, because lastProgress
        // starts at 0.
        progressPercentage = (int) CommonUtils.RoundToInterval(progressPercentage, 10);
        if (progressPercentage <= lastProgress)
        {
            return;
        }

        lastProgress = progressPercentage;
        Console.WriteLine("{0}% complete", progressPercentage);
    }

    public void SetStatusMessage(string statusMessage)
    {
        Console.WriteLine(statusMessage);
    }

    public bool Cancelled => false;

    public void SetProgressType(ProgressType progressType)
    {
    }
}
