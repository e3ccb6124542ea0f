/*
 * Describes a target language by code and name, with formality, glossary and recent-use flags.
 */
namespace ElbeLia.Localization
{
    public interface ITranslatableLanguageItem
    {
        string Code { get; }
        bool SupportsFormality { get; }
        bool SupportsGlossary { get; }
        string Name { get; }
        bool RecentlyUsed { get; }
        string ToString();
    }
}
