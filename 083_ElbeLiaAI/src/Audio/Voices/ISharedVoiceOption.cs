/*
 * Defines a display string plus a flag that marks an "all" option.
 */
namespace ElbeLia.AI.Audio.Voices;

public interface ISharedVoiceOption
{
    string Display { get; }
    bool IsAll { get; }
}
