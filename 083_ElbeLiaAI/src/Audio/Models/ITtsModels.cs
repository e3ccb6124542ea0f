using System.Threading;
using System.Threading.Tasks;
using ElbeLia.Ai.Audio.ViewModel;
using Zaldaren.Translation;

namespace ElbeLia.AI.Audio.Models;

/// <summary>
/// The text-to-speech models offered, and those the API lists for a language.
/// </summary>
internal interface ITtsModels
{
    TtsModel[] Models { get; }

    Task<TtsModel[]> GetModelsForLanguageAsync(ILanguage language, CancellationToken cancellationToken);

    Task<TtsModelWithDetails[]> GetModelsWithDetailsAsync(CancellationToken cancellationToken);
}
