namespace ElbeLia.Ai.Images;

/// <summary>Where a region's live edit stands: not started, running, its result ready to show, or applied.</summary>
internal enum AiImageEditLiveStatus
{
    Idle,
    Working,
    Ready,
    Done
}
