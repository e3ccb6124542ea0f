using MessagePack;
using Newtonsoft.Json;

namespace Zaldaren.Translation;

/// <summary>
/// A target language as the translation service takes it: the language tag and the formality to
/// translate with. Keys are property names.
/// </summary>
[MessagePackObject(true)]
public sealed record ApiTargetLanguage(
    [property: JsonProperty("languageTag")] string LanguageTag,
    [property: JsonProperty("formality")] Formality Formality);
