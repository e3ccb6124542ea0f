/*
 * Holds live-preview data for JSON output: the secondary paths are written under "secondaryPaths"
 * as their string path lists, and null path or variable lists are left out of the JSON entirely.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Zaldaren.Globalization.HumanTranslationReview
{
    public class LivePreviewData
    {
        [JsonIgnore] public List<TranslationsPath> SecondaryPaths { get; init; }

        [JsonProperty(PropertyName = "secondaryPaths", NullValueHandling = NullValueHandling.Ignore)]
        public IReadOnlyList<IReadOnlyList<string>> SecondaryPathsList => SecondaryPaths?.ConvertAll<IReadOnlyList<string>>(path => path.PathList);

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public List<VariableInText> Variables { get; init; }
    }
}
