namespace ElbeLia.AI.Audio.Voices;

/// <summary>
/// An option of a shared (community) voices list, e.g. a sort order: its shown text and the value it stands for.
/// </summary>
public sealed class SharedVoiceOption<T>(string display, T value) : ISharedVoiceOption
{
    public string Display { get; } = display;

    public T Value { get; } = value;

    public bool IsAll => false;
}
