/*
 * Language filter option that holds the language code, which also serves as its analytics value.
 */
using ElbeLia.AI.Audio.Voices;

namespace ElbeLia.AI.Audio.AudioV2.ViewModel;

internal sealed class LanguageFilterOption(string display, string code) : VoiceFilterOption(display)
{
    public string Code { get; } = code;
    public override string AnalyticsValue => Code;
}
