/*
 * Fill-in-the-blank block data: adds the accepted answer strings, which stay an empty list when
 * "acceptableAnswers" is missing.
 */
using System.Collections.Generic;
namespace ElbeLia.Ai.QuizMagicImport.Models.BlockData
{
    using Newtonsoft.Json;

    internal sealed class QuizMagicImportFillInTheBlankBlockData : QuizMagicImportBlockDataBase
    {
        [JsonProperty("acceptableAnswers")]
        public List<string> AcceptableAnswers { get; set; } = [];
    }
}
