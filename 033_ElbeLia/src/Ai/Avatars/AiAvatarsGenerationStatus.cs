/*
 * Holds the state of an AI avatar generation request, including the video url, an asset id and
 * failure details, and maps the free-text Status to a generation status value.
 */
namespace ElbeLia.Ai.Avatars;

// AI avatar generation status: status text of an avatar generation request mapped to a status
// value, with the video url, asset id and failure reason and code.
public sealed class AiAvatarsGenerationStatus
{
    public const string StatusFailure = "failure";

    const string StatusInitializing = "initializing";
    const string StatusPending = "pending";
    const string StatusProcessing = "processing";
    const string StatusComplete = "complete";
    const string StatusSuccess = "success";
    const string StatusError = "error";

    public string Id { get; set; }

    public string GenerationRequestId { get; set; }
    /// <summary>
    /// Defaults to initializing, so a newly created instance reports InProgress until Status is
    /// set.
    /// </summary>
    public string Status { get; set; } = StatusInitializing;

    public AiAvatarGenerationStatus StatusEnum
    {
        get
        {
            if (string.IsNullOrEmpty(Status))
            {
                return AiAvatarGenerationStatus.None;
            }

            // Matching is case-insensitive through ToLowerInvariant. Processing or PENDING give
            // InProgress, complete and success give Success, failure and error give Error, and
            // null, empty or any other text gives None.
            switch (Status.ToLowerInvariant())
            {
                case StatusInitializing:
                case StatusPending:
                case StatusProcessing:
                    return AiAvatarGenerationStatus.InProgress;
                case StatusSuccess:
                case StatusComplete:
                    return AiAvatarGenerationStatus.Success;
                case StatusFailure:
                case StatusError:
                    return AiAvatarGenerationStatus.Error;
                default:
                    return AiAvatarGenerationStatus.None;
            }
        }
    }

    public string VideoUrl { get; set; }

    public string FoundryAssetId { get; set; }

    public string FailureReason { get; set; }

    public string FailureCode { get; set; }
}
