/*
 * Reasons an AI avatar generation can fail; Unknown is the default value.
 */
namespace ElbeLia.Ai.Avatars;

enum AiAvatarFailureReason
{
    Unknown,
    AudioTooLong,
    ValidationError,
    Connectivity
}
