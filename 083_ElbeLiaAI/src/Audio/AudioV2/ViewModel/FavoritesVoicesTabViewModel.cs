using System.Collections.Generic;
using ElbeLia.AI.Audio.AudioV2.Voices;
using ElbeLia.AI.Audio.Voices;

namespace ElbeLia.AI.Audio.AudioV2.ViewModel;

/// <summary>
/// View model for the Favorites tab in the AI voices picker.
/// </summary>
internal sealed class FavoritesVoicesTabViewModel //-V3073
    (VoicesViewModel parent, IAiVoicesManager voicesManager)
    : AccountVoicesTabViewModel(parent, voicesManager)
{
    public override VoiceTab Tab => VoiceTab.Favorites;

    protected override IReadOnlyList<AccountVoice> SourceVoices => voicesManager.FavoriteVoices;

    /// <summary>
    /// The use-case filter only applies to card voices with IsZaldaren set; other voices are
    /// excluded by its predicate.
    /// </summary>
    protected override List<VoiceFilter> BuildFilters()
    {
        List<VoiceFilter> filters =
        [
            CreateGenderFilter(),
            CreateAgeFilter(),
            CreateUseCaseFilter(voice => voice is CardVoice { IsZaldaren: true }),
        ];
        // Language and accent filters stay adjacent so the accent filter follows the language it
        // depends on.
        filters.AddRange(CreateLanguageAndAccentFilters(voicesManager.Accents));
        filters.Add(CreateNoticePeriodFilter());

        return filters;
    }
}
