/*
 * Voice and model settings for AI avatar audio; init accessors allow setting each value only
 * during object initialization.
 */
namespace Zaldaren.Design.Ai.Avatars;

public interface IAiAvatarAudioSettings
{
    string Text { get; init; }
    string Model { get; init; }
    string ModelId { get; init; }
    string VoiceId { get; init; }
    double Stability { get; init; }
    string VoiceName { get; init; }
    double Similarity { get; init; }
    bool SpeakerBoost { get; init; }
    double StyleExaggeration { get; init; }
}
