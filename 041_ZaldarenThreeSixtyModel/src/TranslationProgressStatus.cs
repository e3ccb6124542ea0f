/*
 * Holds translation progress statuses as lowercase string constants rather than an enum.
 * ReadyToTranslate and InsufficientCredits contain spaces, so their text must be matched exactly
 * as written.
 */
namespace Zaldaren.ThreeSixty.Model;

public static class TranslationProgressStatus
{
    public const string Complete = "complete";

    public const string Error = "error";

    public const string Translating = "translating";

    public const string Finalizing = "finalizing";

    public const string Received = "received";

    public const string Preparing = "preparing";

    public const string ReadyToTranslate = "ready to translate";

    public const string InsufficientCredits = "insufficient credits";
}
