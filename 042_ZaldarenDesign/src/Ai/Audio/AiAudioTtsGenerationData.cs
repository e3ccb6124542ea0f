/*
 * Holds the settings for turning a script into speech: voice tuning values with defaults and
 * ranges, voice and model ids, public voice details, a source checksum, and the script with its
 * per-language translations. Text changes through WithText, which copies, or in place through the
 * translation interface setter. GetScriptForLanguage chooses between a translation and the base
 * Text.
 */
using Zaldaren.Configuration;
using Zaldaren.Design.Localization.Properties;
using MessagePack;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using Zaldaren.Translation;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Ai.Audio;
[Serializable]
public sealed record AiAudioTtsGenerationData : IAiAudioGenerationData, ITranslatableGenerationData, IClosedCaptionedGenerationData
{
    public const double StabilityDefault = 0.50;
    public const double StabilityMin = 0.00;
    public const double StabilityMax = 1.00;

    public const double SpeedDefault = 1.00;
    public const double SpeedMin = 0.70;
    public const double SpeedMax = 1.20;

    public const double SimilarityBoostDefault = 1.00;
    public const double SimilarityBoostMin = 0.00;
    public const double SimilarityBoostMax = 1.00;

    public const double StyleDefault = 0.00;
    public const double StyleMin = 0.00;
    public const double StyleMax = 1.00;

    public const bool SpeakerBoostDefault = true;

    public const string MultilingualV2Id = "eleven_multilingual_v2";
    public const string TurboV25Id = "eleven_turbo_v2_5";
    public const string FlashV25Id = "eleven_flash_v2_5";
    public const string ElevenV3Id = "eleven_v3";
    public const string ElevenV4Id = "eleven_v4";

    public const string DefaultVoiceId = "FGY2WhTYpPnrIDTdsKH5";
    public const bool GenerateClosedCaptionsDefault = true;
    private Localization.Properties.LocalizedString localizedText;

    /// <summary>
    /// This is read on each access, so new data takes the v4 model only while that feature is
    /// available. Existing data keeps the ModelId it was built with.
    /// </summary>
    public static string DefaultModelId
    {
        get
        {
            if (Features.AiAudioElevenV4.IsAvailable(false)) return ElevenV4Id;
            return ElevenV3Id;
        }
    }

    public string Text { get; private set; }

    public bool GenerateClosedCaptions { get; }

    public double Stability { get; }

    public double Speed { get; }

    public double SimilarityBoost { get; }

    public double Style { get; }

    public bool SpeakerBoost { get; }

    public string VoiceId { get; }

    public string ModelId { get; }

    public string PublicVoiceId { get; }

    public string PublicOwnerId { get; }

    public string PublicVoiceName { get; }

    public string SourceChecksum { get; set; }

    /// <summary>
    /// The LocalizedString is created on first read, so the field may stay null until then.
    /// </summary>
    public LocalizedString LocalizedText => localizedText ??= new LocalizedString();
    string ITranslatableGenerationData.Text { get => Text; set => Text = value; }
    ILocalizedString ITranslatableGenerationData.LocalizedText => LocalizedText;

    public AiAudioTtsGenerationData(
        string text,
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
        [AllowNull] LocalizedString localizedText = null)
    {
        this.Text = text;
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
        this.localizedText = localizedText;
    }

    /// <summary>
    /// Voice id, public voice details and checksum start empty, and the model comes from
    /// DefaultModelId at construction time.
    /// </summary>
    public AiAudioTtsGenerationData(string text, bool generateClosedCaptions) : this(
        text, generateClosedCaptions, StabilityDefault, SpeedDefault,
        SimilarityBoostDefault, StyleDefault, SpeakerBoostDefault,
        string.Empty, DefaultModelId, string.Empty, string.Empty, string.Empty, string.Empty
    )
    {
    }

    /// <summary>
    /// The chained constructor runs first and leaves VoiceId empty, so the body then sets the
    /// default voice.
    /// </summary>
    public AiAudioTtsGenerationData() : this(string.Empty, GenerateClosedCaptionsDefault)
    {
        VoiceId = DefaultVoiceId;
    }

    /// <summary>
    /// Unlike a with-copy, which shares the LocalizedText object, this gives the new instance its
    /// own clone.
    /// </summary>
    public AiAudioTtsGenerationData(AiAudioTtsGenerationData other, CopyOptions copyOptions)
    {
        this.Text = other.Text;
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
        // Reading other.LocalizedText creates an empty LocalizedString on the source when it had
        // none, so the cloner is never handed the null field.
        localizedText = ObjectCloner.CloneMember(other.LocalizedText, copyOptions);
    }


    /// <summary>
    /// When the text is unchanged, this returns the same instance instead of a copy.
    /// </summary>
    public AiAudioTtsGenerationData WithText(string text) =>
        text == Text ? this : this with { Text = text };

    public string GetScriptForLanguage(ILanguage language)
    {
        var script = this.Text;

        // A translation is used only when the project is multi-language, the language is non-null
        // and it is marked translated. Otherwise the base Text is used.
        if (ProjectProvider.Current.IsMultiLanguageProject && language is not null && ProjectProvider.Current.Languages.IsTranslated(language))
        {
            var localized = LocalizedText[language, string.Empty];
            // A translated language is expected to have a non-empty entry. Where asserts are off,
            // an empty entry is returned as is, with no fallback to Text.
            Debug.Assert(!string.IsNullOrEmpty(localized));
            return localized;
        }

        // A null Text comes back as an empty string.
        if (!string.IsNullOrEmpty(script)) return script;
        return string.Empty;
    }
}
