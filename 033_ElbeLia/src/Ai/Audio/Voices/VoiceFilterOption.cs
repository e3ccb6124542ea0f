/*
 * A filter choice that carries a value, where CreateAllOption flags one choice as the catch-all
 * entry.
 */
namespace ElbeLia.Ai.Audio.Voices;

internal class VoiceFilterOption
{
    public bool IsAll { get; private set; }

    public string Value { get; }

    public VoiceFilterOption(string value) => Value = value;

    public static VoiceFilterOption CreateAllOption(string value) => new(value) { IsAll = true };
}
