/*
 * Holds the AI avatar media for one item. The primary language's audio, video and generation ids
 * live directly on the object, while media for other languages sits in a dictionary keyed by
 * language name, each entry holding the same per-language fields. Lookups treat a null language, a
 * null language set or the primary language as the object itself, so callers get one
 * IAiAvatarLanguageMedia shape either way. CreateXElement and ReadXElement map the whole object to
 * and from an avatarMedia element, using the same helpers for the primary media and every
 * translated entry. The copy constructor clones each member through ObjectCloner.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;

namespace Zaldaren.Design.Ai.Avatars;

[Serializable]
public sealed class AiAvatarMedia : IAiAvatarMedia, IAiAvatarLanguageMedia
{
    /// <summary>
    /// Element and attribute names shared by the writer and the reader; AudioUrl and VideoUrl both
    /// map to "url" without clashing because they sit on separate audio and video elements.
    /// </summary>
    public static class SerializationConstants
    {
        public const string AvatarMedia = "avatarMedia";
        public const string Audio = "audio";
        public const string Video = "video";
        public const string AudioSettings = "audioSettings";
        public const string CharacterId = "characterId";
        public const string ImageEditPrompt = "imageEditPrompt";
        public const string FilenameSlug = "filenameSlug";
        public const string LocalizedTranscript = "localizedTranscript";
        public const string LanguageMediaList = "languageMediaList";
        public const string LanguageMediaEntry = "languageMedia";
        public const string LanguageName = "lang";
        public const string VideoUrl = "url";
        public const string Thumbnail = "thumbnail";
        public const string AudioUrl = "url";
        public const string AudioKey = "audioKey";
        public const string Transcript = "transcript";
        public const string Text = "text";
        public const string Model = "model";
        public const string ModelId = "modelId";
        public const string VoiceId = "voiceId";
        public const string Stability = "stability";
        public const string VoiceName = "voiceName";
        public const string Similarity = "similarity";
        public const string SpeakerBoost = "speakerBoost";
        public const string StyleExaggeration = "styleExaggeration";
        public const string IterationCount = "iterationCount";
        public const string GenerationJobId = "generationJobId";
        public const string AiConnectJobId = "aiConnectJobId";
        public const string GenerationRequestId = "generationRequestId";
    }

    /// <summary>
    /// Backing field for LocalizedTranscript; it stays null until the property is first read or
    /// until ReadXElement finds a transcript element.
    /// </summary>
    private LocalizedString localizedTranscript;
    /// <summary>
    /// Media for non-primary languages, keyed by language name with case ignored, so "fr" and "FR"
    /// name one entry; it is not readonly because the copy constructor replaces it with a clone.
    /// </summary>
    private ConcurrentDictionary<string, AiAvatarLanguageMedia> languageMedia = new(StringComparer.OrdinalIgnoreCase);

    public IAiAvatarAudioMedia Audio { get; set; }

    public IAiAvatarVideoMedia Video { get; set; }

    public string CharacterId { get; set; }

    public string ImageEditPrompt { get; set; }

    public string FilenameSlug { get; set; }

    /// <summary>
    /// Reading this creates an empty transcript on demand, so it is never null, but reading it also
    /// changes the object's state.
    /// </summary>
    public LocalizedString LocalizedTranscript => localizedTranscript ??= new LocalizedString();
    public int IterationCount { get; set; }
    public Guid GenerationJobId { get; set; }
    public string AiConnectJobId { get; set; }
    public string GenerationRequestId { get; set; }

    /// <summary>
    /// Builds a new dictionary on each access, so callers iterate a snapshot that later adds or
    /// removes on the store do not change.
    /// </summary>
    public IReadOnlyDictionary<string, IAiAvatarLanguageMedia> TranslatedLanguageMedia =>
        languageMedia.ToDictionary(
            kvp => kvp.Key,
            kvp => (IAiAvatarLanguageMedia)kvp.Value,
            StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Primary requests return this object itself; other languages return their stored entry, or
    /// null when none was recorded, with no fallback.
    /// </summary>
    public IAiAvatarLanguageMedia GetLanguageMedia(ILanguage language, ILanguages languages)
    {
        if (IsPrimary(language, languages))
        {
            return this;
        }

        return languageMedia.TryGetValue(language.Name, out var media) ? media : null;
    }

    /// <summary>
    /// Same lookup as GetLanguageMedia, but a language without its own entry falls back to the
    /// primary media, so the result is never null.
    /// </summary>
    public IAiAvatarLanguageMedia GetEffectiveLanguageMedia(ILanguage language, ILanguages languages)
    {
        return GetLanguageMedia(language, languages) ?? this;
    }

    /// <summary>
    /// GetOrAdd makes create-if-missing a single step on the concurrent dictionary; a new entry
    /// starts empty.
    /// </summary>
    public IAiAvatarLanguageMedia GetOrCreateLanguageMedia(ILanguage language, ILanguages languages)
    {
        if (IsPrimary(language, languages))
        {
            return this;
        }

        return languageMedia.GetOrAdd(language.Name, _ => new AiAvatarLanguageMedia());
    }

    /// <summary>
    /// The primary media is this object and cannot be removed, so the call does nothing for it;
    /// removing a language with no entry also does nothing.
    /// </summary>
    public void RemoveLanguageMedia(ILanguage language, ILanguages languages)
    {
        if (IsPrimary(language, languages))
        {
            return;
        }

        languageMedia.TryRemove(language.Name, out _);
    }

    /// <summary>
    /// Yields the primary language first, then each translated entry whose name the language set
    /// resolves; names it does not resolve are skipped. With a null language set the sequence holds
    /// a single null.
    /// </summary>
    public IEnumerable<ILanguage> GetRecordedLanguages(ILanguages languages)
    {
        yield return languages?.PrimaryLanguage;

        foreach (var name in TranslatedLanguageMedia.Keys)
        {
            var language = languages?.GetLanguage(name);
            if (language != null)
            {
                yield return language;
            }
        }
    }

    /// <summary>
    /// Tells whether a change to the given language's media shows in the current display language.
    /// Example: French is displayed and has no French entry, so a change to the primary media
    /// returns true because French falls back to primary; once French has its own entry, the same
    /// call returns false. A change to French counts only while French is displayed. With no
    /// language set, every change counts.
    /// </summary>
    public bool IsDisplayedLanguageAffected(ILanguage language, ILanguages languages)
    {
        if (languages == null)
        {
            return true;
        }

        if (language == null || languages.IsPrimary(language))
        {
            return languages.IsDisplayingPrimaryLanguage() || GetLanguageMedia(languages.DisplayLanguage, languages) == null;
        }

        return Equals(languages.DisplayLanguage, language);
    }

    /// <summary>
    /// Rule behind every lookup here: missing language information is treated as the primary
    /// language.
    /// </summary>
    private static bool IsPrimary(ILanguage language, ILanguages languages)
    {
        return language == null || languages == null || languages.IsPrimary(language);
    }

    public AiAvatarMedia()
    {
    }

    /// <summary>
    /// Reads other.LocalizedTranscript through the property, which creates an empty transcript on
    /// other if it had none.
    /// </summary>
    public AiAvatarMedia(AiAvatarMedia other, CopyOptions copyOptions)
    {
        Audio = ObjectCloner.CloneMember(other.Audio, copyOptions);
        Video = ObjectCloner.CloneMember(other.Video, copyOptions);
        CharacterId = other.CharacterId;
        ImageEditPrompt = other.ImageEditPrompt;
        FilenameSlug = other.FilenameSlug;
        localizedTranscript = ObjectCloner.CloneMember(other.LocalizedTranscript, copyOptions);
        IterationCount = other.IterationCount;
        GenerationJobId = other.GenerationJobId;
        AiConnectJobId = other.AiConnectJobId;
        GenerationRequestId = other.GenerationRequestId;
        languageMedia = ObjectCloner.CloneMember(other.languageMedia, copyOptions);
    }

    /// <summary>
    /// When the writer targets one language, that language's media, or the primary media if it has
    /// none, is written as the element's own media, and the transcript and translation list are
    /// left out. A writer with no language writes the primary media plus both of those.
    /// CharacterId, ImageEditPrompt and FilenameSlug always come from the primary object.
    /// </summary>
    public static XElement CreateXElement(IAiAvatarMedia media, IXWriter writer, ILanguages languages = null)
    {
        var media0 = writer.Language == null
            ? (IAiAvatarLanguageMedia)media
            : media.GetLanguageMedia(writer.Language, languages) ?? media;

        var element = new XElement(SerializationConstants.AvatarMedia);

        AddLanguageMediaAttributes(element, media0);
        if (media.CharacterId != null)
        {
            element.Add(new XAttribute(SerializationConstants.CharacterId, media.CharacterId));
        }

        if (media.ImageEditPrompt != null)
        {
            element.Add(new XAttribute(SerializationConstants.ImageEditPrompt, media.ImageEditPrompt));
        }

        if (media.FilenameSlug != null)
        {
            element.Add(new XAttribute(SerializationConstants.FilenameSlug, media.FilenameSlug));
        }

        // The localized transcript and the translated list appear only in the language-neutral
        // output; each registers the LocalizationTextToSpeechScripts feature reference when it is
        // written.
        if (writer.Language == null)
        {
            if (media.LocalizedTranscript.Values.Any())
            {
                element.Add(media.LocalizedTranscript.CreateXElement(writer, SerializationConstants.LocalizedTranscript));
                writer.AddFeatureReference("LocalizationTextToSpeechScripts");
            }

            var translated = CreateTranslatedLanguageMediaElement(media, writer);
            if (translated != null)
            {
                element.Add(translated);
            }
        }

        return element;
    }

    /// <summary>
    /// Writes the per-language fields for both the primary media and each translated entry; audio
    /// and video become child elements and the rest become attributes. IterationCount is always
    /// written, even when 0, while an empty GenerationJobId and null ids are omitted, which matches
    /// the defaults ReadLanguageMediaAttributes restores.
    /// </summary>
    private static void AddLanguageMediaAttributes(XElement element, IAiAvatarLanguageMedia media)
    {
        if (media.Audio != null)
        {
            element.Add(CreateAudioElement(media.Audio));
        }

        if (media.Video != null)
        {
            element.Add(CreateVideoElement(media.Video));
        }

        element.Add(new XAttribute(SerializationConstants.IterationCount, media.IterationCount));
        if (media.GenerationJobId != Guid.Empty)
        {
            element.Add(new XAttribute(SerializationConstants.GenerationJobId, media.GenerationJobId));
        }

        if (media.AiConnectJobId != null)
        {
            element.Add(new XAttribute(SerializationConstants.AiConnectJobId, media.AiConnectJobId));
        }

        if (media.GenerationRequestId != null)
        {
            element.Add(new XAttribute(SerializationConstants.GenerationRequestId, media.GenerationRequestId));
        }

    }

    /// <summary>
    /// Returns null when there are no translations, so no empty list element is written; each entry
    /// carries its language name in a lang attribute.
    /// </summary>
    private static XElement CreateTranslatedLanguageMediaElement(IAiAvatarMedia media, IXWriter writer)
    {
        var translated = media.TranslatedLanguageMedia;
        if (translated.Count == 0)
        {
            return null;
        }

        var list = new XElement(SerializationConstants.LanguageMediaList);
        foreach (var kvp in translated)
        {
            var entry = new XElement(SerializationConstants.LanguageMediaEntry, new XAttribute(SerializationConstants.LanguageName, kvp.Key));
            AddLanguageMediaAttributes(entry, kvp.Value);
            list.Add(entry);
        }

        writer.AddFeatureReference("LocalizationTextToSpeechScripts");
        return list;
    }

    /// <summary>
    /// Looks for avatarMedia as a child of the given parent and returns null when either is
    /// missing. Reads the shared attributes first, then the primary media from the same element,
    /// then the transcript and the translated entries.
    /// </summary>
    public static IAiAvatarMedia ReadXElement(XElement parentElement, IXContext context)
    {
        var element = parentElement?.Element(SerializationConstants.AvatarMedia);
        if (element == null)
        {
            return null;
        }

        var media = new AiAvatarMedia
        {
            CharacterId = (string)element.Attribute(SerializationConstants.CharacterId),
            ImageEditPrompt = (string)element.Attribute(SerializationConstants.ImageEditPrompt),
            FilenameSlug = (string)element.Attribute(SerializationConstants.FilenameSlug)
        };

        ReadLanguageMediaAttributes(element, media);

        var transcriptElement = element.Element(SerializationConstants.LocalizedTranscript);
        if (transcriptElement != null)
        {
            media.localizedTranscript = new LocalizedString(transcriptElement, context);
        }

        var languageList = element.Element(SerializationConstants.LanguageMediaList);
        if (languageList != null)
        {
            foreach (var entry in languageList.Elements(SerializationConstants.LanguageMediaEntry))
            {
                var languageName = (string)entry.Attribute(SerializationConstants.LanguageName);
                // An entry without a language name cannot be keyed, so it is dropped.
                if (string.IsNullOrEmpty(languageName))
                {
                    continue;
                }

                var languageMedia = new AiAvatarLanguageMedia();
                ReadLanguageMediaAttributes(entry, languageMedia);
                // This assigns through the indexer, so a later entry with the same name in any
                // letter case replaces the earlier one.
                media.languageMedia[languageName] = languageMedia;
            }
        }

        return media;
    }

    /// <summary>
    /// When aiConnectJobId is absent, the generationRequestId value moves into AiConnectJobId and
    /// GenerationRequestId is left null. Example: an element with only generationRequestId="r1"
    /// reads back as AiConnectJobId "r1" and GenerationRequestId null; when both attributes are
    /// present, each keeps its own value.
    /// </summary>
    private static void ReadLanguageMediaAttributes(XElement element, IAiAvatarLanguageMedia media)
    {
        var generationJobId = (string)element.Attribute(SerializationConstants.GenerationJobId);
        var aiConnectJobId = (string)element.Attribute(SerializationConstants.AiConnectJobId);
        var generationRequestId = (string)element.Attribute(SerializationConstants.GenerationRequestId);
        if (aiConnectJobId == null)
        {
            aiConnectJobId = generationRequestId;
            generationRequestId = null;
        }

        // A missing count reads as 0; a non-numeric value makes the nullable int cast throw.
        media.IterationCount = (int?)element.Attribute(SerializationConstants.IterationCount) ?? 0;
        // A missing or unparseable job id becomes Guid.Empty, the same value the writer leaves
        // out.
        media.GenerationJobId = generationJobId != null && Guid.TryParse(generationJobId, out var guid) ? guid : Guid.Empty;
        media.AiConnectJobId = aiConnectJobId;
        media.GenerationRequestId = generationRequestId;

        var audioElement = element.Element(SerializationConstants.Audio);
        if (audioElement != null)
        {
            media.Audio = ReadAudioMedia(audioElement);
        }

        var videoElement = element.Element(SerializationConstants.Video);
        if (videoElement != null)
        {
            media.Video = ReadVideoMedia(videoElement);
        }
    }

    /// <summary>
    /// Stores the whole media object under the avatarMedia key; SetObjectData reads it back from an
    /// entry with that same key.
    /// </summary>
    public static void GetObjectData(SerializationInfo info, IAiAvatarMedia media)
    {
        info.AddValue(SerializationConstants.AvatarMedia, media);
    }

    public static bool SetObjectData(SerializationEntry entry, out IAiAvatarMedia media)
    {
        return Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, SerializationConstants.AvatarMedia, out media);
    }

    private static XElement CreateAudioElement(IAiAvatarAudioMedia audio)
    {
        // XElement ignores null content, so each missing string leaves out its attribute.
        var element = new XElement(SerializationConstants.Audio,
            audio.Url != null ? new XAttribute(SerializationConstants.AudioUrl, audio.Url) : null,
            audio.AudioKey != null ? new XAttribute(SerializationConstants.AudioKey, audio.AudioKey) : null,
            audio.Transcript != null ? new XAttribute(SerializationConstants.Transcript, audio.Transcript) : null);

        if (audio.AiAvatarAudioSettings != null)
        {
            element.Add(CreateAudioSettingsElement(audio.AiAvatarAudioSettings));
        }

        return element;
    }

    private static XElement CreateAudioSettingsElement(IAiAvatarAudioSettings settings)
    {
        // Stability, Similarity, SpeakerBoost and StyleExaggeration are always written; only the
        // string fields are optional.
        return new XElement(SerializationConstants.AudioSettings,
            settings.Text != null ? new XAttribute(SerializationConstants.Text, settings.Text) : null,
            settings.Model != null ? new XAttribute(SerializationConstants.Model, settings.Model) : null,
            settings.ModelId != null ? new XAttribute(SerializationConstants.ModelId, settings.ModelId) : null,
            settings.VoiceId != null ? new XAttribute(SerializationConstants.VoiceId, settings.VoiceId) : null,
            new XAttribute(SerializationConstants.Stability, settings.Stability),
            settings.VoiceName != null ? new XAttribute(SerializationConstants.VoiceName, settings.VoiceName) : null,
            new XAttribute(SerializationConstants.Similarity, settings.Similarity),
            new XAttribute(SerializationConstants.SpeakerBoost, settings.SpeakerBoost),
            new XAttribute(SerializationConstants.StyleExaggeration, settings.StyleExaggeration));
    }

    private static XElement CreateVideoElement(IAiAvatarVideoMedia video)
    {
        return new XElement(SerializationConstants.Video,
            video.Url != null ? new XAttribute(SerializationConstants.VideoUrl, video.Url) : null,
            video.Thumbnail != null ? new XAttribute(SerializationConstants.Thumbnail, video.Thumbnail) : null);
    }

    /// <summary>
    /// A missing audioSettings child leaves AiAvatarAudioSettings null instead of creating empty
    /// settings.
    /// </summary>
    private static AiAvatarAudioMedia ReadAudioMedia(XElement audioElement)
    {
        var settings = audioElement.Element(SerializationConstants.AudioSettings);

        return new AiAvatarAudioMedia
        {
            Url = (string)audioElement.Attribute(SerializationConstants.AudioUrl),
            AudioKey = (string)audioElement.Attribute(SerializationConstants.AudioKey),
            Transcript = (string)audioElement.Attribute(SerializationConstants.Transcript),
            AiAvatarAudioSettings = settings != null ? ReadAudioSettings(settings) : null
        };
    }

    /// <summary>
    /// Numeric settings missing from the element read as 0 and SpeakerBoost reads as false, so an
    /// absent attribute looks the same as a stored zero.
    /// </summary>
    private static AiAvatarAudioSettings ReadAudioSettings(XElement settingsElement)
    {
        return new AiAvatarAudioSettings
        {
            Text = (string)settingsElement.Attribute(SerializationConstants.Text),
            Model = (string)settingsElement.Attribute(SerializationConstants.Model),
            ModelId = (string)settingsElement.Attribute(SerializationConstants.ModelId),
            VoiceId = (string)settingsElement.Attribute(SerializationConstants.VoiceId),
            Stability = (double?)settingsElement.Attribute(SerializationConstants.Stability) ?? 0,
            VoiceName = (string)settingsElement.Attribute(SerializationConstants.VoiceName),
            Similarity = (double?)settingsElement.Attribute(SerializationConstants.Similarity) ?? 0,
            SpeakerBoost = (bool?)settingsElement.Attribute(SerializationConstants.SpeakerBoost) ?? false,
            StyleExaggeration = (double?)settingsElement.Attribute(SerializationConstants.StyleExaggeration) ?? 0
        };
    }

    private static AiAvatarVideoMedia ReadVideoMedia(XElement videoElement)
    {
        return new AiAvatarVideoMedia
        {
            Url = (string)videoElement.Attribute(SerializationConstants.VideoUrl),
            Thumbnail = (string)videoElement.Attribute(SerializationConstants.Thumbnail)
        };
    }
}
