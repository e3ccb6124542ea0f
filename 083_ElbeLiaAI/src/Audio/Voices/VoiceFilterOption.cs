/*
 * Holds one voice filter choice; the static factory builds the option that stands for all values,
 * the only way IsAll becomes true.
 */
namespace ElbeLia.AI.Audio.Voices;

internal class VoiceFilterOption
{
    public bool IsAll { get; private set; } = false;

    public string Value { get; }

    /// <summary>
    /// Defaults to Value; subclasses may override it.
    /// </summary>
    public virtual string AnalyticsValue => Value;

    public VoiceFilterOption(string value)
    {
        Value = value;
    }

    public static VoiceFilterOption CreateAllOption(string value)
    {
        return new VoiceFilterOption(value)
        {
            IsAll = true,
        };
    }
}
