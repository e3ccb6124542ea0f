/*
 * Lists kinds of AI image error; Generic is 0, the default.
 */
namespace ElbeLia.AI.Utils;

public enum AiImageErrorType {
    Generic,
    Timeout,
    RateLimited,
    NaughtyPrompt,
    NaughtyStyle,
    ImageModeration,
    LegalReasons
}
