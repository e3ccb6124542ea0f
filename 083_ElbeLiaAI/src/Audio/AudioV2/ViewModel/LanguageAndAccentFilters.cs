/*
 * Keeps the language and accent filters in step. The language options are the distinct languages
 * found in the accent list, and the accent options are the accents of the selected language.
 * Changing the language rebuilds the accent options.
 */
using System.Collections.Generic;
using System.Linq;
using ElbeLia.AI.Audio.Voices;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.AI.Audio.AudioV2.ViewModel;

/// <summary>
/// Groups the paired Language and Accent combo filters used by the AI voice tabs.
/// </summary>
internal sealed class LanguageAndAccentFilters
{
    public VoiceFilter LanguageFilter { get; }
    public VoiceFilter AccentFilter { get; }
    public string? SelectedLanguage => (LanguageFilter.SelectedOption as LanguageFilterOption)?.Code;
    public AiConnectVoiceAccent? SelectedAccent => (AccentFilter.SelectedOption as AccentFilterOption)?.Accent;
    public bool HasAccents => accents.Count > 0;
    private IReadOnlyList<AiConnectVoiceAccent> accents = [];  // Accents for Language and Accent filters

    public LanguageAndAccentFilters(VoiceFilter languageFilter, VoiceFilter accentFilter)
    {
        LanguageFilter = languageFilter;
        AccentFilter = accentFilter;
        // Indexes Options[0], so both filters must already hold at least one option. The accent
        // filter stays disabled until a language is chosen.
        LanguageFilter.SelectedOption = LanguageFilter.Options[0];
        AccentFilter.SelectedOption = AccentFilter.Options[0];
        AccentFilter.IsEnabled = false;
        LanguageFilter.SelectionChanged += (_, _) =>
        {
            UpdateAccentOptions();
        };
    }

    /// <summary>
    /// For example, three accents spread over two languages give two language options, sorted by
    /// display text.
    /// </summary>
    public void SetAccents(IReadOnlyList<AiConnectVoiceAccent> voiceAccents)
    {
        accents = voiceAccents;
        LanguageFilter.ReplaceOptions(voiceAccents
            .Select(accent => accent.Language)
            .Distinct()
            .Select(code => new LanguageFilterOption(VoiceHelper.GetLanguage(code, true), code))
            .OrderBy(o => o.Value, VoiceHelper.FilterOptionComparer));
        UpdateAccentOptions();
    }

    /// <summary>
    /// With no language selected the code is null, so only accents whose Language is null would
    /// match, and the accent filter is disabled.
    /// </summary>
    private void UpdateAccentOptions()
    {
        string? languageCode = SelectedLanguage;
        AccentFilter.ReplaceOptions(accents
            .Where(accent => accent.Language == languageCode)
            .Select(accent => new AccentFilterOption(accent))
            .OrderBy(o => o.Value, VoiceHelper.FilterOptionComparer));
        AccentFilter.IsEnabled = languageCode is not null;
    }
}
