/*
 * Supplies the Legacy voices tab. It reuses the account-voices tab behaviour but draws its voices
 * from the manager's legacy list and hides itself once legacy voices are retired. Its filters are
 * gender, age and use-case, followed by language and accent filters built from the manager's
 * accents.
 */
using System.Collections.Generic;
using ElbeLia.AI.Audio.AudioV2.Voices;
using ElbeLia.AI.Audio.Voices;

namespace ElbeLia.AI.Audio.AudioV2.ViewModel;

/// <summary>
/// The Legacy tab, shown while legacy voices have not been retired.
/// </summary>
internal sealed class LegacyVoicesTabViewModel(VoicesViewModel parent, IAiVoicesManager voicesManager) :
    AccountVoicesTabViewModel(parent, voicesManager)
{
    public override VoiceTab Tab => VoiceTab.Legacy;

    /// <summary>
    /// Visibility is read from the manager on every access, so the tab disappears as soon as
    /// retirement is flagged.
    /// </summary>
    public override bool IsVisible => !voicesManager.AreLegacyVoicesRetired;

    protected override IReadOnlyList<ElbeLia.AI.Audio.AudioV2.Voices.AccountVoice> SourceVoices =>
        voicesManager.LegacyVoices;

    protected override List<VoiceFilter?> BuildFilters()
    {
        var filters = new List<VoiceFilter?>
        {
            CreateGenderFilter(),
            CreateAgeFilter(),
            CreateUseCaseFilter(null),
        };
        filters.AddRange(CreateLanguageAndAccentFilters(voicesManager.Accents));
        return filters;
    }
}
