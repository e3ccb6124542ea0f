using Zaldaren.Globalization;
using Zaldaren.Translation;

namespace Zaldaren.Design;

/// <summary>
/// Handles one translation text unit whose source changed since the language was translated.
/// </summary>
public delegate void TranslationItemUpdateProcessor(ITranslationTextUnit translationItem, ILanguage language);
