/*
 * Snapshots an action's frame range, background frame, animation flag and source file name from an
 * IActionContainer, and keeps the container's original frames next to editable current ones. The
 * editable frames use -1 as an unset marker: while a frame is -1, its getter returns the original
 * value. Each setter logs through the capture logger only when the stored value changes.
 */
using Zaldaren.Diagnostics;
using Microsoft.Extensions.Logging;

namespace Zaldaren.Capture.Recording;

public sealed class ActionData : IActionData
{
    private readonly string name;

    public ActionData(IActionContainer container)
    {
        // Filename stays null when the container has no recording.
        if (container.Recording != null)
        {
            Filename = container.Recording.FbrFilename;
        }

        name = container.Name;

        Loggers.Capture.LogInformation(
            "Creating ActionData for {ActionName}",
            name ?? string.Empty);

        OriginalActionStartFrame = container.OriginalActionStartFrame;
        OriginalActionEndFrame = container.OriginalActionEndFrame;

        // Setting these first so that the logging of changes is accurate.
        ActionStartFrame = container.ActionStartFrame;
        ActionEndFrame = container.ActionEndFrame;

        OriginalBackgroundFrame = container.OriginalBackgroundImageFrame;

        // A missing original background frame (-1) falls back to the original start frame.
        if (OriginalBackgroundFrame == -1)
        {
            OriginalBackgroundFrame = OriginalActionStartFrame;
        }

        BackgroundFrame = container.BackgroundImageFrame;

        // Example: a container BackgroundImageFrame of -1 with ActionStartFrame 120 makes
        // BackgroundFrame 120, which is logged as a change from the initial -1. ActionStartFrame
        // is read through its getter here, so it may itself resolve to the original start frame.
        if (BackgroundFrame == -1)
        {
            BackgroundFrame = ActionStartFrame;
        }

        ShowAnimation = container.ShowAnimation;
    }

    /// <summary>
    /// ShowAnimation false selects Screenshot fine tuning, and true selects Movie.
    /// </summary>
    public FineTuningType FineTuningType => !ShowAnimation ? FineTuningType.Screenshot : FineTuningType.Movie;

    private string filename;
    public string Filename
    {
        get => filename;
        private set => filename = value;
    }

    private int originalActionStartFrame;

    public int OriginalActionStartFrame
    {
        get => originalActionStartFrame;
        private set => originalActionStartFrame = value;
    }

    private int originalActionEndFrame;

    public int OriginalActionEndFrame
    {
        get => originalActionEndFrame;
        private set => originalActionEndFrame = value;
    }

    private int originalBackgroundFrame;

    public int OriginalBackgroundFrame
    {
        get => originalBackgroundFrame;
        private set => originalBackgroundFrame = value;
    }

    private int actionStartFrame = -1;
    public int ActionStartFrame
    {
        // Setting -1 later clears the override, and the getter returns OriginalActionStartFrame
        // again. The setter compares against the raw field, so assigning a value equal to the
        // fallback still stores and logs it.
        get => actionStartFrame == -1 ? OriginalActionStartFrame : actionStartFrame;
        set
        {
            if (actionStartFrame != value)
            {
                actionStartFrame = value;
                Loggers.Capture.LogInformation(
                    "ActionData for {ActionName}: ActionStartFrame set to {ActionStartFrame}",
                    name ?? string.Empty,
                    actionStartFrame);
            }
        }
    }

    private int actionEndFrame = -1;
    public int ActionEndFrame
    {
        // Uses the same -1 fallback as ActionStartFrame, here to OriginalActionEndFrame.
        get => actionEndFrame == -1 ? OriginalActionEndFrame : actionEndFrame;
        set
        {
            if (actionEndFrame != value)
            {
                actionEndFrame = value;
                Loggers.Capture.LogInformation(
                    "ActionData for {ActionName}: ActionEndFrame set to {ActionEndFrame}",
                    name ?? string.Empty,
                    actionEndFrame);
            }
        }
    }

    private int backgroundFrame = -1;
    public int BackgroundFrame
    {
        // Falls back to OriginalBackgroundFrame, which the constructor has already moved off -1
        // unless the original start frame is itself -1.
        get => backgroundFrame == -1 ? OriginalBackgroundFrame : backgroundFrame;
        set
        {
            if (backgroundFrame != value)
            {
                backgroundFrame = value;
                Loggers.Capture.LogInformation(
                    "ActionData for {ActionName}: BackgroundFrame set to {BackgroundFrame}",
                    name ?? string.Empty,
                    backgroundFrame);
            }
        }
    }

    public bool ShowAnimation { get; set; }
}
