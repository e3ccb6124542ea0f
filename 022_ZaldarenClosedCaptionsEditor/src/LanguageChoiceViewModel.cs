/*
 * Pairs a display header with the language it stands for, as one item in a language choice.
 */
using Zaldaren.Translation;

namespace Zaldaren.ClosedCaptionsEditor;

public sealed class LanguageChoiceViewModel
{
    public string Header { get; }

    public ILanguage Language { get; }

    public LanguageChoiceViewModel(string header, ILanguage language)
    {
        this.Header = header;
        this.Language = language;
    }
}
