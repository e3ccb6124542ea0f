using Zaldaren.Translation;

namespace Zaldaren.Model;

/// <summary>
/// An object whose text the find and reference searches read, in the project's language or in a
/// given one.
/// </summary>
public interface ISupportsSearching
{
    string SearchString { get; }

    string SearchStringForLanguage(ILanguage language);
}
