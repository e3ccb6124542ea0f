using Newtonsoft.Json;

namespace Zaldaren.Globalization
{
    /// <summary>
    /// What a translation unit or group is, written with it into the translations JSON for the
    /// review UI.
    /// </summary>
    public sealed class TranslationMetaData
    {
        public TranslationMetaData()
        {
        }

        public TranslationMetaData(object source)
        {
            Source = source;
        }

        /// <summary>The object the unit's text belongs to; not written.</summary>
        [JsonIgnore]
        public object Source { get; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Type { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? TypeIndex { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? IsAuthored { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public CorrectAnswerData CorrectAnswer { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public SlideDrawData SlideDraw { get; set; }

        /// <summary>The full name of the unit's type in the program.</summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string StorylineType { get; set; }

        /// <summary>Present when the unit is the text of a correct answer.</summary>
        public sealed class CorrectAnswerData
        {
        }

        /// <summary>The question bank a drawn slide comes from.</summary>
        public sealed class SlideDrawData
        {
            public string QuestionBankId { get; set; }

            public string FirstSlideId { get; set; }
        }
    }
}
