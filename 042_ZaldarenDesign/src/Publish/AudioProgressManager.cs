using System.Reactive;
using System.Reactive.Linq;
using Zaldaren.Audio.Design;
using Zaldaren.Player;

namespace Zaldaren.Design.Publish;

/// <summary>
/// Forwards audio conversion progress to the player progress manager
/// </summary>
public sealed class AudioProgressManager : IAudioConversionProgress
{
    private readonly IPlayerService playerService;
    /// <summary>
    /// Each call steps once for every 10 percent, so a full run gives 10 steps.
    /// </summary>
    private const int TotalStepCount = 10;

    public AudioProgressManager(IPlayerService playerService)
    {
        this.playerService = playerService;
    }

    /// <summary>
    /// Gets/sets times we've received a progress update
    /// </summary>
    public int ProgressIncremented { get; set; }

    /// <summary>
    /// Updates progress as tasks complete.
    /// </summary>
    /// <param name="percentageDone">Percentage done coming from external task</param>
    public void Progress(int percentageDone)
    {
        // Integer division counts whole tens only. With percentageDone 47 and ProgressIncremented
        // 2, this gives 4 - 2 = 2 steps.
        var steps = (percentageDone / TotalStepCount) - ProgressIncremented;
        // When progress goes down, steps is negative and the loop does nothing.
        for (var i = 0; i < steps; i++)
        {
            playerService.Progress.StepProgress(PublishProgressSectionId.PublishCompiling);
        }
        // Set even when progress drops, so later steps are counted from the lower value.
        ProgressIncremented = percentageDone / TotalStepCount;
    }

    public void StatusMessage(string message)
    {
        // no-op
    }

    public void ProgressDone()
    {
        // no-op
    }

    public bool GetHideProgressWhenDone()
    {
        return false;
    }

    public void SetHideProgressWhenDone(bool value)
    {
        // no-op
    }

    public void SetProgressMax(int value)
    {
        // no-op
    }

    public int GetProgressMax()
    {
        return 100;
    }

    public int GetStep()
    {
        return 0;
    }

    public void ResetStep()
    {
        // no-op
    }

    public void Step()
    {
        // no-op
    }
}
