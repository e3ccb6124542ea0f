/*
 * Matching block data: choice strings plus pairs whose choiceIndex points into Choices, so index 0
 * names the first choice.
 */
using System.Collections.Generic;
namespace ElbeLia.Ai.QuizMagicImport.Models.BlockData
{
    using Newtonsoft.Json;

    internal sealed class QuizMagicImportMatchingBlockData : QuizMagicImportBlockDataBase
    {
        [JsonProperty("choices")]
        public List<string> Choices { get; set; } = [];

        [JsonProperty("matches")]
        public List<QuizMagicImportMatchPair> Matches { get; set; } = [];
    }
}
