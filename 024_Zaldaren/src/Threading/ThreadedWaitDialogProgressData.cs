namespace Zaldaren.Threading;

/// <summary>
/// What a long operation reports to its wait dialog: the title and text to show, the step reached
/// of how many, and whether it may be cancelled or sent to the background. With
/// CheckIfRunInBackground set, a report only asks the dialog to fill in RunningInBackground.
/// </summary>
public sealed record ThreadedWaitDialogProgressData
{
    public string WaitMessage { get; set; }

    public string ProgressText { get; set; }

    public bool IsCancelable { get; set; }

    public bool IsRunnableInBackground { get; set; }

    public int CurrentStep { get; set; }

    public int TotalSteps { get; set; }

    public bool CheckIfRunInBackground { get; set; }

    public bool RunningInBackground { get; set; }

    /// <summary>Moves on by one step.</summary>
    public void Step()
    {
        CurrentStep++;
    }
}
