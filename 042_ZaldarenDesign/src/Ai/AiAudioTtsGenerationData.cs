using System;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Translation;
using Newtonsoft.Json;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Ai;

/// <summary>
///     Represents a data that specifies the generation of audio from AI text-to-speech.
/// </summary>
[Serializable]
public sealed record AiAudioTtsGenerationData : IAiGenerationData, ITranslatableGenerationData, IClosedCaptionedGenerationData
{
    /// <summary>
    ///     The default stability value.
    /// </summary>
    public const double StabilityDefault = 0.5;

    /// <summary>
    ///     The default speed value.
    /// </summary>
    public const double SpeedDefault = 1;

    /// <summary>
    ///     The default similarity boost value.
    /// </summary>
    public const double SimilarityBoostDefault = 1;

    /// <summary>
    ///     The default style value.
    /// </summary>
    public const double StyleDefault = 0;

    /// <summary>
    ///     The default value for using speaker boost.
    /// </summary>
    public const bool SpeakerBoostDefault = true;

    /// <summary>
    ///     The <see cref="ModelId" /> value for the 'Multilingual v2' model.
    /// </summary>
    public const string MultilingualV2Id = "eleven_multilingual_v2";

    /// <summary>
    ///     The <see cref="ModelId" /> value for the 'Turbo v2.5' model.
    /// </summary>
    public const string TurboV25Id = "eleven_turbo_v2_5";

    /// <summary>
    ///     The <see cref="ModelId" /> value for the 'Flash v2.5' model.
    /// </summary>
    public const string FlashV25Id = "eleven_flash_v2_5";

    /// <summary>
    ///     The <see cref="ModelId" /> value for the 'Eleven v3' model.
    /// </summary>
    public const string ElevenV3Id = "eleven_v3";

    /// <summary>
    ///     The <see cref="ModelId" /> value of the default model.
    /// </summary>
    public const string ModelIdDefault = ElevenV3Id;

    /// <summary>
    ///     Default value for whether or not to generate text tracks that sync to the generated speech.
    /// </summary>
    public const bool GenerateClosedCaptionsDefault = true;

    /// <summary>
    ///     Initializes a new instance of the <see cref="AiAudioTtsGenerationData" /> class.
    /// </summary>
    /// <param name="text">
    ///     The text to use in text-to-speech.
    /// </param>
    /// <param name="generateClosedCaptions">
    ///     A value indicating whether or not to automatically create the track with the text.
    /// </param>
    public AiAudioTtsGenerationData( string text, bool generateClosedCaptions ) : this (
        text,
        generateClosedCaptions,
        StabilityDefault,
        SpeedDefault,
        SimilarityBoostDefault,
        StyleDefault,
        SpeakerBoostDefault,
        string.Empty,
        ModelIdDefault,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty )
    {
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="AiAudioTtsGenerationData" /> class.
    /// </summary>
    /// <param name="text">
    ///     The text to use in text-to-speech.
    /// </param>
    /// <param name="generateClosedCaptions">
    ///     A value indicating whether or not to automatically create the track with the text.
    /// </param>
    /// <param name="stability">
    ///     Determines how stable or variable the generated audio is across multiple generations.
    /// </param>
    /// <param name="speed">
    ///     Adjusts the speaking speed of the generated speech.
    /// </param>
    /// <param name="similarityBoost">
    ///     Controls how closely the generated audio matches the voice's original tone and timbre.
    /// </param>
    /// <param name="style">
    ///     Adjusts the expressive strength or emotional quality of the voice.
    /// </param>
    /// <param name="speakerBoost">
    ///     Improves the overall clarity and distinctiveness of the synthesized voice.
    /// </param>
    /// <param name="voiceId">
    ///     The voice identifier used to generate the audio.
    /// </param>
    /// <param name="modelId">
    ///     The AI model used to synthesize the audio.
    /// </param>
    /// <param name="publicVoiceId">
    ///     The public, shareable identifier of the voice, if applicable.
    /// </param>
    /// <param name="publicOwnerId">
    ///     The identifier of the user or entity that owns the public voice.
    /// </param>
    /// <param name="publicVoiceName">
    ///     The display name of the public voice.
    /// </param>
    /// <param name="sourceChecksum">
    ///     The checksum of the original text used to generate the audio.
    /// </param>
    /// <param name="localizedText">
    ///     Localized text for the project languages.
    /// </param>
    public AiAudioTtsGenerationData( string text,
                                     bool generateClosedCaptions,
                                     double stability,
                                     double speed,
                                     double similarityBoost,
                                     double style,
                                     bool speakerBoost,
                                     string voiceId,
                                     string modelId,
                                     string publicVoiceId,
                                     string publicOwnerId,
                                     string publicVoiceName,
                                     string sourceChecksum,
                                     LocalizedString localizedText = null )
    {
        // Values are stored unchanged, with no range checks. The short constructor passes
        // ModelIdDefault (eleven_v3) for the model and empty strings for the voice, public voice
        // and checksum fields.
        Text = text;
        GenerateClosedCaptions = generateClosedCaptions;
        Stability = stability;
        Speed = speed;
        SimilarityBoost = similarityBoost;
        Style = style;
        SpeakerBoost = speakerBoost;
        VoiceId = voiceId;
        ModelId = modelId;
        PublicVoiceId = publicVoiceId;
        PublicOwnerId = publicOwnerId;
        PublicVoiceName = publicVoiceName;
        SourceChecksum = sourceChecksum;
        // A null localizedText is allowed, and the LocalizedText getter creates an empty one on
        // first access.
        this.localizedText = localizedText;
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="AiAudioTtsGenerationData" /> class using an
    ///     existing instance to create an inner clone.
    /// </summary>
    /// <param name="other">
    ///     The original from which a deep clone is being made.
    /// </param>
    /// <param name="copyOptions">
    ///     The copy options that dictate how child objects and collections are cloned.
    /// </param>
    public AiAudioTtsGenerationData( AiAudioTtsGenerationData other, CopyOptions copyOptions )
    {
        // Strings and values are shared with the source, which is enough because they are
        // immutable. This is not the record copy constructor, so a with expression skips it and
        // copies the localizedText reference, leaving both instances sharing one LocalizedString.
        Text = other.Text;
        GenerateClosedCaptions = other.GenerateClosedCaptions;
        Stability = other.Stability;
        Speed = other.Speed;
        SimilarityBoost = other.SimilarityBoost;
        Style = other.Style;
        SpeakerBoost = other.SpeakerBoost;
        VoiceId = other.VoiceId;
        ModelId = other.ModelId;
        PublicVoiceId = other.PublicVoiceId;
        PublicOwnerId = other.PublicOwnerId;
        PublicVoiceName = other.PublicVoiceName;
        SourceChecksum = other.SourceChecksum;

        // Only the localized scripts go through ObjectCloner with copyOptions. Reading
        // other.LocalizedText rather than the field means a source whose field is still null gets
        // an empty LocalizedString created on it, and the copy receives a clone of that.
        localizedText = ObjectCloner.CloneMember( other.LocalizedText,
                                                  copyOptions,
                                                  null );
    }

    /// <summary>
    ///     Gets the text to use in text-to-speech.
    /// </summary>
    public string Text { get; private set; }

    /// <summary>
    ///     Gets a value indicating whether or not to automatically create the track with the text.
    /// </summary>
    public bool GenerateClosedCaptions { get; }

    /// <summary>
    ///     Gets how stable or variable the generated audio is across multiple generations.
    /// </summary>
    public double Stability { get; }

    /// <summary>
    ///     Gets the speaking speed of the generated speech.
    /// </summary>
    public double Speed { get; }

    /// <summary>
    ///     Gets how closely the generated audio matches the voice's original tone and timbre.
    /// </summary>
    public double SimilarityBoost { get; }

    /// <summary>
    ///     Gets the expressive strength or emotional quality of the voice.
    /// </summary>
    public double Style { get; }

    /// <summary>
    ///     Gets a value indicating whether the clarity of the synthesized voice is boosted.
    /// </summary>
    public bool SpeakerBoost { get; }

    /// <summary>
    ///     Gets the voice identifier used to generate the audio.
    /// </summary>
    public string VoiceId { get; }

    /// <summary>
    ///     Gets the AI model used to synthesize the audio.
    /// </summary>
    public string ModelId { get; }

    /// <summary>
    ///     Gets the public, shareable identifier of the voice, if applicable.
    /// </summary>
    public string PublicVoiceId { get; }

    /// <summary>
    ///     Gets the identifier of the user or entity that owns the public voice.
    /// </summary>
    public string PublicOwnerId { get; }

    /// <summary>
    ///     Gets the display name of the public voice.
    /// </summary>
    public string PublicVoiceName { get; }

    /// <summary>
    /// This field is created lazily by LocalizedText. Record equality compares it too, so an
    /// instance whose field is still null and one holding an empty LocalizedString compare unequal.
    /// Reading LocalizedText can therefore change the result of Equals.
    /// </summary>
    private LocalizedString localizedText;

    /// <summary>
    ///     Gets or sets the text to use in audio generation.
    /// </summary>
    /// <value>
    ///     The text to use in audio generation.
    /// </value>
    string ITranslatableGenerationData.Text
    {
        // This is an explicit implementation, so Text can be replaced only through
        // ITranslatableGenerationData while the public property stays read-only. Text and
        // SourceChecksum are the only members that change after construction. The generated
        // GetHashCode includes both, so changing either alters the hash of an instance already
        // stored in a hashed collection.
        get => Text;
        set => Text = value;
    }

    /// <summary>
    ///     Gets the localization strings.
    /// </summary>
    ILocalizedString ITranslatableGenerationData.LocalizedText => LocalizedText;

    /// <summary>
    ///     Gets the formatted scripts for each supported project language.
    /// </summary>
    public LocalizedString LocalizedText => localizedText ?? (localizedText = new());

    /// <summary>
    ///     Gets the script for the specified language.
    /// </summary>
    /// <remarks>
    ///     Pass a null or empty string for the Multilingual (or default) language.
    /// </remarks>
    /// <param name="language">
    ///     The language.
    /// </param>
    /// <returns>
    ///     The script for the specified language.
    /// </returns>
    public string GetScriptForLanguage( ILanguage language )
    {
        // Text is used for the primary language, for a null language, and for every language in a
        // single-language project.
        string defaultValue = Text;

        // Return language specific value for other languages
        if ( ProjectProvider.Current.IsMultiLanguageProject && language != null && !language.Equals( ProjectProvider.Current.Languages.PrimaryLanguage ) )
        {
            // Only a multi-language project asking for a non-primary language reaches here. The
            // localized entry is returned as is and never falls back to Text, even when that entry
            // is empty.
            return LocalizedText[ language, string.Empty ];
        }

        // Return default for default or missing localization
        if ( !string.IsNullOrEmpty( defaultValue ) )
        {
            return defaultValue;
        }

        // A null Text yields an empty string, so the primary-language path never returns null.
        return string.Empty;
    }

    /// <summary>
    ///     Gets or sets the source checksum of the entire source data used to create the generated audio.
    /// </summary>
    public string SourceChecksum { get; set; }
}
