/*
 * Marks connectivity, download-failure and unexpected avatar failures as retryable; every other
 * kind is not.
 */
namespace Zaldaren.Design.Shapes.AiAvatars;

public static class AiAvatarFailureKindExtensions
{
    public static bool IsRetryable(this AiAvatarFailureKind kind) =>
        kind is AiAvatarFailureKind.Connectivity or AiAvatarFailureKind.DownloadFailed
        or AiAvatarFailureKind.Unexpected;
}
