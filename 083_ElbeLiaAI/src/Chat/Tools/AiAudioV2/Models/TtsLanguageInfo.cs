namespace ElbeLia.AI.Chat.Tools.AiAudioV2.Models;

using Zaldaren.ThreeSixty.Model.AI;

/// <summary>A TTS language supported by a specific model (code + display name).</summary>
internal sealed record TtsLanguageInfo(string Code, string Name) {
    /// <summary>
    /// Copies only the language code and display name, so the record keeps no reference to the API
    /// language object.
    /// </summary>
    public static TtsLanguageInfo From(AiTtsLanguage language) =>
        new(language.LanguageCode, language.Name);
}
