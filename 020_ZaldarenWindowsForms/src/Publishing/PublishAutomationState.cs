/*
 * Tracks one publish run's phase as a string, plus the output folder and files captured on
 * success. Queue, Validate and Begin clear recorded output before setting their phase, and
 * Complete maps the result flags to a final phase. Cancel and Fail keep any output already
 * recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Windows.Forms.Publishing;

internal sealed class PublishAutomationState
{
    public string Phase { get; private set; } = "ready";

    public string OutputDirectory { get; private set; } = string.Empty;

    public IReadOnlyList<string> OutputFiles { get; private set; } = Array.Empty<string>();

    /// <summary>
    /// "ready" and every final phase count as not in progress.
    /// </summary>
    public bool IsInProgress =>
        Phase is "queued" or "validating" or "publishing";

    public void Queue()
    {
        ResetOutput();
        Phase = "queued";
    }

    public void Validate()
    {
        ResetOutput();
        Phase = "validating";
    }

    public void Begin()
    {
        ResetOutput();
        Phase = "publishing";
    }

    public void Complete(PublishArgs args)
    {
        // Cancelled outranks Aborted, which outranks Success, so Cancelled and Success both true
        // gives "cancelled" and records no output.
        Phase = args.Cancelled
            ? "cancelled"
            : args.Aborted
                ? "aborted"
                : args.Success
                    ? "succeeded"
                    : "failed";

        if (Phase == "succeeded")
        {
            RecordOutput(args);
        }
    }

    public void Cancel()
    {
        Phase = "cancelled";
    }

    public void Fail()
    {
        Phase = "failed";
    }

    public void RecordOutput(PublishArgs args)
    {
        OutputDirectory = args.OutputFolder ?? string.Empty;
        // ToArray copies the files into a new array, and null Files becomes an empty list.
        OutputFiles = args.Files?.ToArray() ?? Array.Empty<string>();
    }

    private void ResetOutput()
    {
        OutputDirectory = string.Empty;
        OutputFiles = Array.Empty<string>();
    }
}
