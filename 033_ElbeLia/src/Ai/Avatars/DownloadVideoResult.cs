namespace ElbeLia.Ai.Avatars;

/// <summary>
/// How putting a generated avatar video into the project ended.
/// </summary>
internal enum DownloadVideoResult
{
    Success,
    Cancelled,
    DownloadFailed,
    VideoProcessingFailed,
}
