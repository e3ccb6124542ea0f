/*
 * Lists the failure kinds an AI avatar shape can report; None is the first, zero-valued member.
 */
namespace Zaldaren.Design.Shapes.AiAvatars;

public enum AiAvatarFailureKind
{
    None,
    Connectivity,
    Unexpected,
    ValidationError,
    AudioTooLong,
    UrlExpired,
    DownloadFailed,
    VideoProcessingFailed,
    CreditsDepleted,
    CreditsNotEnabled,
    CreditsUnavailable,
    InactiveSubscription,
}
