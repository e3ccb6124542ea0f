/*
 * Models the data exchanged with a translation service: supported languages, translated content,
 * glossaries and translation progress, where a progress entry nests a TranslatedContent. Each type
 * has both a MessagePack contract keyed by property name and Newtonsoft JSON names. MessagePack
 * keys therefore follow the C# names (LanguageCode), while JSON uses the mapped names (language).
 */
using System;
using System.Collections.Generic;
using MessagePack;
using Newtonsoft.Json;

namespace  Zaldaren.ThreeSixty.Model
{
    [MessagePack.MessagePackObject(true)]
    [Serializable]
    public sealed partial class SupportedLanguage
    {
        // Json for DTO
        [JsonProperty("language")]
        public string LanguageCode { get; private set; }

        /// <summary>
        /// Newtonsoft can fill these private setters only because each property carries
        /// JsonProperty. Without the attribute, the value would stay unset after deserialization.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; private set; }

        [JsonProperty("supportsFormality")]
        public bool SupportsFormality { get; private set; }

    }


    [MessagePack.MessagePackObject(true)]
    [Serializable]
    public sealed partial class TranslatedContent
    {
        // Json for DTO

        [JsonProperty("type")]
        public string Type { get; private set; }

        [JsonProperty("contentId")]
        public string ContentId { get; private set; }

        [JsonProperty("textStrings")]
        public string TextStrings { get; private set; }

    }

    /// <summary>
    /// As a record, two glossaries are equal only when every property matches. TargetLanguageTags
    /// is compared by list reference, not by its contents.
    /// </summary>
    [MessagePack.MessagePackObject(true)]
    [Serializable]
    public record TranslationGlossary
    {
           public string Id { get; init; }
           public string GroupId { get; init; }
           public int Version { get; init; }
           /// <summary>
           /// Name alone has a public setter, so it can change after construction while the init
           /// properties stay fixed.
           /// </summary>
           public string Name { get; set; }
           public bool IsDefault { get; init; }
           public string SourceLanguageTag { get; init; }
           public List<string> TargetLanguageTags { get; init; }
    }
    [MessagePack.MessagePackObject(true)]
   [Serializable]
   public sealed partial class TranslationProgress
    {
       // Json for DTO
       [JsonProperty("status")]
        public string Status { get; private set; }

        /// <summary>
        /// Kept as the raw string; nothing here parses it as a date.
        /// </summary>
        [JsonProperty("updatedAt")]
        public string UpdatedAt { get; private set; }


        [JsonProperty("translatedContent")]
        public TranslatedContent TranslatedContent { get; private set; }


        [JsonProperty("errorMessage")]
        public string ErrorMessage { get; private set; }


        [JsonProperty("targetLanguage")]
        public Zaldaren.Translation.ApiTargetLanguage TargetLanguage { get; private set; }


        [JsonProperty("translationMemoryReport")]
        public Zaldaren.Translation.TranslationMemoryReport TranslationMemoryReport { get; private set; }

        [JsonProperty("glossaryId")]
        public string GlossaryId { get; private set; }

    }



}
