/*
 * Holds one text-to-speech voice: its id, gender, language code and name, the engines it supports,
 * the engine it was recorded with, and the engine currently running. A voice can be built from raw
 * values, from another IVoice, by copying another Voice, or from an XML element; when read from
 * XML, RunningEngine starts equal to RecordedEngine. CreateXElement and ReadXElement use the same
 * attribute names, so a written voice reads back with the same values. Equality and hashing both
 * use ordinal comparison of the five identity strings plus RecordedEngine, and ignore
 * RunningEngine and SupportedEngines.
 */
using System;
using System.Xml.Linq;
using Newtonsoft.Json;

using Zaldaren.Configuration;
using Zaldaren.Runtime.Serialization;

using Resources = Zaldaren.Design.Properties.Resources;

namespace Zaldaren.Design.TextToSpeech;

using Resources = Zaldaren.Design.Properties.Resources;
[Serializable] // Needed for IVoice.SupportedEngines property set only on Amazon
public sealed class Voice : IXSerializable, IXElementCreator, IVoice, IEquatable<IVoice>
{
    /// <summary>
    /// Element name that CreateXElement falls back to when the caller passes an empty name.
    /// </summary>
    public const string LocalName = "ttsVoice";
    /// <summary>
    /// Engine identifiers that GetEngineTitle recognises; the match is exact and case-sensitive.
    /// </summary>
    public const string Neural = "neural";
    public const string Standard = "standard";
    public const string Generative = "generative";

    /// <summary>
    /// Get the string constant of a text-to-speech engine
    /// </summary>
    /// <param name="engine">Selected text-to-speech engine</param>
    /// <returns>The localized name of the text-to-speech engine</returns>
    public static string GetEngineTitle(string engine)
    {
        Features.TextToSpeechGenerativeVoices.IsAvailable();
        // Any value other than the three constants, including null, produces an empty title
        // instead of an exception.
        return engine switch
        {
            Neural => Resources.NeuralVoices,
            Standard => Resources.StandardVoices,
            Generative => "Generative Voices",
            _ => string.Empty
        };
    }

    /// <summary>
    /// The voice id for recording
    /// </summary>
    [JsonProperty(Required = Required.Always)]
    public string Id { get; private set; }

    /// <summary>
    /// The gender to use for recording. Either 'Male' or 'Female'
    /// </summary>
    [JsonProperty(Required = Required.Always)]
    public string Gender { get; private set; }

    /// <summary>
    /// Selects the sample sentence that VoiceExtensions.PreviewText builds, so it must be one of
    /// the codes listed there.
    /// </summary>
    [JsonProperty(Required = Required.Always)]
    public string LanguageCode { get; private set; }

    /// <summary>
    /// The optional language name to record with
    /// </summary>
    [JsonProperty]
    public string LanguageName { get; private set; }

    /// <summary>
    /// The optional name of the voice that the service will use
    /// </summary>
    [JsonProperty]
    public string Name { get; private set; }

    /// <summary>
    /// Supported engines for this voice
    /// </summary>
    [JsonProperty]
    public string[] SupportedEngines { get; private set; }

    /// <summary>
    /// The currently running engine (which can differ from the Recorded Engine)
    /// </summary>
    public string RunningEngine { get; init; }

    /// <summary>
    /// The engine used to record this voice.
    /// </summary>
    public string RecordedEngine { get; set; }

    /// <summary>
    /// Leaves every property null; ReadXElement can fill them in afterwards.
    /// </summary>
    public Voice()
    {
    }

    /// <summary>
    /// Copies all eight values, including both engine fields; the SupportedEngines array is shared
    /// with the source, not cloned.
    /// </summary>
    public Voice(IVoice voice)
      : this(
        voice.Id,
        voice.Gender,
        voice.LanguageCode,
        voice.LanguageName,
        voice.Name,
        voice.SupportedEngines,
        voice.RecordedEngine,
        voice.RunningEngine)
    {
    }

    /// <summary>
    /// The engine fields and SupportedEngines stay null.
    /// </summary>
    public Voice(string id, string gender, string languageCode, string languageName, string name)
      : this(id, gender, languageCode, languageName, name, null, null, null)
    {
    }

    public Voice(
      string id,
      string gender,
      string languageCode,
      string languageName,
      string name,
      string[] supportedEngines,
      string recordedEngine,
      string runningEngine)
    {
        Id = id;
        Gender = gender;
        LanguageCode = languageCode;
        LanguageName = languageName;
        Name = name;
        SupportedEngines = supportedEngines;
        RecordedEngine = recordedEngine;
        RunningEngine = runningEngine;
    }

    /// <summary>
    /// Copies every property one by one; SupportedEngines refers to the same array as in the
    /// source.
    /// </summary>
    public Voice(Voice other, CopyOptions copyOptions)
    {
        Id = other.Id;
        Gender = other.Gender;
        LanguageCode = other.LanguageCode;
        LanguageName = other.LanguageName;
        Name = other.Name;
        SupportedEngines = other.SupportedEngines;
        RecordedEngine = other.RecordedEngine;
        RunningEngine = other.RunningEngine;
    }

    public Voice(XElement xelement, IXContext context)
    {
        ReadXElement(xelement, context);
        // A voice loaded from XML runs on its recorded engine, which is null when the element has
        // no recordedEngine attribute.
        RunningEngine = RecordedEngine;
    }

    #region IEquatable<Voice> methods

    /// <summary>
    /// Routes through the IVoice overload, so a Voice and any other IVoice are compared by the same
    /// rule.
    /// </summary>
    public bool Equals(Voice other) => Equals(other as IVoice);

    public bool Equals(IVoice other)
    {
        if (other is null) return false;

        // RunningEngine is left out, so the same voice running on another engine still counts as
        // equal.
        return string.Equals(Id, other.Id, StringComparison.Ordinal) &&
               string.Equals(Gender, other.Gender, StringComparison.Ordinal) &&
               string.Equals(LanguageCode, other.LanguageCode, StringComparison.Ordinal) &&
               string.Equals(LanguageName, other.LanguageName, StringComparison.Ordinal) &&
               string.Equals(Name, other.Name, StringComparison.Ordinal) &&
               string.Equals(RecordedEngine, other.RecordedEngine, StringComparison.Ordinal);
    }

    public override bool Equals(object obj) => Equals(obj as IVoice);

    public override int GetHashCode()
    {
        unchecked
        {
            // Starts at 17 and multiplies by 23 before adding each field, covering the same six
            // fields as Equals so equal voices get equal hashes. A null field adds 0, and
            // unchecked lets the sum wrap on overflow instead of throwing.
            int hashCode = 17;
            hashCode = (hashCode * 23) + (Id?.GetHashCode(StringComparison.Ordinal) ?? 0);
            hashCode = (hashCode * 23) + (Gender?.GetHashCode(StringComparison.Ordinal) ?? 0);
            hashCode = (hashCode * 23) + (LanguageCode?.GetHashCode(StringComparison.Ordinal) ?? 0);
            hashCode = (hashCode * 23) + (LanguageName?.GetHashCode(StringComparison.Ordinal) ?? 0);
            hashCode = (hashCode * 23) + (Name?.GetHashCode(StringComparison.Ordinal) ?? 0);
            hashCode = (hashCode * 23) + (RecordedEngine?.GetHashCode(StringComparison.Ordinal) ?? 0);
            return hashCode;
        }
    }

    #endregion

    #region IXElementCreator

    /// <summary>
    /// XAttribute rejects a null value, so Id, Gender, LanguageCode, LanguageName and Name must all
    /// be set before writing. A null RecordedEngine becomes null content, which XElement skips, so
    /// the attribute is omitted.
    /// </summary>
    public XElement CreateXElement(IXWriter writer, XName name)
      => new(
          string.IsNullOrEmpty(name.ToString())
            ? LocalName
            : name,
          new XAttribute("id", Id),
          new XAttribute("gender", Gender),
          new XAttribute("langCode", LanguageCode),
          new XAttribute("langName", LanguageName),
          new XAttribute("voiceName", Name),
          // only write out to xml if set
          string.IsNullOrEmpty(RecordedEngine)
            ? null
            : new XAttribute("recordedEngine", RecordedEngine)
      );

    #endregion

    #region IXSerializable

    public void ReadXElement(XElement element, IXContext context)
    {
        // The explicit string cast of a missing attribute yields null, so an absent attribute
        // leaves its property null instead of throwing.
        Id = (string)element.Attribute("id");
        Gender = (string)element.Attribute("gender");
        LanguageCode = (string)element.Attribute("langCode");
        LanguageName = (string)element.Attribute("langName");
        Name = (string)element.Attribute("voiceName");
        RecordedEngine = element.HasAttribute("recordedEngine")
          ? (string)element.Attribute("recordedEngine")
          : null;
    }

    #endregion

    #region operators

    /// <summary>
    /// A null left side equals only a null right side; otherwise the comparison goes through
    /// Equals(IVoice).
    /// </summary>
    public static bool operator ==(Voice first, IVoice second) => first is null ? second is null : first.Equals(second);

    public static bool operator !=(Voice first, IVoice second) => !(first == second);

    #endregion
}
