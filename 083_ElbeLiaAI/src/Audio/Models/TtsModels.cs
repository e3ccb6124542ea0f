/*
 * Filters a fixed list of offered text-to-speech models against model descriptions fetched once
 * through IAiConnect. Models decides which models are offered, based on a feature flag. Both
 * public methods load the API list first, then keep only offered models that have a matching API
 * entry. For a language, that entry must also list the language's two- or three-letter code.
 * Results follow the order of Models.
 */
using ElbeLia.Ai.Audio.ViewModel;
using System.Linq;
using Zaldaren;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.AI;
using Zaldaren.Translation;
using Zaldaren.Configuration;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Audio.Models;

internal sealed class TtsModels(IAiConnect aiConnect) : ITtsModels
{
    /// <summary>
    /// Static, so every instance shares the first fetched list for the rest of the process; it is
    /// never refreshed.
    /// </summary>
    private static AiTtsModel[]? aiTtsModels;

    /// <summary>
    /// The flag only adds ElevenV4 at the front, and both methods return models in this order.
    /// </summary>
    public TtsModel[] Models =>
        Features.AiAudioElevenV4.IsAvailable(false)
            ? [TtsModel.ElevenV4, TtsModel.ElevenV3, TtsModel.MultilingualV2, TtsModel.FlashV25]
            : [TtsModel.ElevenV3, TtsModel.MultilingualV2, TtsModel.FlashV25];

    public async Task<TtsModel[]> GetModelsForLanguageAsync(ILanguage language, CancellationToken cancellationToken)
    {
        var apiModels = await EnsureApiModelsLoadedAsync(cancellationToken)
            .ConfigureAwait(false);

        // Collects the ids of offered API models whose language list contains a code equal,
        // ignoring case, to the language's two- or three-letter name; for example, an entry with
        // "DE" matches a language whose TwoLetterName is "de".
        var supportedModels = apiModels
            .Where(aiTtsModel =>
                Models.Any(model => model.Id == aiTtsModel.ModelId) &&
                aiTtsModel.Languages.Any(lang =>
                    GetTtsModelLanguageCodesForLanguage(language).Any(languageCode =>
                        languageCode.EqualsIgnoreCase(lang.LanguageCode))))
            .Select(ttsModel => ttsModel.ModelId)
            .ToList();

        // Filtering Models, rather than returning the collected ids, keeps the flag-driven order
        // and yields TtsModel values.
        return Models
            .Where(model => supportedModels.Contains(model.Id))
            .ToArray();
    }

    public async Task<TtsModelWithDetails[]> GetModelsWithDetailsAsync(CancellationToken cancellationToken)
    {
        var apiModels = await EnsureApiModelsLoadedAsync(cancellationToken)
            .ConfigureAwait(false);

        return Models
            .Select(model =>
            {
                // An offered model with no API entry is dropped below instead of being returned
                // without details.
                var apiModel = apiModels.FirstOrDefault(m => m.ModelId == model.Id);
                if (apiModel is null)
                {
                    return null;
                }

                return new TtsModelWithDetails(model, apiModel);
            })
            .Where(details => details is not null)
            .ToArray()!;
    }

    private async Task<AiTtsModel[]> EnsureApiModelsLoadedAsync(CancellationToken cancellationToken)
    {
        // The fetch runs only while the cache is null, so later calls skip it and ignore their
        // token.
        aiTtsModels ??= await aiConnect.GetAiTtsModelsAsync(cancellationToken).ConfigureAwait(false);

        return aiTtsModels;
    }

    private static IEnumerable<string> GetTtsModelLanguageCodesForLanguage(ILanguage language)
    {
        return [language.TwoLetterName, language.ThreeLetterName];
    }
}
