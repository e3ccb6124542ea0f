using System.Threading.Tasks;

namespace Zaldaren.Translation;

/// <summary>
/// Creates translation language maps for a specific translation provider.
/// </summary>
public interface ITranslationLanguageMapFactory
{
    /// <summary>
    /// Asynchronously gets the language map for the translation provider.
    /// </summary>
    /// <returns>The language map for the translation provider.</returns>
    Task<ITranslationLanguageMap> GetTranslationLanguageMapAsync();
}
